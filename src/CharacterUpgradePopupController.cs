/*
 * Shows what it takes to evolve the player's current character and sends the evolve request. Once
 * the startup manager's callback fires, UpdateUI reads the profile's current character and its
 * next evolution. It checks up to three material requirements against the profile's currency
 * counts, binds each requirement to one of five UI slots, and fills in the labels and icons. The
 * evolve button is enabled only when the character is at its max level and every listed material
 * is held. The left button sends the request and, on success, hides the popup and runs the scene
 * model's success callback; the right button closes it.
 */
using UnityEngine;
using System;
using ThriftProtocol;
using ThriftDataModel;
using ThriftProtocol.Equipment;

public class CharacterUpgradePopupController : StandardPopupController 
{
	public UILabel labelCharacterName;
	
	/// <summary>
	/// SetEvolutionRequirement reads indices 0 to 4 of each of these slot arrays, so every array
	/// needs at least five entries.
	/// </summary>
	public UILabel[] itemNameLabels;
	public UILabel[] countLabels;
	
	public ItemIcon[] iconMaterials;
	public GameObject[] checkboxMaterials;
	public GameObject[] borderMaterials;
	
	/// <summary>
	/// These per-requirement references, and the icon, checkbox and border fields below, are taken
	/// from the slot arrays by SetupUIElementReferences; a requirement whose slot is not chosen
	/// leaves its fields unassigned.
	/// </summary>
	UILabel labelItemName1;
	UILabel labelItemName2;
	UILabel labelItemName3;
	
	UILabel labelMaterial1Count;
	UILabel labelMaterial2Count;
	UILabel labelMaterial3Count;
	
	public UILabel labelStarsCount;
	public UILabel labelCredits;
	
	ItemIcon iconMaterial1;
	ItemIcon iconMaterial2;
	ItemIcon iconMaterial3;
	
	GameObject checkboxMaterial1;
	GameObject checkboxMaterial2;
	GameObject checkboxMaterial3;
	
	GameObject borderMaterial1;
	GameObject borderMaterial2;
	GameObject borderMaterial3;
	
	public ButtonController evolveButton;
	
	private ThriftProtocol.Character currCharacter;
	private CharacterLevelEvolution currCharacterEvolution;
	
	/// <summary>
	/// Starts true and is only ever set to false, by SetupUIElementReferences when a listed
	/// requirement is not met; UpdateUI uses it to gate the evolve button.
	/// </summary>
	bool materialCondition = true;
	/// <summary>
	/// Results of CharacterHasItem for each requirement; an unused requirement (item id -1) stays
	/// false.
	/// </summary>
	bool hasMaterial1 = false;
	bool hasMaterial2 = false;
	bool hasMaterial3 = false;
	
	Color materialAvailable;
	Color materialNotAvailable;
	
    public override void Start() { }
    
    public override void Awake() 
	{
		base.Awake();
		// UpdateCurrencyUI gives this tint to the border of a material the player holds.
		materialAvailable		= new Color( 0.38039216f, 0.73333335f, 0.20784314f );
        materialNotAvailable 	= new Color( 0.34509805f, 0.34509805f, 0.34509805f );
		
		// UI setup waits for the startup manager's callback rather than Start, which is left
		// empty, so profile data is read only after startup reaches that point.
		Singleton<StartupManager>.Instance.Callback( delegate()
		{
			SessionReadyCallback();
		});
	}

    protected void SessionReadyCallback() 
	{
		// Without a loaded profile there is no character to show, so an OK popup asks the player
		// to retry instead of building the UI.
		if( Singleton<UserProfileManager>.Instance.UserProfile == null )
		{
            StandardPopupDataModel model = StandardPopupDataModel.Ok(
				I18N.text( "Character load timeout" ),
                I18N.text( "Please retry" ),
                StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(model);
		}
		else
		{
			UpdateUI();
		}
	}
	
	void UpdateUI() 
	{
		UserProfile profile = Singleton<UserProfileManager>.Instance.UserProfile;
		
		this.currCharacter = profile.CurrentCharacter;
		
		// This is null when the character has no further evolution; the method then logs an error
		// and leaves the popup unfilled.
		this.currCharacterEvolution = PlayerInventory.GetNextCharacterEvolution( currCharacter );
		 
		if( currCharacterEvolution == null ) 
		{
			Debug.LogError( "Error: trying to update character evolve popup but no next evolution available" );
			return;
		}
        ThriftDataModel.Character characterDefinition = Singleton<DataModelManager>.Instance.DataModel.Characters[this.currCharacter.DefinitionId];

        labelCharacterName.text = characterDefinition.CharacterName;
		
		// The stars label shows MaxLevel and is red until Level reaches it; e.g. Level 9 of
		// MaxLevel 10 is red, while 10 of 10 is green.
		labelStarsCount.text = currCharacter.MaxLevel.ToString();
		if( !hasLevels( currCharacter ) ) 
		{
			labelStarsCount.gameObject.GetComponent<UIWidget>().color = Color.red;
		}
		else
		{
			labelStarsCount.gameObject.GetComponent<UIWidget>().color = Color.green;
		}
		   		
		// The ownership flags must be computed before SetupUIElementReferences, which reads them
		// to clear materialCondition.
		hasMaterial1 = CharacterHasItem( currCharacterEvolution.EvolutionItem1Id, currCharacterEvolution.EvolutionItem1Cost, currCharacterEvolution );		
		hasMaterial2 = CharacterHasItem( currCharacterEvolution.EvolutionItem2Id, currCharacterEvolution.EvolutionItem2Cost, currCharacterEvolution );		
		hasMaterial3 = CharacterHasItem( currCharacterEvolution.EvolutionItem3Id, currCharacterEvolution.EvolutionItem3Cost, currCharacterEvolution );		
			
		// Binds the label, icon, border and checkbox fields to slots. The count-label, icon and
		// checkbox calls below write through those fields, so this call has to come first.
		SetupUIElementReferences( currCharacterEvolution );

		SetMaterialCountLabel( hasMaterial1, currCharacterEvolution.EvolutionItem1Id, currCharacterEvolution.EvolutionItem1Cost, labelMaterial1Count, labelItemName1 );
		SetMaterialCountLabel( hasMaterial2, currCharacterEvolution.EvolutionItem2Id, currCharacterEvolution.EvolutionItem2Cost, labelMaterial2Count, labelItemName2 );
		SetMaterialCountLabel( hasMaterial3, currCharacterEvolution.EvolutionItem3Id, currCharacterEvolution.EvolutionItem3Cost, labelMaterial3Count, labelItemName3 );
		
		SetMaterialIcon( currCharacterEvolution.EvolutionItem1Id, iconMaterial1 );
		SetMaterialIcon( currCharacterEvolution.EvolutionItem2Id, iconMaterial2 );
		SetMaterialIcon( currCharacterEvolution.EvolutionItem3Id, iconMaterial3 );
		
		// Only held materials get a visible checkbox and a tinted border; nothing is changed for
		// missing ones.
		UpdateCurrencyUI( hasMaterial1, ref checkboxMaterial1, ref borderMaterial1);
		UpdateCurrencyUI( hasMaterial2, ref checkboxMaterial2, ref borderMaterial2);
		UpdateCurrencyUI( hasMaterial3, ref checkboxMaterial3, ref borderMaterial3);
		
		// Evolving is allowed only at max level and with every listed material held.
		if( hasLevels(currCharacter) == false || materialCondition == false ) 
		{
			evolveButton.Enable(false);
		}
		else
		{
			evolveButton.Enable(true);
		}
	}
	
	/// <summary>
	/// Counts the requirements whose item id is not -1 and clears materialCondition for any of them
	/// the player lacks. It then assigns slots to requirements 1, 2 and 3 in order.
	/// </summary>
	void SetupUIElementReferences( CharacterLevelEvolution evolution )
	{
		int materialCount = 0;
		if( evolution.EvolutionItem1Id != -1 ) 
		{
			materialCount++;
			if( hasMaterial1 == false ) 
			{
				materialCondition = false;
			}
		}
		if( evolution.EvolutionItem2Id != -1 ) 
		{
			materialCount++;
			if( hasMaterial2 == false ) 
			{
				materialCondition = false;
			}
		}
		if( evolution.EvolutionItem3Id != -1 ) 
		{
			materialCount++;
			if( hasMaterial3 == false ) 
			{
				materialCondition = false;
			}
		}
		
		//if there are only 2 evolution requirements 
		//- the 3rd "dummy" requirement needs to be hidden
		//- the 2 requirements to be shown need to be moved closer
		if( materialCount == 2 ) 
		{
			SetEvolutionRequirement(1,  out labelMaterial1Count, out iconMaterial1, out borderMaterial1, out checkboxMaterial1, out labelItemName1 );
			SetEvolutionRequirement(3,  out labelMaterial2Count, out iconMaterial2, out borderMaterial2, out checkboxMaterial2, out labelItemName2 );
		}
		else
		{
			// With one requirement it sits alone in slot 2, the middle of indices 0 to 4; with
			// three, the second and third take slots 0 and 4 on either side.
			SetEvolutionRequirement(2,  out labelMaterial1Count, out iconMaterial1, out borderMaterial1, out checkboxMaterial1, out labelItemName1 );
			if( materialCount == 3 ) 
			{
				SetEvolutionRequirement(0,  out labelMaterial2Count, out iconMaterial2, out borderMaterial2, out checkboxMaterial2, out labelItemName2 );
				SetEvolutionRequirement(4,  out labelMaterial3Count, out iconMaterial3, out borderMaterial3, out checkboxMaterial3, out labelItemName3 );
			}
		}
	}
	
	/// <summary>
	/// Returns the slot's widgets through the out parameters and shows its name, count, icon and
	/// border; the checkbox is left hidden here for UpdateCurrencyUI to show.
	/// </summary>
	void SetEvolutionRequirement(int index, out UILabel count, out ItemIcon icon, out GameObject border, out GameObject checkbox, out UILabel name) 
	{
		count 		= countLabels[index];
		icon		= iconMaterials[index];
		checkbox	= checkboxMaterials[index];
		border		= borderMaterials[index];
		name		= itemNameLabels[index];
		
		itemNameLabels[index].gameObject.SetActive(true);
		countLabels[index].gameObject.SetActive(true);
		iconMaterials[index].gameObject.SetActive(true);
		borderMaterials[index].gameObject.SetActive(true);
	}
	
	/// <summary>
	/// True only once Level is at least MaxLevel; any lower level returns false.
	/// </summary>
	bool hasLevels(ThriftProtocol.Character character) 
	{
		if( character.Level < character.MaxLevel ) 
		{
			return false;
		}
		return true;
	}
	
	void UpdateCurrencyUI(bool hasMaterial, ref  GameObject checkbox, ref GameObject widget) 
	{
		if( hasMaterial ) 
		{
			checkbox.SetActive(true);
			widget.GetComponent<UIWidget>().color = materialAvailable;
		}		
	}
		
	public override void OnLeftButton() 
	{
		// The button is disabled before the request so repeated taps cannot send a second
		// evolution while the first is pending.
		evolveButton.Enable(false);
		RequestCharacterEvolution();
	}
	
	public void RequestCharacterEvolution() 
	{
		//call server to update new values
		EvolveCharacterRequest request = new EvolveCharacterRequest();
		// Sends the character's instance id and the EvolutionCount of the next evolution, both of
		// which are set by UpdateUI.
		request.CharacterId = currCharacter.InstanceId;
		request.EvolutionCount = currCharacterEvolution.EvolutionCount;
		
		SessionManager.Inventory.EvolveCharacter(request, delegate()
        {         
			// The success handler takes whichever popup model is current when the server answers,
			// hides it and then runs its evolution-success callback.
			CharacterUpgradePopupSceneModel popup = PopupManager.CurrentPopupDM as CharacterUpgradePopupSceneModel;
			PopupManager.Hide(popup);
			popup.callbackCharacterEvolutionSuccess();
        });
	}
	
	// This is the close (X) button
	public override void OnRightButton()
	{
		Close();
	}
	
	/// <summary>
	/// An item id of -1 marks an unused requirement and is skipped. Otherwise the item's asset
	/// name, bundle id, display name and description go to the icon's description button.
	/// </summary>
	void SetMaterialIcon(int itemId, ItemIcon icon) 
	{
		if( itemId == -1 ) 
		{
			return;
		}
		
		Item currItemConfig = Singleton<DataModelManager>.Instance.DataModel.Items[itemId];

        string iconName = currItemConfig.AssetName;
        int iconBundle = Singleton<DataModelManager>.Instance.DataModel.GetItemBundleId(currItemConfig);
        icon.GetComponent<ItemDescriptionButtonController>().SetDetails(iconName, iconBundle, currItemConfig.DisplayName, currItemConfig.Description,null,null,null);
	}
	
	/// <summary>
	/// Shows held/required; e.g. 3 held of 5 needed gives "3/5" in red, and 5 or more gives green.
	/// The count is looked up by the item's Name, while the label shows its DisplayName.
	/// </summary>
	void SetMaterialCountLabel(bool hasMaterial, int itemId, int requiredItemCount, UILabel label, UILabel itemDisplayName) 
	{
		if( itemId == -1 ) 
		{
			return;
		}
		
		Item currItemConfig = Singleton<DataModelManager>.Instance.DataModel.Items[itemId];
		
		String itemName = currItemConfig.Name;

		int currItemCount = Singleton<UserProfileManager>.Instance.UserProfile.GetCurrencyCount(itemName);
		
		itemDisplayName.text = currItemConfig.DisplayName;
		
		label.text = currItemCount + "/" + requiredItemCount; 
		
		if( currItemCount >= requiredItemCount ) 
		{ 
			label.color = Color.green; 
		} 
		else 
		{
			label.color = Color.red;
		}
	}	
	
	/// <summary>
	/// Compares the profile's currency count under the item's Name with the cost; e.g. 4 held
	/// against a cost of 4 returns true. An unused id of -1 counts as not held.
	/// </summary>
	bool CharacterHasItem(int itemId, int requiredItemCount, CharacterLevelEvolution currCharacterEvolution) 
	{
		if( itemId == -1 ) 
		{
			return false;
		}
		
		string itemName = Singleton<DataModelManager>.Instance.DataModel.Items[itemId].Name;
				
		int currItemCount = Singleton<UserProfileManager>.Instance.UserProfile.GetCurrencyCount(itemName);

		Debug.Log ("ItemID: " + itemId + ", ItemName: " + itemName + ", Available: " + currItemCount + ", Required: " + requiredItemCount);
		
		//check if all items for evolution are available
		if( currItemCount >= requiredItemCount )
		{
			return true;
		}
		
		return false;
	}
}
