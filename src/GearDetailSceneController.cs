/*
 * Drives a gear-browsing scene. It builds a horizontal row of scroll buttons from the model's
 * filtered and sorted list and shows the highlighted item's details. From there the player can
 * equip, unequip, upgrade or sell gear. The model holds the list and the highlighted and equipped
 * ids that the handlers share. Equipping stays local until OnBeginTransitionOut sends it to the
 * server, while upgrades and sales call SessionManager.Inventory and block the upgrade, equip and
 * preview handlers while model.waitingForServerChangeStatus is above zero. Upgrading takes two
 * presses: the button's functionName is switched from the small handler to the expanded one, and
 * back again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Equipment = ThriftProtocol.Equipment;
using ThriftProtocol;

public class GearDetailSceneController : GameSceneController<GearDetailSceneModel>
{
    /// <summary>
    /// Maps a gear instance id to its sell value for each item picked in sell mode. The sum of
    /// these values is kept in sellCurrencyCost, and the map is cleared every time sell mode is
    /// toggled.
    /// </summary>
    private Dictionary<string, float> gearToSell = new Dictionary<string, float>();
    
    private GearScrollButtonController[] scrollItems;
    /// <summary>
    /// The button whose details are shown and whose tween is grown. It is replaced in
    /// OnItemPreviewButtonPressed and set back to null on each ResetUI.
    /// </summary>
    private GearScrollButtonController currentlySelectedScrollItem;
    /// <summary>
    /// The button carrying the equipped marker, kept so that equipping another item can clear that
    /// marker and recompute the other-character marker.
    /// </summary>
    private GearScrollButtonController prevEquippedScrollItem;
    private CharacterTurntableController turntableController;
    /// <summary>
    /// Power before the latest upgrade, used by StartTweenText as the start value of the power
    /// count tween.
    /// </summary>
    private int prevGearPower;
    /// <summary>
    /// Button objects created by the last ResetUI, cleaned up before the next rebuild creates new
    /// ones.
    /// </summary>
    private List<UnityEngine.GameObject> buttonList;
    
    public UnityEngine.GameObject itemButtonPrefab;
    public UIWidget contentBoundry;
    public UIWidget spaceBridgeButton;
    public UIDraggableCamera scrollCamera;
    public UnityEngine.GameObject scrollerItemParent;
    public ScrollerViewport scrollView; 

    public UILabel gearName;
    public UILabel gearLevel;
    public UILabel gearPowerVal;
    public UILabel gearType;
    public UILabel[] gearStats;
    public UILabel[] gearStatVals;
    public RarityController gearRarity;
    
    /// <summary>
    /// Extra width, in pixels, that the upgrade button gains when it expands to show the cost.
    /// </summary>
    public int tweenWidthIncrement;
    
    public ButtonController upgradeButton;
    public TweenWidth upgradeTween;
    public UISprite upgradeBackground;
    private UILabel upgradeButtonText;
    
    public ButtonController equipButton;
    private UILabel equipButtonText;
    public UILabel equippedOtherCharacter;
    public UILabel equippedCharacter;
    
    public UILabel baseGearPower;
    public TweenStat tweenPower;
    public TweenColor tweenLevel;
    
    public UISceneAudioController audioController;
    
    /// <summary>
    /// Captured once in Start so that each rebuild and each upgrade tween starts from the layout's
    /// original sizes rather than from sizes grown earlier.
    /// </summary>
    private int originalContentWidth;
    private int originalUpgradeWidth;
    
    /// <summary>
    /// While true, each item press toggles that item's sell selection as well as previewing it, and
    /// the equip and upgrade buttons are hidden.
    /// </summary>
    private bool sellGearMode;
    private float sellCurrencyCost;
    public UILabel sellGearModeLabel;
    public UnityEngine.GameObject sellModeParent;
    public UILabel sellModeCurrency;
    public ButtonController sellModeButton;
    public ButtonController sellGearButton;

    public UnityEngine.GameObject characterSpecificHolder;
    public UILabel characterSpecificText;
    

    public SortFilterModel sortPanel;
    public ButtonController filterButton;
    public UnityEngine.GameObject emptyListText;
    public UnityEngine.GameObject noGearOwnedText;

    /// <summary>
    /// Id returned by LoadingPopupManager.Show, kept so that the same spinner can be hidden when
    /// selling finishes.
    /// </summary>
    private int loadingSpinnerId;

    /// <summary>
    /// Reads the base widths once. ResetUI adds the row span to contentBoundry.width starting from
    /// this value, so Start has to run before a list is built.
    /// </summary>
    private void Start()
    {
        this.originalContentWidth = this.contentBoundry.width;
        this.originalUpgradeWidth = this.upgradeTween.GetComponent<UIWidget>().width;
    }

    /// <summary>
    /// On leaving the scene, the turntable goes back to showing weapons on the character.
    /// </summary>
    public void OnBeginTransitionOut()
    {
        base.OnBeginTransitionOut();
        this.turntableController.EnableArmorDisplay(false);
        this.turntableController.placeWeaponsOnCharacter = true;
        this.turntableController.WeaponRefreshOnCharacter();
        this.model.SetTurntableAnimationFlags(this.turntableController);
        UserProfile userProfile = UserProfileManager.Instance.UserProfile;
        // The server call runs only when a profile exists, something is equipped locally, and the
        // server records that gear on a character other than the current one. The turntable
        // refresh is passed as the completion callback.
        if (userProfile != null && this.model.currentlyEquippedLocalGearId != null && this.model.EquippedOnCharacterInServer(this.model.currentlyEquippedLocalGearId) != userProfile.CurrentCharacter.InstanceId)
		{
			this.model.SetGearInServer(this.model.currentlyEquippedLocalGearId, userProfile.CurrentCharacter.InstanceId, this.turntableController.WeaponRefreshOnCharacter);
        }
    }
   

    /// <summary>
    /// Setup waits for the StartupManager callback. When no caller has set a model, it falls back
    /// to a melee gear model before building the list.
    /// </summary>
    public void OnBeginTransitionIn()
    {
        base.OnBeginTransitionIn();
        StartupManager.Instance.Callback(() =>
        {
            if (this.model == null)
            {
                this.SetModel(new MeleeGearDetailSceneModel());
            }
            
            this.OnRefreshList();
            this.GetComponent<SceneTurntableController>().Refresh();          
        });
    }
    
	/// <summary>
	/// The list is rebuilt only when the sort panel reports a changed state; otherwise the panel is
	/// just closed without saving. On a change, the highlight is cleared and the rarity checkboxes
	/// become the filter array. The list is then sorted and handed to ResetUI.
	/// </summary>
	public void OnRefreshList()
	{
		List<int> rarityFilter = new List<int>();
		
		if(!sortPanel.StateChanged)
		{
			this.HideFilterPanel(false);
			return;
		} 
		else
		{
			// With the highlight cleared, ResetUI either adopts this null as the equipped id or
			// re-highlights the equipped item, so focus lands on the equipped gear.
			this.model.currentlyHighlightedGearId = null;
			this.HideFilterPanel(true);
		}
		
		if(sortPanel.filterCommon.value == true)
			rarityFilter.Add(Constants.RarityValues.Common);
		if(sortPanel.filterUncommon.value == true)
			rarityFilter.Add(Constants.RarityValues.UnCommon);
		if(sortPanel.filterRare.value == true)
			rarityFilter.Add(Constants.RarityValues.Rare);
		if(sortPanel.filterEpic.value == true)
			rarityFilter.Add(Constants.RarityValues.Epic);
		if(sortPanel.filterLegendary.value == true)
			rarityFilter.Add(Constants.RarityValues.Legendary);
		
		model.FilterRarity(rarityFilter.ToArray());
			
		// Either sort is turned into ascending order by reversing the list afterwards.
		if(sortPanel.sortRarity.value == true)
		{
			model.SortByRarityThenLevel();
			if(sortPanel.orderAscending.value == true)
				model.ReverseList();
		} 
		else 
		{
			model.SortByPower();
			if(sortPanel.orderAscending.value == true)
				model.ReverseList();
		}
		
		model.Reset();	
		
		// Two different empty messages are used: one when the player owns no gear of this kind at
		// all, the other when gear exists but the current filter leaves none.
		if (this.model.noGearOwned)
		{
			this.emptyListText.SetActive(false);
			this.noGearOwnedText.SetActive(true);
		}else if (this.model.ScrollListCount == 0)
		{
			this.emptyListText.SetActive(true);
			this.noGearOwnedText.SetActive(false);
		}
		else
		{
			this.emptyListText.SetActive(false);
			this.noGearOwnedText.SetActive(false);
		}
		this.ResetUI();	
	}
	
	/// <summary>
	/// Destroys the old buttons and creates one per list entry, each placed one button width
	/// further right of the space bridge button. For example, with a width of 100, item 0 sits at
	/// x+100 and item 2 at x+300. The content boundary is then sized to span the row, and the
	/// scroll camera is set on the highlighted item, clamped to the scroll bounds, or on the left
	/// edge when nothing is highlighted.
	/// </summary>
	public void ResetUI()
	{
		int buttonCount = this.model.ScrollListCount;
		float itemButtonWidth = this.itemButtonPrefab.GetComponent<UIWidget>().width;
		bool highlightedItemExists = false;
        
        // If nothing is equipped locally yet, the highlighted id is adopted as the equipped one;
        // otherwise the highlight follows the equipped item.
        if (this.model.currentlyEquippedLocalGearId == null)
        {
            // First time entering editor.  Show the equipped item in spaceship
            this.model.currentlyEquippedLocalGearId = this.model.currentlyHighlightedGearId;
        }
        else
        {
            this.model.currentlyHighlightedGearId = this.model.currentlyEquippedLocalGearId;
        }
        // The turntable and the two button labels are looked up on every rebuild. Later handlers
        // use these fields, so ResetUI must have run before any of them.
        this.turntableController = this.GetComponent<PersistentSceneObjects>().GetPersistentObjectComponent<CharacterTurntableController>();
		this.upgradeButtonText = this.upgradeButton.GetComponentInChildren<UILabel>();
		this.equipButtonText = this.equipButton.GetComponentInChildren<UILabel>();
		
		this.ShowCharacterNameOnItem(UserProfileManager.Instance.UserProfile.CurrentCharacter.DefinitionId);
		this.turntableController.placeWeaponsOnCharacter = false;
		this.ResetUpgradeButton();
		this.scrollItems = new GearScrollButtonController[buttonCount];
		this.model.UpdateSceneUIWithDefaultData(this.baseGearPower, this.gearName, this.gearLevel,
                                                this.gearPowerVal, this.gearStats, this.gearStatVals,
                                                this.equipButton, this.turntableController,
												this.gearRarity, this.characterSpecificHolder);
		// Restoring the original width before the span is added keeps the boundary from growing on
		// every rebuild.
		this.contentBoundry.width = this.originalContentWidth;
		
		if(this.buttonList != null)
		{
			foreach(UnityEngine.GameObject button in this.buttonList)
			{
				TF2Memory.CleanGameObject(button);
			}
			this.buttonList.Clear();
		}
		
		this.buttonList = new List<UnityEngine.GameObject>();
		this.currentlySelectedScrollItem = null;
		// Selling stays disabled until OnItemPreviewButtonPressed selects an item.
		sellModeButton.Enable(false);

		for (int i = 0; i < buttonCount; i++)
        {
            UnityEngine.GameObject button = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.itemButtonPrefab);
			buttonList.Add(button);
            button.transform.parent = this.scrollerItemParent.transform;
            button.transform.localPosition = this.spaceBridgeButton.transform.localPosition + 
                                             new UnityEngine.Vector3((1 + i) * itemButtonWidth, 0, 0);
            button.transform.localScale = UnityEngine.Vector3.one;
            this.scrollItems[i] = button.GetComponent<GearScrollButtonController>();
            this.scrollItems[i].GetComponent<UIDragCamera>().draggableCamera = this.scrollCamera;
            this.scrollItems[i].parentSceneController = this;
            this.scrollItems[i].tween.from = button.transform.localScale;
            // The selection tween grows the button by 0.25 on each axis, so a scale of 1 becomes
            // 1.25 while selected.
            this.scrollItems[i].tween.to = this.scrollItems[i].tween.from + new UnityEngine.Vector3(0.25f, 0.25f, 0.25f);
            this.model.SetButtonDetails(this.scrollItems[i], i);

            // The highlighted button pulls the camera onto itself, gets the equipped marker and is
            // previewed to fill the detail panel. The null check keeps a cleared highlight from
            // matching any button.
            if (this.scrollItems[i].gearInstanceId == model.currentlyHighlightedGearId && this.model.currentlyHighlightedGearId != null)
            {
                UnityEngine.Vector3 currentItemPos = this.scrollCamera.transform.position;
                currentItemPos.x = button.transform.position.x;
                this.scrollCamera.transform.position = currentItemPos;

                highlightedItemExists = true;

                this.scrollItems[i].currentlyEquipped.SetActive(true);
                this.OnItemPreviewButtonPressed(this.scrollItems[i]);
                this.prevEquippedScrollItem = this.scrollItems[i];
            }
            else
            {
                // All other buttons show the equipped-on-other marker when the server records them
                // on a character that is not the current one.
                string characterId = this.model.EquippedOnCharacterInServer(this.scrollItems[i].gearInstanceId);
                this.scrollItems[i].equippedOnOther.SetActive(characterId != null && characterId != UserProfileManager.Instance.UserProfile.CurrentCharacter.InstanceId);
            }
        }

        if (buttonCount > 0)
        {
            // Setting the width of the content boundry
            this.contentBoundry.width += 
                (int)UnityEngine.Mathf.Abs(this.spaceBridgeButton.transform.localPosition.x - this.scrollItems[buttonCount - 1].transform.localPosition.x);
            
            // Centering the content boundry
            this.contentBoundry.transform.position = (this.spaceBridgeButton.transform.position +
                                                      this.scrollItems[buttonCount - 1].transform.position) / 2;
        }
        else
        {
            // Setting the content boundry to the same position as the space bridge button
            this.contentBoundry.transform.position = this.spaceBridgeButton.transform.position;
        }
        
        this.contentBoundry.height = this.spaceBridgeButton.height * 2;
        PersistentSceneObjects persistentSceneObjects = this.GetComponent<PersistentSceneObjects>();
        TopHUDController topHudController = persistentSceneObjects.GetPersistentObjectComponent<TopHUDController>();
        topHudController.heading.text = this.model.headingString;
        topHudController.subHeading.text = string.Empty;
        this.gearType.text = this.model.powerString;        
        // Shows the static level and power labels and releases the tween's event receiver, so the
        // next upgrade can start its count tween.
        this.AfterTweenText();

        UnityEngine.Vector3 scrollCameraPosition = this.scrollCamera.transform.position;

        scrollCameraPosition.y = this.spaceBridgeButton.transform.position.y;

        if (highlightedItemExists)
        {
            // Max guards against content narrower than the view, where the right limit falls below
            // the left one; in that case the clamp pins the camera at the left limit.
            scrollCameraPosition.x = UnityEngine.Mathf.Clamp(scrollCameraPosition.x, this.LeftMostScrollCamPos(), 
                UnityEngine.Mathf.Max(this.RightMostScrollCamPos(), this.LeftMostScrollCamPos()));           
        }
        else
        {
            scrollCameraPosition.x = this.LeftMostScrollCamPos();
        }

        this.scrollCamera.transform.position = scrollCameraPosition;
	}

    /// <summary>
    /// Left edge of the bounds widget (NGUI corner 1, top-left) plus half the view width. The
    /// orthographic size times the viewport's pixel aspect gives that half width; for example, size
    /// 1 on a full 1920x1080 viewport adds about 1.78.
    /// </summary>
    public float LeftMostScrollCamPos()
    {
        UnityEngine.Rect rect = this.scrollCamera.GetComponent<UnityEngine.Camera>().rect;
        return this.scrollCamera.rootForBounds.GetComponent<UIWidget>().worldCorners[1].x + 
            rect.width * UnityEngine.Screen.width / UnityEngine.Screen.height * this.scrollCamera.GetComponent<UnityEngine.Camera>().orthographicSize / rect.height;
    }
    
    /// <summary>
    /// Mirror of LeftMostScrollCamPos: the right edge (NGUI corner 3, bottom-right) minus half the
    /// view width.
    /// </summary>
    public float RightMostScrollCamPos()
    {
        UnityEngine.Rect rect = this.scrollCamera.GetComponent<UnityEngine.Camera>().rect;
        return this.scrollCamera.rootForBounds.GetComponent<UIWidget>().worldCorners[3].x -
            rect.width * UnityEngine.Screen.width / UnityEngine.Screen.height * this.scrollCamera.GetComponent<UnityEngine.Camera>().orthographicSize / rect.height;
    }
    
	private void OnFilterButtonPressed()
	{
		sortPanel.ShowPanel();
	}
	
	public void OnSortClosePressed()
	{
		HideFilterPanel(false);
	}
	
	/// <summary>
	/// saveState is true only when OnRefreshList has applied changed filters; closing the panel
	/// directly passes false.
	/// </summary>
	private void HideFilterPanel(bool saveState)
	{
		sortPanel.HidePanel(saveState);
	}
	
    private void AfterEquippedPortraitLoaded(HolographicPrefabProxy proxy)
    {
        // Copies the thumbnail from the loaded prefab's ThumbnailHolder onto the proxy's own
        // UITexture.
        proxy.GetComponent<UITexture>().mainTexture = proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail;
    }

    /// <summary>
    /// Ignored while an upgrade request is pending. The previous selection is shrunk, the model
    /// fills the detail labels, the highlight is recorded, the new button grows and the upgrade
    /// button collapses. In sell mode, each press also toggles the item in gearToSell.
    /// </summary>
    public void OnItemPreviewButtonPressed(GearScrollButtonController button)
    {
        if (this.model.waitingForServerChangeStatus > 0)
        {
            return;
        }

        if (this.currentlySelectedScrollItem != null)
        {
            this.currentlySelectedScrollItem.tween.PlayReverse();
        }

        this.model.UpdateSceneUIWithData(button, this.baseGearPower, this.gearName, this.gearLevel,
                                         this.gearPowerVal, this.gearStats, this.gearStatVals,
                                         this.equipButton, this.equipButtonText, this.turntableController, 
                                         this.gearRarity, this.characterSpecificHolder, this.characterSpecificText);
        this.model.currentlyHighlightedGearId = button.gearInstanceId;
        
        this.currentlySelectedScrollItem = button;
        this.currentlySelectedScrollItem.tween.PlayForward();
        
        this.ResetUpgradeButton();
        
        sellModeButton.Enable(true);
        
        string characterId = null;
        // The owner name shown is the current character for the locally equipped item, otherwise
        // whoever the server records; with no owner, both name labels are hidden.
        if (this.model.currentlyEquippedLocalGearId != null && this.model.currentlyHighlightedGearId == this.model.currentlyEquippedLocalGearId)
        {
            characterId = UserProfileManager.Instance.UserProfile.CurrentCharacter.InstanceId;
        }
        else
        {
            characterId = this.model.EquippedOnCharacterInServer(this.model.currentlyHighlightedGearId);
        }
        
        if (characterId != null)
        {
            this.ShowCharacterNameOnItem(UserProfileManager.Instance.UserProfile.CharacterForId(characterId).DefinitionId);
        }
        else
        {
            this.equippedOtherCharacter.gameObject.SetActive(false);
            this.equippedCharacter.gameObject.SetActive(false);
        }
        
        // ResetUpgradeButton has just disabled the button, so it is re-enabled only when the model
        // reports a non-negative cost.
        if (this.model.UpgradeCost(this.currentlySelectedScrollItem) >= 0)
        {
            this.upgradeButton.Enable(true);
        }
        
        if (sellGearMode == true)
        {
            float sellCost;
        	// Selecting a 150 item and then a 200 item gives a total of 350; pressing the 150 item
        	// again removes it, leaving 200. Once the map is empty, the sell button is disabled.
        	if (gearToSell.TryGetValue(this.currentlySelectedScrollItem.gearInstanceId, out sellCost))
        	{
        		button.sellGearSelection.gameObject.SetActive(false);
        		this.sellCurrencyCost -= sellCost;
        		sellModeCurrency.text = this.sellCurrencyCost.ToString("N0"); 
        		gearToSell.Remove(this.currentlySelectedScrollItem.gearInstanceId);
        		button.EnableAlphaEffect(true);
        		
        		if (gearToSell.Count <= 0)
        		{
        			sellGearButton.Enable(false);
        		}
        	}
        	else
        	{
        		button.sellGearSelection.gameObject.SetActive(true);
        		sellCost = this.model.SellCost(button);
        		this.sellCurrencyCost += sellCost;
        		this.sellModeCurrency.text = this.sellCurrencyCost.ToString("N0");
				gearToSell.Add(this.currentlySelectedScrollItem.gearInstanceId, sellCost);
				button.EnableAlphaEffect(false);
				
				sellGearButton.Enable(true);
			}	
        }
    }
    
    /// <summary>
    /// Sets the local equipped id to the default gear id and shows default details; like equipping,
    /// this reaches the server only on transition out. It expects a selected button, because it
    /// clears that button's equipped marker.
    /// </summary>
    public void OnUnequipButtonPressed()
    {
        if (this.model.waitingForServerChangeStatus > 0)
        {
            return;
        }

        if (this.currentlySelectedScrollItem != null)
        {
            this.currentlySelectedScrollItem.tween.PlayReverse();
        }

        this.model.currentlyEquippedLocalGearId = SharedConstants.DefaultGearId;
        this.currentlySelectedScrollItem.currentlyEquipped.SetActive(false);
        this.model.UpdateSceneUIWithDefaultData(this.baseGearPower, this.gearName, this.gearLevel,
                                                this.gearPowerVal, this.gearStats, this.gearStatVals,
                                                this.equipButton, this.turntableController,
                                                this.gearRarity, this.characterSpecificHolder);
    
        this.ResetUpgradeButton();
        this.ShowCharacterNameOnItem(UserProfileManager.Instance.UserProfile.CurrentCharacter.DefinitionId);
    }
    
    /// <summary>
    /// Marks the selection as locally equipped and switches the equip button to its unequip state.
    /// The previous button loses its marker and has its other-character marker recomputed from
    /// server data; no request is sent here.
    /// </summary>
    public void OnEquipButtonPressed()
    {
        if (this.model.waitingForServerChangeStatus > 0)
        {
            return;
        }

        if (this.prevEquippedScrollItem != null)
        {
            this.prevEquippedScrollItem.currentlyEquipped.SetActive(false);

            string characterId = this.model.EquippedOnCharacterInServer(
                this.prevEquippedScrollItem.gearInstanceId);

            this.prevEquippedScrollItem.equippedOnOther.SetActive(characterId != null &&
                characterId != UserProfileManager.Instance.UserProfile.CurrentCharacter.InstanceId);
        }

        this.currentlySelectedScrollItem.equippedOnOther.SetActive(false);
        this.model.currentlyEquippedLocalGearId = this.model.currentlyHighlightedGearId;
        this.currentlySelectedScrollItem.currentlyEquipped.SetActive(true);
        this.model.MakeUnequipButtonState(this.equipButton, this.equipButtonText);
        this.ShowCharacterNameOnItem(UserProfileManager.Instance.UserProfile.CurrentCharacter.DefinitionId);
        this.prevEquippedScrollItem = this.currentlySelectedScrollItem;
        this.audioController.PlayOneShot(this.audioController.GetClip("Equip_Item"));
	}
    
    /// <summary>
    /// First press of the upgrade button. The right anchor is cleared so that it no longer sets the
    /// widget's width, leaving the width to the tween, which widens the button by
    /// tweenWidthIncrement to show the cost. The cost is shown in red when the player's gold is
    /// below it. Changing functionName routes the next press to the confirming handler, while a
    /// negative cost means no upgrade is available and the button collapses.
    /// </summary>
    public void OnUpgradeButtonPressedSmall()
    {
        if (this.model.waitingForServerChangeStatus > 0)
        {
            return;
        }

        int upgradeCost = this.model.UpgradeCost(this.currentlySelectedScrollItem);
        this.upgradeTween.GetComponent<UIWidget>().rightAnchor.target = null;
        
        if (upgradeCost >= 0)
        {
            this.upgradeTween.from = this.originalUpgradeWidth;
            this.upgradeTween.to = this.upgradeTween.from + this.tweenWidthIncrement;
            this.upgradeTween.PlayForward();
            this.upgradeButtonText.text = upgradeCost.ToString();
            this.upgradeButton.functionName = "OnUpgradeButtonPressedExpanded";
            if (UserProfileManager.Instance.UserProfile.CurrentGold() < upgradeCost)
            {
                this.upgradeButtonText.color = UnityEngine.Color.red;
            }
            else
            {
                this.upgradeButtonText.color = UnityEngine.Color.white;
            }
        }
        else
        {
            this.ResetUpgradeButton();
        }
    }
    
    /// <summary>
    /// Returns the button to its collapsed first-press state. It is disabled by default; callers
    /// pass true to leave it usable.
    /// </summary>
    public void ResetUpgradeButton(bool isEnabled = false)
    {
        this.upgradeTween.PlayReverse();
        this.upgradeButtonText.text = string.Empty;
        this.upgradeButton.functionName = "OnUpgradeButtonPressedSmall";
        this.upgradeButton.Enable(isEnabled);
    }
    
    /// <summary>
    /// Second press of the upgrade button. With too little gold, a popup is shown and the button
    /// collapses but stays enabled. Otherwise the pending counter is raised, which blocks the
    /// preview, equip, unequip and upgrade handlers, and the request is sent; the button collapses
    /// at once while the request is in flight.
    /// </summary>
    public void OnUpgradeButtonPressedExpanded()
    {
        if (this.model.waitingForServerChangeStatus > 0)
        {
            return;
        }

        // Not enough Gold
        int upgradeCost = this.model.UpgradeCost(this.currentlySelectedScrollItem);
        if (UserProfileManager.Instance.UserProfile.CurrentGold() < upgradeCost)
        {
            string displayName = UserProfileManager.Instance.UserProfile.CurrentGoldDisplayName();
            SceneTransitionManagerHelper.LowCreditsPopup(I18N.text("Not enough ") + displayName,
                string.Format(I18N.text("Earn more {0} by playing missions!"), displayName), null, null, I18N.text("OK"), null);            

            this.ResetUpgradeButton(true);
            return;
        }
        this.model.waitingForServerChangeStatus++;
        // remote update (will update if success)
        Equipment.UpgradeGearRequest request = new Equipment.UpgradeGearRequest();
        request.ItemId = this.currentlySelectedScrollItem.gearInstanceId;
        request.ItemType = this.model.gearType;
        

        SessionManager.Inventory.UpgradeGear(request, upgradeCost, () =>
        {
            // The upgraded button is located by the id stored in the request.
            this.model.SetUpgradedDetails(Array.Find(this.scrollItems, gear => gear.gearInstanceId == request.ItemId));
            // The power from before the upgrade is kept as the tween's start value;
            // UpdateSceneUIWithData below sets the new one as its end.
            this.prevGearPower = this.model.currentPower;
            this.model.waitingForServerChangeStatus--;
            // The button is re-enabled only if yet another upgrade has a non-negative cost.
            if (this.model.UpgradeCost(this.currentlySelectedScrollItem) >= 0)
            {
                this.upgradeButton.Enable(true);
            }
            this.model.UpdateSceneUIWithData(this.currentlySelectedScrollItem, this.baseGearPower, 
                    this.gearName, this.gearLevel, this.gearPowerVal, this.gearStats, this.gearStatVals,
                    this.equipButton, this.equipButtonText, this.turntableController,
                    this.gearRarity, this.characterSpecificHolder, this.characterSpecificText);
            this.StartTweenText();
            this.audioController.PlayOneShot(this.audioController.GetClip("Gear_Level_Up"));
        });

        
        this.ResetUpgradeButton();
    }
    
    /// <summary>
    /// Both labels are hidden first, and then exactly one is shown: equippedCharacter when the
    /// definition id matches the current character's, equippedOtherCharacter otherwise.
    /// </summary>
    private void ShowCharacterNameOnItem(int charDefId)
    {
        this.equippedOtherCharacter.gameObject.SetActive(false);
        this.equippedCharacter.gameObject.SetActive(false);

        if (charDefId == UserProfileManager.Instance.UserProfile.CurrentCharacterDefinitionId()) {
            this.equippedCharacter.text = DataModelManager.Instance.DataModel.Characters[charDefId].CharacterName;
            this.equippedCharacter.gameObject.SetActive(true);
        } else {
            this.equippedOtherCharacter.text = DataModelManager.Instance.DataModel.Characters[charDefId].CharacterName;
            this.equippedOtherCharacter.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// tweenLevel.eventReceiver works as a busy flag. It is set here and cleared by AfterTweenText,
    /// which the tween calls on finishing, so a second upgrade during a running tween does not
    /// restart it. The tween labels replace the static ones while the power counts from
    /// prevGearPower up to currentPower.
    /// </summary>
    private void StartTweenText()
    {
        if (this.tweenLevel.eventReceiver != null)
        {
            return;
        }

        this.tweenLevel.callWhenFinished = "AfterTweenText";
        this.tweenLevel.eventReceiver = this.gameObject;
        
        this.tweenLevel.gameObject.SetActive(true);
        this.tweenPower.gameObject.SetActive(true);
        this.gearPowerVal.gameObject.SetActive(false);
        this.gearLevel.gameObject.SetActive(false);
        this.tweenLevel.GetComponent<UILabel>().text = this.gearLevel.text;
        this.tweenLevel.ResetToBeginning();
        this.tweenPower.startVal = this.prevGearPower;
        this.tweenPower.endVal = this.model.currentPower;
        this.tweenPower.ResetToBeginning();
        
        this.tweenLevel.PlayForward();
        this.tweenPower.PlayForward();
    }
    
    public void AfterTweenText()
    {
        this.tweenLevel.gameObject.SetActive(false);
        this.tweenPower.gameObject.SetActive(false);
        this.gearPowerVal.gameObject.SetActive(true);
        this.gearLevel.gameObject.SetActive(true);
        this.tweenLevel.eventReceiver = null;
    }
    
    /// <summary>
    /// Leaving sell mode restores the filter, equip and upgrade controls, drops the selections and
    /// refreshes the list. Entering it hides equip and upgrade, zeroes the total and applies the
    /// alpha effect to every button.
    /// </summary>
    public void ToggleSellGearMode()
    {
    	if (sellGearMode == true)
    	{
    		sellGearMode = false;
    		sellGearModeLabel.text = I18N.text("SELL");
    		filterButton.Enable(true);
    		equipButton.gameObject.SetActive(true);
    		upgradeButton.gameObject.SetActive(true);
    		sellModeParent.SetActive(false);
    		gearToSell.Clear();
    		this.OnRefreshList();
    	}
    	else 
    	{
    		sellGearMode = true;
    		sellGearModeLabel.text = I18N.text("CANCEL");
    		filterButton.Enable(false);
    		equipButton.gameObject.SetActive(false);
    		upgradeButton.gameObject.SetActive(false);
    		sellModeParent.SetActive(true);
    		sellCurrencyCost = 0;
    		sellModeCurrency.text = sellCurrencyCost.ToString("N0"); 
    		sellGearButton.Enable(false);
    		gearToSell.Clear();
    		EnableAlphaOnGearList();
    		// sellGearMode is already true here, so re-running the preview makes the current
    		// selection the first entry in gearToSell.
    		this.OnItemPreviewButtonPressed(currentlySelectedScrollItem);
    	}
    }
    
    private void EnableAlphaOnGearList()
    {
    	foreach (GearScrollButtonController scrollItem in scrollItems)
    	{
    		scrollItem.EnableAlphaEffect(true);
    	}
    }
    
    /// <summary>
    /// With selections, a confirmation popup is shown whose YES runs SellGearServerRequest; with
    /// none, sell mode is simply exited.
    /// </summary>
    public void OnSellGear()
    {
    	if (gearToSell.Count > 0)
    	{
    		StandardPopupDataModel popup = StandardPopupDataModel.Full(I18N.text("SELL GEAR?"), 
    			I18N.text("You are about to sell your gear.\nThis action cannot be undone."),
    			I18N.text("NO"), null, I18N.text("YES"), this.SellGearServerRequest,
    			StandardPopupDataModel.StandarPopupType.Normal);
    		
    		PopupManager.Show(popup);
    	} 
    	else
    	{
    		ToggleSellGearMode();
    	}
    }
    
    public void OnSpaceBridgePressed()
    {
    	StoreGachaSceneModel scene = new StoreGachaSceneModel();
    	SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.StoreGacha, scene, true);
    }
    
    /// <summary>
    /// If the locally equipped item is among those being sold, the local equipped id falls back to
    /// the default gear id before the request goes out.
    /// </summary>
    private void SellGearServerRequest()
    {
    	loadingSpinnerId = LoadingPopupManager.Show(0, I18N.text("Selling Gear..."));
    	
    	Equipment.SellGearRequest sellGear = new Equipment.SellGearRequest();
   		sellGear.GearIds = gearToSell.Keys.ToList();
   		if (model.currentlyEquippedLocalGearId != null && gearToSell.Keys.ToList().Find(x => x == model.currentlyEquippedLocalGearId) != null)
   		{
   			model.currentlyEquippedLocalGearId = SharedConstants.DefaultGearId;
   		}
        StartCoroutine(SellGearRequest(loadingSpinnerId, sellGear));

    }

    /// <summary>
    /// Maps the model's gear type to an analytics type, with Unknown for any other type, and
    /// collects ids before the request. It then resumes each frame until the SellGear callback sets
    /// done. After that it logs one sell event per item, exits sell mode, refreshes the list and
    /// hides the spinner.
    /// </summary>
    private IEnumerator SellGearRequest(int loadingPopupId, Equipment.SellGearRequest request)
    {
        // Log sell gear analytics event
        TF2Analytics.GearType gearType = TF2Analytics.GearType.Unknown;
        switch (this.model.gearType)
        {
            case ItemType.MeleeWeapon:
                gearType = TF2Analytics.GearType.Melee;
                break;

            case ItemType.RangedWeapon:
                gearType = TF2Analytics.GearType.Ranged;
                break;

            case ItemType.Armor:
                gearType = TF2Analytics.GearType.Armor;
                break;
        }

        List<TF2Analytics.GearAnalyticsId> gearAnalyticsIds = new List<TF2Analytics.GearAnalyticsId>();
        foreach (string gearId in gearToSell.Keys)
        {
            gearAnalyticsIds.Add(new TF2Analytics.GearAnalyticsId(gearId, gearType));
        }

        bool done = false;

        SessionManager.Inventory.SellGear(request, () =>
            {
                done = true;
            });

        while (!done)
        {
            yield return null;
        }

        // Log analytics event
        Dictionary<string, float> gearToSellCopy = new Dictionary<string, float>(gearToSell);
        // Sell values are read here, before ToggleSellGearMode below clears gearToSell; the cast
        // truncates, so 149.9 is logged as 149.
        foreach (TF2Analytics.GearAnalyticsId gearAnalyticsId in gearAnalyticsIds)
        {
            TF2Analytics.Instance.GearSell(gearAnalyticsId, (int) gearToSellCopy[gearAnalyticsId.gearInstanceId]);
        }

        this.ToggleSellGearMode();
        this.OnRefreshList();
        this.audioController.PlayOneShot(this.audioController.GetClip("Sell_Item"));
        LoadingPopupManager.Hide(loadingSpinnerId);
    }
}
