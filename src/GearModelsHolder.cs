/*
 * Builds the row of gear models shown during a gacha reveal and slides the row so one model at a
 * time sits in view. InitList clones a weapon or armor template for each item id, fills its
 * display strings and starts an asynchronous model load. A counter goes up for each clone and down
 * in the load callbacks, so IsGearLoading stays true until every started load has reported back.
 * After a sort by rarity the clones are chained end to end, and OffsetGear later moves the holder
 * itself along that chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ThriftDataModel;
using ThriftProtocol;
using UnityEngine;

public class GearModelsHolder : MonoBehaviour
{
    public GameObject masterWeapon;
    public GameObject masterArmor;
    public Transform gearStartPos;
    [HideInInspector]
    public GachaRevealObject[] unlockedList;
    /// <summary>
    /// Null when InitList gets no extra items; ReviewPhase shows the bonus popup only when this is
    /// non-null.
    /// </summary>
    public List<GachaExtraItem> bonusItems;
    private int gearCurrentlyLoading = 0;
    public bool IsGearLoading { get { return gearCurrentlyLoading != 0; } }
    
    /// <summary>
    /// Displays the unlocked gear.
    /// </summary>
    /// <param name="rangedIds">Ranged Weapons to display.</param>
    /// <param name="meleeIds">Melee Weapons to display.</param>
    /// <param name="techIds">Tech to display.</param>
    public void InitList(List<string> rangedIds, List<string> meleeIds, List<string> techIds, List<GachaExtraItem> gachaExtraItems = null)
    {
		bonusItems = gachaExtraItems;
		
        //initialize basic stuffs
        DataModel DM = DataModelManager.Instance.DataModel;
        UserProfile UP = UserProfileManager.Instance.UserProfile;
        Vector3 nextProxyPos = gearStartPos.position;
        int index = 0;
        // Null lists count as empty, so the array has exactly one slot per id passed in; with all
        // three lists null it is empty and nothing is created.
        int length = (rangedIds == null ? 0 : rangedIds.Count) + (meleeIds == null ? 0 : meleeIds.Count) + (techIds == null ? 0 : techIds.Count);
        unlockedList = new GachaRevealObject[length];
        gearCurrentlyLoading = 0;

        if (rangedIds != null)
        {
            // The shared index runs on across the three loops, so before sorting the ranged items
            // fill the first slots, then melee, then tech. For 2 ranged, 1 melee and 1 tech, they
            // get slots 0–1, 2 and 3.
            foreach (var id in rangedIds)
            {
                RangedWeapon userWeapon = UP.RangedWeaponForId(id);
                WeaponRanged dataWeapon = DM.WeaponsRanged[userWeapon.DefinitionId];

                CreateProxyObject(masterWeapon, dataWeapon.Asset, DM.GetRangedWeaponBundleId(dataWeapon), dataWeapon.Rarity, index++, dataWeapon.Name, userWeapon.DpRanged,
                    new int[] { dataWeapon.GearMod1, dataWeapon.GearMod2, dataWeapon.GearMod3 },
                    userWeapon.Level, dataWeapon.MaxLevel, I18N.text("RANGED"),
                    AfterWeaponLoaded);
            }
        }
        if (meleeIds != null)
        {
            foreach (var id in meleeIds)
            {
                MeleeWeapon userWeapon = UP.MeleeWeaponForId(id);
                WeaponMelee dataWeapon = DM.WeaponsMelee[userWeapon.DefinitionId];

                CreateProxyObject(masterWeapon, dataWeapon.Asset, DM.GetMeleeWeaponBundleId(dataWeapon), dataWeapon.Rarity, index++, dataWeapon.Name, userWeapon.DpMelee,
                    new int[] { dataWeapon.GearMod1, dataWeapon.GearMod2, dataWeapon.GearMod3 },
                    userWeapon.Level, dataWeapon.MaxLevel, I18N.text("MELEE"),
                    AfterWeaponLoaded);
            }
        }
        if (techIds != null)
        {
            foreach (var id in techIds)
            {
                ThriftProtocol.Armor userArmor = UP.ArmorForId(id);
                ThriftDataModel.Armor dataArmor = DM.Armor[userArmor.DefinitionId];

                CreateProxyObject(masterArmor, dataArmor.Asset, DM.GetArmorBundleId(dataArmor), dataArmor.Rarity, index++, dataArmor.Name, userArmor.Hp,
                    new int[] { dataArmor.GearMod1, dataArmor.GearMod2, dataArmor.GearMod3 }, 
                    userArmor.Level, dataArmor.MaxLevel, I18N.text("ARMOR"),
                    AfterTechLoaded);
            }
        }

        // Lowest rarity goes first, so the rarest items end up at the end of the array, where
        // ReviewPhase starts browsing.
        System.Array.Sort<GachaRevealObject>(unlockedList, (x, y) => { return x.rarity < y.rarity ? -1 : 1; });

        // Each clone is placed at the previous clone's nextGearPos marker, read after that clone
        // has moved, so the row follows the template's spacing; the first clone sits at
        // gearStartPos.
        for (int i = 0; i < unlockedList.Length; ++i)
        {
            unlockedList[i].transform.position = nextProxyPos;
            nextProxyPos = unlockedList[i].nextGearPos.position;
        }
    }

    /// <summary>
    /// Creates the proxy object.
    /// </summary>
    /// <param name="asset">Asset.</param>
    /// <param name="index">Index.</param>
    /// <param name="name">Name.</param>
    /// <param name="power">Power.</param>
    /// <param name="type">Type.</param>
    /// <param name="callback">Callback.</param>
    private GachaRevealObject CreateProxyObject(GameObject masterGear, string asset, int bundleId, int rarity, int index, string name, int power, int[] mods, int currentLevel, int maxLevel, string type, System.Action<HolographicPrefabProxy> callback)
    {
        GameObject reveal = (GameObject)Instantiate (masterGear);
        GachaRevealObject gro = reveal.GetComponent<GachaRevealObject>();

        DataModel DM = DataModelManager.Instance.DataModel;

        // The load starts before the counter is raised below; since the callbacks only decrement,
        // the net count is the same whether the callback runs before or after that increment.
        gro.proxy.LoadAssetAsync(asset, bundleId, callback);
        gro.rarity = rarity;
        // For a level 3 item with a max level of 10, this gives "3/10".
        gro.gearLevel = currentLevel + "/" + maxLevel;
        gro.gearType = type;
        reveal.transform.parent = transform;	// don't really need the world offsets because they'll be super far away
        reveal.transform.localScale = Vector3.one;

        unlockedList[index] = gro;

        //Set Other Stuffs
        gro.gearName = name;
        gro.gearPower = "+" + power;
        // The three slots match the three mod ids; a mod id not found in GearMods leaves its slot
        // null, and ReviewPhase treats that as no stat and hides it.
        gro.gearStats = new string[3];
        gro.gearStatVals = new string[3];
        for (int i = 0; i < gro.gearStats.Length; ++i)
        {
            if (DM.GearMods.ContainsKey(mods[i]))
            {
                gro.gearStats[i] = DM.GearMods[mods[i]].Name;

                gro.gearStatVals[i] = PlayerInventory.GetGearModAmountForType(DM.GearMods[mods[i]].Unit, DM.GearMods[mods[i]].Amount);
            }
        }
   
        gearCurrentlyLoading++;
        return gro;
    }

    /// <summary>
    /// Rotates the models from one index to the next
    /// </summary>
    /// <returns>The gear.</returns>
    /// <param name="toIndex">To index.</param>
    /// <param name="gearTranslateTime">Gear translate time.</param>
    public IEnumerator OffsetGear(int toIndex, float gearTranslateTime)
    {
        float totalTime = 0;
        Vector3 startPos = transform.localPosition;
        // The offset from the first clone to the second is used as the step for the whole row. A
        // toIndex of 2 moves the holder back two steps, which brings the third clone to where the
        // first one stood.
        Vector3 endPos = -unlockedList[0].nextGearPos.localPosition * toIndex;

        while(totalTime < gearTranslateTime)
        {
            totalTime += Time.deltaTime;
            // The ratio can go past 1 on the last frame, and Vector3.Lerp clamps it, so the holder
            // ends exactly at endPos. A time of 0 skips the loop, and the line below snaps it there.
            transform.localPosition = Vector3.Lerp(startPos, endPos, totalTime / gearTranslateTime);
            yield return null;
        }
        transform.localPosition = endPos;
    }

    /// <summary>
    /// Decrement the counter.
    /// </summary>
    private void AfterTechLoaded (HolographicPrefabProxy proxy)
    {
        gearCurrentlyLoading--;
    }

    private void AfterWeaponLoaded(HolographicPrefabProxy proxy)
    {
        // Every script on the loaded weapon model and its children is removed so the model is only
        // displayed; the armor callback leaves its model as loaded.
        MonoBehaviour[] scripts = proxy.Prefab.GetComponentsInChildren<MonoBehaviour>();
        foreach(MonoBehaviour script in scripts)
        {
            Destroy(script);
        }

        // Shifting by the negated mesh bounds center puts the middle of the mesh on the proxy's
        // pivot; this needs a MeshFilter on the prefab root.
        proxy.Prefab.transform.localPosition = -proxy.Prefab.GetComponent<MeshFilter>().mesh.bounds.center;
        gearCurrentlyLoading--;
    }
}
