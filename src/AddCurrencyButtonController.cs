/*
 * Fills a debug dropdown with currency items and reads back the chosen item and quantity. Setup
 * waits for the startup callback, because it needs the loaded data model.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddCurrencyButtonController : MonoBehaviour {

	public UIPopupList typeSelector;
	public UIInput quantityInput;
	private Dictionary<string,string> displayNameToRealName;

	// Use this for initialization
	void Start () {
        Singleton<StartupManager>.Instance.Callback(Init);
	}

	public string getTypeName() {
		// The dropdown shows display names, so the chosen entry is mapped back to the item's
		// internal name.
		return displayNameToRealName[typeSelector.value];
	}
	
	public int getQuantity() {
		// Text that is not a whole number makes Convert.ToInt32 throw.
		return System.Convert.ToInt32(quantityInput.value);
	}

	private void Init() {
		displayNameToRealName = new Dictionary<string,string>();
		ThriftDataModel.DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
		foreach (ThriftDataModel.Item item in dataModel.Items.Values) {
			// Only currency items with a nonzero Id are listed. If two items share a display name,
			// the later one replaces the earlier.
			if (item.ProductType == ThriftProtocol.ItemType.Currency && item.Id != 0) {
				displayNameToRealName[item.DisplayName] = item.Name;
			}
		}
		typeSelector.items = displayNameToRealName.Keys.ToList();
		// Selects the first entry, so at least one matching item is expected.
		typeSelector.value = typeSelector.items[0];
	}
}
