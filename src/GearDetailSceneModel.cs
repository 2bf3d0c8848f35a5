using System;
using ThriftProtocol;
using ThriftDataModel;
using UnityEngine;

/**
 * Interface for the data model class of the GearDetailScene. This class
 * houses the callback functions to be used for populating the UI with data
 * based on whether this scene is a character equipment view, changing equipment
 * of a character same-character equipment equip check, mission equipment check and pre-mission
 * purchase check. These different modes require different forms of processing
 * and saving to the server. This class also contains member variables that
 * all of these different modes require.
 * 
 * This includes the basic UI elements that need to be updated. That is
 * the power level, gear name, gear level, stats and their corresponding
 * values, the equip button and it's text, and the turntable character
 * model.
 * 
 * This class also includes the modifier callback functions. These are used
 * to sort by level, by power and by rarity, in ascending or descending mode.
 **/
public class GearDetailSceneModel : SceneModel
{
    /// <summary>
    /// Base model for the gear scenes. The virtual members here do nothing, or return -1, null or
    /// 0. Subclasses supply each mode's behaviour.
    /// </summary>
    public string currentlyHighlightedGearId;
    public string currentlyEquippedLocalGearId;
    public string powerString;
    public int waitingForServerChangeStatus;
    public string headingString;
    public ItemType gearType;
    public int currentPower;
    public bool noGearOwned;

    #region callbacks
    //The thrift definition arrays here are disjointed. We use this
    //ugly static array substitute for mapping between the different
    //enum notations within the arrays.
    protected readonly int[] RARITY = { Constants.RarityValues.Common, Constants.RarityValues.UnCommon, Constants.RarityValues.Rare, Constants.RarityValues.Epic, Constants.RarityValues.Legendary };

    /**
     * Reset member variables to the most useful ground state. "noGearOwned"
     * is set to false by default so that special cases where there is no
     * gear to show can be handled.
     **/
    public virtual void Reset()
    {

    }

    /**
     * Sets up the information showing the selected gear, rarity, power and stat bonuses.
     * This is based on whatever the currently highlight gear selection is. If there
     * is no gear, then this is an edge case that needs to be handled and UI is shown in
     * indicating the user has no gear ownership.
     * @see UpdateSceneUIWithData(UILabel basePower, UILabel gearName, UILabel gearLevel, UILabel gearPower, UILabel[] gearStats, UILabel[] gearStatVals, ButtonController equipButton, UILabel equipButtonText, CharacterTurntableController turntable, RarityController rarity)
     **/
    public virtual void UpdateSceneUIWithDefaultData(UILabel basePower, UILabel gearName, UILabel gearLevel, UILabel gearPower, UILabel[] gearStats, UILabel[] gearStatVals, ButtonController equipButton, CharacterTurntableController turntable, RarityController rarity, GameObject characterSpecificHolder)
    {

    }

    /**
     * Called to set the details of the passed in button. The implementing class
     * determines how to retrieve the data and populates the button using the
     * standard button.SetWithGear setter function.
     * @param button
     *      the button to be populated with information
     * @param index
     *      the page position of the button
     **/
    public virtual void SetButtonDetails(GearScrollButtonController button, int index)
    {

    }

    /**
     * Called to set the details of the passed in button. This is used for what will be
     * upgraded when merged. The implementing class determines how to retrieve this data.
     * @param button
     *      the button to be populated with information
     **/
    public virtual void SetUpgradedDetails(GearScrollButtonController button)
    {

    }

    /**
     * Sets up the UI elements to show the values and all the specifics of the given
     * MY GEAR scroll button that the user has just clicked on.
     * @param button
     *      the button from the scroll group being clicked on that contains all the details
     **/
    public virtual void UpdateSceneUIWithData(GearScrollButtonController button, UILabel basePower, UILabel gearName, UILabel gearLevel, UILabel gearPower, UILabel[] gearStats, UILabel[] gearStatVals, ButtonController equipButton, UILabel equipButtonText, CharacterTurntableController turntable, RarityController rarity, GameObject characterSpecificHolder, UILabel characterSpecificText)
    {

    }

    /*
     * Sets the gear in the server and DataModel and optionally equips gear.
     **/
    public virtual void SetGearInServer(string gearInstanceId, string characterId, Action cb)
    {

    }

    /*
     * Calculates the cost of upgrading this gear in gold.
     **/
    public virtual int UpgradeCost(GearScrollButtonController button)
    {
        // -1 is the base value and means no cost was computed.
        return -1;
    }

    public virtual string EquippedOnCharacterInServer(string gearInstanceId)
    {
        // null is the base value, returned when no character is found.
        return null;
    }

    /*
     * Gets the count of the list.
     **/
    public virtual int ScrollListCount
    {
        get{
            // 0 means an empty list, so a subclass that does not override it shows no buttons.
            return 0;
        }
    }

    public virtual float SellCost(GearScrollButtonController button)
    {
        // 0 is the base sell value.
        return 0.0f;
    }

    public virtual void SetTurntableAnimationFlags(CharacterTurntableController turntable)
    {

    }

    public virtual void ReverseList()
    {

    }

    /**
     * Tell the implementing class to sort by rarity then by level based on and the order indicated
     **/
    public virtual void SortByRarityThenLevel()
    {
    }

    /**
     * Tell the implementing class to sort by power based on and the order indicated
     **/
    public virtual void SortByPower()
    {
    }

    /**
     * Constrain the list of gear to be shown based on the passed in rarity indicator. This
     * of course is designed only for My Gear mode.
     * @param rarity
     *      array of up to 5 and must contain the rarity indicators that don't need to be shown, e.g. 1, 2, show only 3, 4, 5; 2, 3 show only 1, 4, 5, etc.
     **/
    public virtual void FilterRarity(int[] rarity)
    {

    }
    #endregion

    #region helpers

    /**
     * Changes the state of the behavior of the button and namely the
     * button's text to that of "Equip". This is required as the button
     * switches back and forth depending on whether this scene is loaded
     * into the gameplay or the character loadout scene.
     **/
    public void MakeEquipButtonState(ButtonController button, UILabel buttonText)
    {
        // Sets the button to Equip. Presses then call OnEquipButtonPressed by name, so that method
        // name must exist on the handler.
        button.Enable(true);
        buttonText.text = I18N.text("Equip");
        button.functionName = "OnEquipButtonPressed";
    }

    /**
     * Changes the state of the behavior of the button and namely the
     * button's text to that of "Unequip". This is required as the button
     * switches back and forth depending on whether this scene is loaded
     * into the gameplay or the character loadout scene.
     **/
    public void MakeUnequipButtonState(ButtonController button, UILabel buttonText)
    {
        // Sets the button to Unequip. Presses then call OnUnequipButtonPressed by name.
        button.Enable(true);
        buttonText.text = I18N.text("Unequip");
        button.functionName = "OnUnequipButtonPressed";
    }

    /**
     * Utility function to enable the "x only" character specific text gui. It also
     * assigns the passed in string.
     **/
    public void EnableCharacterSpecificText(GameObject holder, UILabel label, string characterReqName)
    {
        // Shows "{0} only" with the name, for example "Optimus only", then reveals the holder.
        label.text = string.Format(I18N.text("{0} only"), characterReqName);
        holder.SetActive(true);
    }

    /**
     * Utility function to update the gear stat mod and mod value name fields.
     * If there is no mod, the mod and mod value name fields are hidden.
     **/
    public void UpdateGearStats(DataModel dataModel, UILabel[] gearStats, UILabel[] gearStatVals, int[] gearModIds)
    {
        // gearStats and gearStatVals must be at least as long as gearModIds. A slot whose mod id
        // is unknown is hidden and both of its labels are cleared.
        for (int i = 0; i < gearModIds.Length; i++)
        {
            if (dataModel.GearMods.ContainsKey(gearModIds[i]))
            {
                gearStats[i].gameObject.SetActive(true);
                gearStats[i].text = dataModel.GearMods[gearModIds[i]].Name;
                gearStatVals[i].text = PlayerInventory.GetGearModAmountForType(dataModel.GearMods[gearModIds[i]].Unit, dataModel.GearMods[gearModIds[i]].Amount);
            }
            else
            {
                gearStats[i].gameObject.SetActive(false);
                gearStats[i].text = gearStatVals[i].text = string.Empty;
            }
        }
    }
    #endregion

}
