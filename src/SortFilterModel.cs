/*
 * Backs the gear sort panel's toggles and remembers the chosen sort and order across sessions in
 * PlayerPrefs. Awake restores the saved sort (power, else rarity) and order (ascending, else
 * descending), and writes back any default it picks. ShowPanel snapshots seven toggle values
 * before opening the panel. HidePanel either restores that snapshot or saves sort and order, then
 * closes the panel. StateChanged compares the current toggles with the snapshot.
 */
using UnityEngine;
using static Constants;

public class SortFilterModel : MonoBehaviour {

    public UIToggle sortRarity;
	public UIToggle sortPower;
	public UIToggle orderAscending;
	public UIToggle orderDescending;
    public UIToggle filterLegendary;
    public UIToggle filterRare;
    public UIToggle filterEpic;
    public UIToggle filterCommon;
    public UIToggle filterUncommon;
    public GameObject sortPanelDisplay;

    /// <summary>
    /// The snapshot is kept in a fixed order: ascending, rarity sort, then the common, uncommon,
    /// rare, epic and legendary filters. ShowPanel, StateChanged and HidePanel must all index it in
    /// this same order.
    /// </summary>
    private bool [] saveStateFlags;

    void Awake()
    {
		// Clears all four sort and order toggles so that only the saved or default choice is
		// turned on below.
		sortRarity.value = false;
		sortPower.value = false;
		orderAscending.value = false;
		orderDescending.value = false;

        saveStateFlags = new bool[7];

        //Setup sort
        if (PlayerPrefs.HasKey(PlayerPrefKeys.LastGearSortUsed))
        {
            // Toggles are matched by GameObject name, so renaming the power toggle makes a saved
            // power choice fall back to rarity.
            if (PlayerPrefs.GetString(PlayerPrefKeys.LastGearSortUsed) == sortPower.name)
            {
                sortPower.value = true;
            }
            else
            {
                // Any stored value other than the power toggle's name is overwritten with the
                // rarity toggle's name.
                sortRarity.value = true;
                PlayerPrefs.SetString(PlayerPrefKeys.LastGearSortUsed, sortRarity.name);
            }
        }
        else
        {
            sortRarity.value = true;
            PlayerPrefs.SetString(PlayerPrefKeys.LastGearSortUsed, sortRarity.name);
        }

        //Setup order
        if (PlayerPrefs.HasKey(PlayerPrefKeys.LastGearOrderUsed))
        {
            if (PlayerPrefs.GetString(PlayerPrefKeys.LastGearOrderUsed) == orderAscending.name)
            {
                orderAscending.value = true;
            }
            else
            {
                orderDescending.value = true;
                PlayerPrefs.SetString(PlayerPrefKeys.LastGearOrderUsed, orderDescending.name);
            }
        }
        else
        {
            orderDescending.value = true;
            PlayerPrefs.SetString(PlayerPrefKeys.LastGearOrderUsed, orderDescending.name);
        }

        
		
		// Writes out any default stored above.
		PlayerPrefs.Save();
    }

    public void ShowPanel()
    {
        int flagIndex = 0;
        saveStateFlags[flagIndex++] = orderAscending.value;
        saveStateFlags[flagIndex++] = sortRarity.value;
        saveStateFlags[flagIndex++] = filterCommon.value;
        saveStateFlags[flagIndex++] = filterUncommon.value;
        saveStateFlags[flagIndex++] = filterRare.value;
        saveStateFlags[flagIndex++] = filterEpic.value;
        saveStateFlags[flagIndex++] = filterLegendary.value;

        sortPanelDisplay.SetActive(true);
    }
    
    public bool StateChanged
    {
        get {
            int flagIndex = 0;
            // Always true while the panel is hidden. While it is shown, the result is true if any
            // of the seven values differs from the snapshot. Short-circuiting stops at the first
            // difference, and each comparison uses its own increment in order.
            return !sortPanelDisplay.activeSelf || ((saveStateFlags[flagIndex++] != orderAscending.value)
                || (saveStateFlags[flagIndex++] != sortRarity.value)
                || (saveStateFlags[flagIndex++] != filterCommon.value)
                || (saveStateFlags[flagIndex++] != filterUncommon.value)
                || (saveStateFlags[flagIndex++] != filterRare.value)
                || (saveStateFlags[flagIndex++] != filterEpic.value)
                || (saveStateFlags[flagIndex++] != filterLegendary.value)
            );
        }
    }
    
    public void HidePanel(bool saveState)
    {
        int flagIndex = 0;
        if (saveState == false)
        {
            // Sets true only the side of each pair that was on in the snapshot; the opposite
            // toggle is not set false here.
            if (saveStateFlags[flagIndex++] == true)
            {
                orderAscending.value = true;
            }
            else
            {
                orderDescending.value = true;
            }
            
            if (saveStateFlags[flagIndex++] == true)
            {
                sortRarity.value = true;
            }
            else 
            {
                sortPower.value = true;
            }    
            
            // The filters are standalone booleans, so their snapshot values are restored directly.
            filterCommon.value = saveStateFlags[flagIndex++];
            filterUncommon.value = saveStateFlags[flagIndex++];
            filterRare.value = saveStateFlags[flagIndex++];
            filterEpic.value = saveStateFlags[flagIndex++];
            filterLegendary.value = saveStateFlags[flagIndex++];
        }
        else
        {
            // Only sort and order are saved; the filter toggles are never written to PlayerPrefs.
            if (orderAscending.value)
            {
                PlayerPrefs.SetString(PlayerPrefKeys.LastGearOrderUsed, orderAscending.name);
            }
            else
            {
                PlayerPrefs.SetString(PlayerPrefKeys.LastGearOrderUsed, orderDescending.name);
            }

            if (sortRarity.value)
            {
                PlayerPrefs.SetString(PlayerPrefKeys.LastGearSortUsed, sortRarity.name);
            }
            else
            {
                PlayerPrefs.SetString(PlayerPrefKeys.LastGearSortUsed, sortPower.name);
            }
            PlayerPrefs.Save();
        }
        
        // The panel closes whether the state was restored or saved.
        sortPanelDisplay.SetActive(false);
    }
}
