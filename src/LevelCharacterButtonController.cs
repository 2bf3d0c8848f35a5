/*
 * Builds a debug dropdown of the characters the user owns, plus a level input, and returns the
 * chosen character's instance ID and level. Setup waits for the startup callback, because it needs
 * the user profile and the data model.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelCharacterButtonController : MonoBehaviour {
	public UIPopupList characterSelector;
	public UIInput levelInput;
	private Dictionary<string, string> displayNameToId;
	
	// Use this for initialization
	void Start () {
        Singleton<StartupManager>.Instance.Callback(Init);
	}
	
	public string getCharacterId() {
		return displayNameToId[characterSelector.value];
	}
	
	public int getLevel() {
		// Text that is not a whole number makes Convert.ToInt32 throw.
		return Convert.ToInt32(levelInput.value);
	}
	
	private void Init() {
		displayNameToId = new Dictionary<string, string>();
		ThriftProtocol.UserProfile profile = Singleton<UserProfileManager>.Instance.UserProfile;
		ThriftDataModel.DataModel dm = Singleton<DataModelManager>.Instance.DataModel;
		foreach (ThriftProtocol.Character character in profile.Inventory.CharacterMap.Values) {
			// Each owned character is looked up by its definition to get a display name. If two
			// characters share a name, the later instance ID replaces the earlier one.
			ThriftDataModel.Character definition = dm.Characters[character.DefinitionId];
			displayNameToId[definition.CharacterName] = character.InstanceId;
		}
		
		characterSelector.items = displayNameToId.Keys.ToList();
		// The current character is selected by its definition's name.
		characterSelector.value = dm.Characters[profile.CurrentCharacter.DefinitionId].CharacterName;
	}
}
