/*
 * Runs the character loadout screen. Once startup finishes, SessionReadyCallback builds the list
 * of selectable character definition ids, filtered by hidden status and, for a mission, by the
 * mission's character requirement. UpdateUI then fills the name, XP, stats, rarity frames and gear
 * thumbnails. The turntable arrows step through that list via displayedDefId. When the shown
 * character is locked, the definition-only UpdateUI overload shows placeholders; otherwise the
 * profile's current character is shown. ToggleUIForLockedCharacter swaps between the unlock
 * controls and the normal gear and go controls, while other handlers push scenes, start a mission
 * after checks, or send an unlock request.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Linq;

/// <summary>
/// The scene model's missionId selects the mode: a null model or a negative id means plain loadout
/// browsing, and any other id means preparing that mission.
/// </summary>
public class CharacterPrepSceneController : GameSceneController<CharacterPrepSceneModel> {

	public UILabel characterName;
	public UILabel characterLevel;
	public UILabel characterXp;
	public UILabel missionEnegronRequirement;
	public RarityController armorFrame;
	public RarityController meleeFrame;
	public RarityController rangedFrame;
	
	public UISprite currentXp;
	public UISprite levelXp;
	
	public UITexture armorThumbnail;
	public UITexture meleeThumbnail;
	public UITexture rangedThumbnail;
	public UILabel armorLevelLabel;
	public UILabel meleeLevelLabel;
	public UILabel rangedLevelLabel;
	
	public TweenAlpha armorLoading;
	public TweenAlpha meleeLoading;
	public TweenAlpha rangedLoading;
		
	public PrefabProxy masterProxy;

	public GameObject goButton;
	public GameObject[] lockedCharacterUI;
	public GameObject[] unlockedCharacterUI;
	public Collider[] gearButtons;
	public ItemIcon unlockMaterialIcon;
	public UILabel unlockMaterialCost;
	public ButtonController unlockCharacterButton;
	public ButtonController facebookConnectButton;
		
	public ItemIcon facebookRewardIcon;
	public UILabel facebookRewardCountLabel;
	
	public UISceneAudioController audioController;
	
	/// <summary>
	/// Fetched from the persistent scene objects in SessionReadyCallback, so it stays null until
	/// the session is ready; UpdateUI checks for null before using it.
	/// </summary>
	private CharacterTurntableController turntableController;
	
	/// <summary>
	/// Holds character definition ids in the enumeration order of DataModel.Characters; the
	/// turntable arrows index into this array.
	/// </summary>
	private int[] characterSelectionList;
	
	// this variable is the ground truth for what character is showing
	private int displayedDefId;
	
	public ButtonController leftCharacterButton;
	public ButtonController rightCharacterButton;
	public UILabel hitPoints;
	public UILabel melee;
	public UILabel ranged;
	public UILabel tier;
	public UILabel level;
	public ButtonController characterDetailsButton;

	// Use this for initialization
	void Start () {
		// The profile is read only after startup has completed, so the first displayed character
		// is the profile's current one.
		StartupManager.Instance.Callback( () => { 
			displayedDefId = UserProfileManager.Instance.UserProfile.CurrentCharacterDefinitionId();
			SessionReadyCallback();
		});
	}
	
	public void OnBeginTransitionIn() {
		base.OnBeginTransitionIn();
		
		if(UserProfileManager.Instance.UserProfile != null) {
			// Reloads the turntable with displayedDefId rather than the profile's current
			// character, so coming back from a pushed scene keeps the character the player last
			// browsed to.
			turntableController.LoadNextModel( displayedDefId );
			
			
			// A locked character has no profile instance or equipment to read, so only its
			// definition can be shown; any unlocked character shows the profile's current
			// character data.
			if(PlayerInventory.IsCharacterLocked(turntableController.CurrentVisibleCharacter)) {
				UpdateUI(turntableController.CurrentVisibleCharacter);
			}
			else {
				UpdateUI(UserProfileManager.Instance.UserProfile.CurrentCharacter);
			}
			
			turntableController.WeaponRefreshOnCharacter();
			
			turntableController.PlayEquipAnimations();
			
		}
		
	}
	
	public override void OnEndTransitionIn() {
		base.OnEndTransitionIn();
					
		GetComponent<SceneTurntableController>().Refresh();
	}
	
	public void OnBeginTransitionOut() {
		base.OnBeginTransitionOut();
		// The turntable goes back to the profile's current character here at the start of the
		// transition out, unless the current scene reports MissionSelect; in that case
		// OnEndTransitionOut does it instead.
		if (SceneTransitionManager.GetCurrentScene() != SceneRegistry.Scene.MissionSelect)
		{
			if(UserProfileManager.Instance.UserProfile != null) {
				turntableController.LoadNextModel(UserProfileManager.Instance.UserProfile.CurrentCharacter.DefinitionId);
			}
		}
	}
	
	public void OnEndTransitionOut() {
		base.OnEndTransitionOut();
		if (SceneTransitionManager.GetCurrentScene() == SceneRegistry.Scene.MissionSelect)
		{
			if(UserProfileManager.Instance.UserProfile != null) {
				turntableController.LoadNextModel(UserProfileManager.Instance.UserProfile.CurrentCharacter.DefinitionId);
			}
		}
	}


protected void SessionReadyCallback() {
	// Without a profile, only the timeout popup is shown, and turntableController and
	// characterSelectionList are left unset.
	if(UserProfileManager.Instance.UserProfile == null) {
		StandardPopupDataModel popupModel = StandardPopupDataModel.Ok("Character load timeout",
			"Please retry", StandardPopupDataModel.StandarPopupType.Normal);
			
		PopupManager.Show(popupModel);
		return;
	
	}
	
	PersistentSceneObjects pso = GetComponent<PersistentSceneObjects>();
	
	TopHUDController hudController = pso.GetPersistentObjectComponent<TopHUDController>();
	
	List<int> characterIds = new List<int>();

	turntableController = pso.GetPersistentObjectComponent<CharacterTurntableController>();
	
	hudController.heading.text = I18N.text("LOADOUT");
	hudController.subHeading.text = string.Empty; 

	// Browsing mode: there is no mission to start, so the go button is hidden and every non-hidden
	// character is offered.
	if(model == null || model.missionId < 0)
	{
		goButton.SetActive(false);
		
		foreach(ThriftDataModel.Character charModel in DataModelManager.Instance.DataModel.Characters.Values) {
			if(!PlayerInventory.IsCharacterHidden(charModel.CharacterId)) {
				characterIds.Add(charModel.CharacterId);
			}
		}
		
		characterSelectionList = characterIds.ToArray();
	}
	else {
		
		ThriftDataModel.Mission missionDef = DataModelManager.Instance.DataModel.Missions[model.missionId];
		
		foreach(ThriftDataModel.Character charModel in DataModelManager.Instance.DataModel.Characters.Values) {
			if(!PlayerInventory.IsCharacterHidden(charModel.CharacterId)) {
				// A character stays in the list when it matches the mission's requirement id or
				// when the mission has no character-specific requirement.
				if(charModel.CharacterReqId == missionDef.CharacterReqId || 
					!PlayerInventory.IsCharacterSpecificMission(missionDef)) {
					characterIds.Add(charModel.CharacterId);
				}
			}
		}
				
		characterSelectionList = characterIds.ToArray();
		
		
		if(PlayerInventory.IsCharacterSpecificMission(missionDef))
		{
			
			hudController.heading.text = 
				DataModelManager.Instance.DataModel.CharacterSets[missionDef.CharacterReqId].SetName + " " +
					hudController.heading.text;
			
			
			// Starts from the first matching id so a displayed id exists even if every match is
			// locked. Example: with matches [5, 7, 9] where only 5 and 7 are unlocked, the loop
			// below ends on 7.
			displayedDefId = characterSelectionList[0];
			
			// when the mission is character specific, display the last unlocked character in the list
			foreach(int defId in characterSelectionList) {
				if(!PlayerInventory.IsCharacterLocked(DataModelManager.Instance.DataModel.Characters[defId])) {
					displayedDefId = defId;
					
				}	
			}
		}
		
		// With one candidate or none there is nothing to cycle through, so both arrows are
		// disabled. This check runs only in mission mode.
		if(characterSelectionList.Length <= 1) {
			leftCharacterButton.Enable(false);
			rightCharacterButton.Enable(false);
		}
			
		missionEnegronRequirement.text = missionDef.EnergonReq.ToString(); 

	}
	
		
	ThriftDataModel.DataModel datamodel = DataModelManager.Instance.DataModel;

	ThriftDataModel.CampaignGift fbConnectReward = datamodel.CampaignGifts["fbLogin"][0];

	string renderableAsset = null;
	int bundleId = 0;
	if(fbConnectReward.ProductType == ThriftProtocol.ItemType.Currency)
	{
		ThriftDataModel.Item itemDef = datamodel.Items[fbConnectReward.ProductId];
		renderableAsset = itemDef.AssetName;
		
		bundleId = DataModelManager.Instance.DataModel.GetItemBundleId(itemDef);		

		if(facebookRewardIcon.gameObject.activeInHierarchy && fbConnectReward.Quantity > 1)
		{
		}

	}
	
	// The stats always start from the profile's current character. The locked or unlocked controls
	// still follow the turntable's visible character through ToggleUIForLockedCharacter.
	UpdateUI(UserProfileManager.Instance.UserProfile.CurrentCharacter);		
	
}

	/// <summary>
	/// Looks up the character's equipped gear by instance id, resolves each piece for this
	/// definition, and derives max HP and damage from the character plus its gear. It then starts
	/// the three thumbnail loads and sizes the XP bar.
	/// </summary>
	private void UpdateUI(ThriftProtocol.Character currCharacter)
	{
		ThriftProtocol.UserProfile profile = UserProfileManager.Instance.UserProfile;
		
		ThriftProtocol.EquippedGear currentGear = profile.EquipmentByCharacterId[currCharacter.InstanceId];
		ThriftProtocol.RangedWeapon currentRangedWeapon = PlayerInventory.GetRangedWeaponForId(currentGear.EquippedRangedWeapon
				, currCharacter.DefinitionId);
		ThriftProtocol.MeleeWeapon currentMeleeWeapon = PlayerInventory.GetMeleeWeaponForId(currentGear.EquippedMeleeWeapon
				, currCharacter.DefinitionId);
		ThriftProtocol.Armor currentArmor = PlayerInventory.GetArmorForId(currentGear.EquippedArmor
				, currCharacter.DefinitionId);
		
		PlayerInventory.GearSet gearSet = new PlayerInventory.GearSet(currentMeleeWeapon, currentRangedWeapon, currentArmor);
		

		characterName.text = DataModelManager.Instance.DataModel.Characters[currCharacter.DefinitionId].CharacterName;
		
				
		characterLevel.text = currCharacter.Level.ToString();
		characterXp.text = 
			PlayerInventory.GetLevelXp(currCharacter, DataModelManager.Instance.DataModel) +
				"/" + 
				PlayerInventory.GetLevelXpRequired(currCharacter, DataModelManager.Instance.DataModel) +
				" xp";
		
		// "N0" formats with group separators and no decimals, rounding per the current culture;
		// for example, 12345.6 becomes "12,346" under en-US.
		hitPoints.text = PlayerInventory.GetMaxHP(currCharacter, gearSet).ToString("N0");
		ranged.text = PlayerInventory.GetRangedDamageAmount(currCharacter, currentRangedWeapon).ToString("N0");
		melee.text = PlayerInventory.GetMeleeDamageAmount(currCharacter, currentMeleeWeapon).ToString("N0");
		
		meleeLevelLabel.text = currentMeleeWeapon.Level.ToString();
		armorLevelLabel.text = currentArmor.Level.ToString();
		rangedLevelLabel.text = currentRangedWeapon.Level.ToString();
		level.text = I18N.text("LV. ") + currCharacter.Level.ToString();
		// EvoCount is shown one-based: an EvoCount of 0 displays "TIER 1".
		tier.text = I18N.text("TIER ") + (currCharacter.EvoCount + 1).ToString();
		
		ThriftDataModel.DataModel datamodel = DataModelManager.Instance.DataModel;
		
		ThriftDataModel.WeaponRanged rangedWeaponDefinition = datamodel.WeaponsRanged[currentRangedWeapon.DefinitionId];
		ThriftDataModel.WeaponMelee meleeWeaponDefinition = datamodel.WeaponsMelee[currentMeleeWeapon.DefinitionId];
		ThriftDataModel.Armor armorDefinition = datamodel.Armor[currentArmor.DefinitionId];
		
		armorFrame.SetRarity(armorDefinition.Rarity);
		rangedFrame.SetRarity(rangedWeaponDefinition.Rarity);
		meleeFrame.SetRarity(meleeWeaponDefinition.Rarity);
		
		// Shows the loading indicators and restarts their tweens before starting the three loads.
		// Each callback hides only its own indicator once its matching texture arrives.
		ResetLoadingGearIcons();
		StartCoroutine(ShowGearImage(armorDefinition.ThumbnailAsset, datamodel.GetArmorBundleId(armorDefinition), AfterArmorLoaded, 
				currentArmor.DefinitionId));
		
		StartCoroutine(ShowGearImage(rangedWeaponDefinition.ThumbnailAsset, datamodel.GetRangedWeaponBundleId(rangedWeaponDefinition),
				AfterRangedLoaded, currentRangedWeapon.DefinitionId));	
		StartCoroutine(ShowGearImage(meleeWeaponDefinition.ThumbnailAsset, datamodel.GetMeleeWeaponBundleId(meleeWeaponDefinition),
				AfterMeleeLoaded, currentMeleeWeapon.DefinitionId));	

		float currentPercent = PlayerInventory.GetNormalizedCurrentLevelXp(currCharacter, DataModelManager.Instance.DataModel); 
		// The fill width is the normalized XP times the full bar width, truncated to an int: 0.375
		// × 200 gives 75.
		currentXp.width = (int)(currentPercent * levelXp.width);
		
		characterDetailsButton.Enable(true);
			
		// Runs only once SessionReadyCallback has set the turntable controller.
		if(turntableController != null) {
			ToggleUIForLockedCharacter(turntableController.CurrentVisibleCharacter);
		}
	}
	
	/// <summary>
	/// Restarts all three loading tweens from their first frame and clears the thumbnails, so the
	/// previous gear's images do not stay on screen while the new ones load.
	/// </summary>
	private void ResetLoadingGearIcons() {
		armorLoading.gameObject.SetActive(true);
		meleeLoading.gameObject.SetActive(true);
		rangedLoading.gameObject.SetActive(true);
		armorLoading.ResetToBeginning();
		meleeLoading.ResetToBeginning();
		rangedLoading.ResetToBeginning();
		
		armorLoading.PlayForward();
		meleeLoading.PlayForward();
		rangedLoading.PlayForward();
		
		rangedThumbnail.mainTexture = armorThumbnail.mainTexture = meleeThumbnail.mainTexture = null;
	}
	
	/// <summary>
	/// This view is for a character known only by its definition. Level, XP and stats show dashes,
	/// the XP bar is emptied, and the details button is disabled because there is no instance to
	/// inspect.
	/// </summary>
	private void UpdateUI(ThriftDataModel.Character currCharacter)
	{
		characterName.text = currCharacter.CharacterName;
		
				
		characterLevel.text = "-";
		characterXp.text = "0/0 XP";
		
		currentXp.width = 0;
		
		hitPoints.text = "-";
		melee.text = "-";
		ranged.text = "-";
		level.text = I18N.text("LV. -");
		tier.text = I18N.text("TIER -");
		characterDetailsButton.Enable(false);
		
		if(turntableController != null) {
			ToggleUIForLockedCharacter(turntableController.CurrentVisibleCharacter);
		}
	}
	
	/// <summary>
	/// Called after the server confirms the unlock. Pressing CONTINUE on the popup runs
	/// CharacterUnlockComplete, which refreshes the turntable and the stats.
	/// </summary>
	private void CharacterUnlocked(int defId) {
		
		ThriftDataModel.Character characterDef = DataModelManager.Instance.DataModel.Characters[defId];
		
	 	StandardPopupDataModel popupModel = StandardPopupDataModel.One(I18N.text("UNLOCKED!"), characterDef.CharacterName, I18N.text("CONTINUE"),
				CharacterUnlockComplete, StandardPopupDataModel.StandarPopupType.Normal);
		
		PopupManager.Show(popupModel);
		
		audioController.PlayOneShot(audioController.GetClip("Unlock_Character"));
	}
	
	private void CharacterUnlockComplete() 
	{
		// Reloads the turntable from the profile's current character and rebuilds the UI from it.
		turntableController.LoadNextModel(UserProfileManager.Instance.UserProfile.CurrentCharacter.DefinitionId);
		
		UpdateUI(UserProfileManager.Instance.UserProfile.CurrentCharacter);
		
	}
	
	/// <summary>
	/// Hides the go button, swaps the two UI groups and disables the gear buttons' colliders, so
	/// the gear detail screens cannot open for a locked character. It then fills in the unlock
	/// cost.
	/// </summary>
	private void EnableLockedCharacterUI(ThriftDataModel.Character character)
	{		
		goButton.SetActive(false);
		
		foreach(GameObject uiObject in lockedCharacterUI) {
			uiObject.SetActive(true);
		}
		
		foreach(GameObject uiObject in unlockedCharacterUI) {
			uiObject.SetActive(false);
		}
		
		//turn off gear weapon dtail buttons
		foreach(Collider col in gearButtons) {
			col.enabled = false;
		}
		
		ValidateUnlocking(character);
			

	}
	
	/// <summary>
	/// Compares the player's count of the cost currency with the character's cost. Example: a cost
	/// of 50 with 20 owned shows "20/50" and disables the unlock button; with 80 owned it shows
	/// "50/50" and enables it.
	/// </summary>
	private void ValidateUnlocking(ThriftDataModel.Character character) {
		
		int itemId = character.CostItemId;
		int itemCost = character.CostCount;
		
		ThriftDataModel.DataModel datamodel = DataModelManager.Instance.DataModel;
		ThriftDataModel.Item item = datamodel.Items[itemId];		
		
		int itemCount = UserProfileManager.Instance.UserProfile.GetCurrencyCount(item.Name);
		
		Debug.LogWarning("item for unlock is " + item.DisplayName);
		
		unlockMaterialIcon.setIcon(item.AssetName, DataModelManager.Instance.DataModel.GetItemBundleId(item));
		
		if(itemCost > itemCount) {
				unlockMaterialCost.text = itemCount.ToString() + "/" + itemCost.ToString();
				unlockCharacterButton.Enable(false);
				
				ThriftDataModel.CampaignGift fbConnectReward = datamodel.CampaignGifts["fbLogin"][0];
				if(fbConnectReward.ProductType == ThriftProtocol.ItemType.Currency && itemId == fbConnectReward.ProductId &&
					UserProfileManager.Instance.UserProfile.UserStats.FacebookId == null) {
					facebookConnectButton.gameObject.SetActive(false);
				}
				else {
					facebookConnectButton.gameObject.SetActive(false);
				}
		}
		else {
			facebookConnectButton.gameObject.SetActive(false);
			unlockMaterialCost.text = itemCost.ToString() + "/" + itemCost.ToString();
			unlockCharacterButton.Enable(true);
		}
		
	}
	
	
	/// <summary>
	/// Undoes EnableLockedCharacterUI. The go button comes back only in mission mode, so in
	/// browsing mode it stays hidden.
	/// </summary>
	private void DisableLockedCharacterUI(ThriftDataModel.Character character)
	{
		if(model != null && model.missionId >= 0) {
			goButton.SetActive(true);
		}
		
		foreach(GameObject uiObject in lockedCharacterUI) {
			uiObject.SetActive(false);
		}
		
		foreach(GameObject uiObject in unlockedCharacterUI) {
			uiObject.SetActive(true);
		}
		
		foreach(Collider col in gearButtons) {
			col.enabled = true;
		}
	}
	
	/// <summary>
	/// The lock state decides which set of controls is shown; the character passed in only matters
	/// when it is locked.
	/// </summary>
	private void ToggleUIForLockedCharacter(ThriftDataModel.Character character)
	{
	
		if(PlayerInventory.IsCharacterLocked(character)) {
			EnableLockedCharacterUI(character);
		}
		else {
			DisableLockedCharacterUI(character);
		}
	}
	
	
	private void SetUnlockingIcon(ThriftDataModel.Character character) {
		
		
	}

	/// <summary>
	/// Each load gets its own clone of masterProxy, so the three concurrent loads do not share one
	/// proxy. The callback receives the clone and destroys it, whether the load succeeds or fails.
	/// </summary>
	private IEnumerator ShowGearImage(string asset, int bundleId, System.Action<int, PrefabProxy> cb, int defId)
	{	
		GameObject proxyObject = (GameObject)Instantiate(masterProxy.gameObject);
		PrefabProxy proxy = proxyObject.GetComponent<PrefabProxy>();
		
		yield return StartCoroutine(proxy.ChangeAssetCoroutine(asset, bundleId, null, false));
		if(cb != null)
		{
			cb(defId, proxy);
		}
	}

	private void AfterRangedLoaded(int loadedDefId, PrefabProxy proxy)
	{
		// On a failed load, the clone is destroyed and the loading indicator for this slot stays
		// visible.
		if(proxy.Prefab == null || proxy.Prefab.GetComponent<ThumbnailHolder>() == null || proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail == null)
		{
			Debug.LogError("PrefabProxy failed on gear ID: " + loadedDefId);
			Destroy(proxy.gameObject);
			return;
		}
		
		ThriftProtocol.EquippedGear currentGear = UserProfileManager.Instance.UserProfile.CurrentCharacterEquipment;
		ThriftProtocol.RangedWeapon currentRangedWeapon = PlayerInventory.GetRangedWeaponForId(currentGear.EquippedRangedWeapon,
				UserProfileManager.Instance.UserProfile.CurrentCharacter.DefinitionId);

		Texture tex = proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail;

		// The texture is applied only if the loaded id still matches the current character's
		// equipped ranged weapon. This discards results from an earlier UpdateUI whose gear has
		// since changed.
		if(loadedDefId == currentRangedWeapon.DefinitionId)
		{
			rangedLoading.gameObject.SetActive(false);
			rangedThumbnail.mainTexture = tex;
		}
		
		Destroy(proxy.gameObject);
	}
	
	private void AfterMeleeLoaded(int loadedDefId, PrefabProxy proxy)
	{
		if(proxy.Prefab == null || proxy.Prefab.GetComponent<ThumbnailHolder>() == null || proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail == null)
		{
			Debug.LogError("PrefabProxy failed on gear ID: " + loadedDefId);
			Destroy(proxy.gameObject);
			return;
		}
		
		ThriftProtocol.EquippedGear currentGear = UserProfileManager.Instance.UserProfile.CurrentCharacterEquipment;
		ThriftProtocol.MeleeWeapon currentMeleeWeapon = PlayerInventory.GetMeleeWeaponForId(currentGear.EquippedMeleeWeapon,
				UserProfileManager.Instance.UserProfile.CurrentCharacter.DefinitionId);

		Texture tex = proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail;
		// Same staleness check as the ranged slot, against the currently equipped melee weapon.
		if(loadedDefId == currentMeleeWeapon.DefinitionId)
		{
			meleeLoading.gameObject.SetActive(false);
			meleeThumbnail.mainTexture = tex;
		}
		Destroy(proxy.gameObject);
	}
	
	private void AfterArmorLoaded(int loadedDefId, PrefabProxy proxy)
	{
		if(proxy.Prefab == null || proxy.Prefab.GetComponent<ThumbnailHolder>() == null || proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail == null)
		{
			Debug.LogError("PrefabProxy failed on gear ID: " + loadedDefId);
			Destroy(proxy.gameObject);
			return;
		}
		
		ThriftProtocol.EquippedGear currentGear = UserProfileManager.Instance.UserProfile.CurrentCharacterEquipment;
		ThriftProtocol.Armor currentArmor = PlayerInventory.GetArmorForId(currentGear.EquippedArmor,
				UserProfileManager.Instance.UserProfile.CurrentCharacter.DefinitionId);

		Texture tex = proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail;
		
		// Same staleness check as the other slots, against the currently equipped armor.
		if(loadedDefId == currentArmor.DefinitionId)
		{
			armorLoading.gameObject.SetActive(false);
			armorThumbnail.mainTexture = tex;
		}

		Destroy(proxy.gameObject);
	}
	
	
	/// <summary>
	/// Opens the detail scene with a fresh, empty model; the same pattern is used for the gear and
	/// store buttons below.
	/// </summary>
	public void OnCharacterDetailButtonPressed() {
		CharacterDetailSceneModel sceneModel = new CharacterDetailSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.CharacterDetail, sceneModel, true);
	}
	
	public void OnTurntableLeft()
	{
		// Finds where the displayed id sits in the selection list.
		// CharacterTurntableController.NextCircularIndex then turns that position, a step of -1
		// and the list length into the index of the character to show.
		int currentSelectionIndex = Array.FindIndex(characterSelectionList, x => x == displayedDefId);
		
		int nextIndex = CharacterTurntableController.NextCircularIndex(currentSelectionIndex, -1, characterSelectionList.Length);
		
		displayedDefId = characterSelectionList[nextIndex];
				
		turntableController.LoadNextModel(displayedDefId);
		
			
		// The lock check reads CurrentVisibleCharacter right after LoadNextModel, so it relies on
		// that property already reflecting displayedDefId.
		if(PlayerInventory.IsCharacterLocked(turntableController.CurrentVisibleCharacter))
		{
			UpdateUI(turntableController.CurrentVisibleCharacter);
		}
		else
		{
			UpdateUI(UserProfileManager.Instance.UserProfile.CurrentCharacter);
		}
	}
	
	public void OnTurntableRight()
	{
		// Mirrors OnTurntableLeft with a step of +1.
		int currentSelectionIndex = Array.FindIndex(characterSelectionList, x => x == displayedDefId);
		int nextSelectionIndex = CharacterTurntableController.NextCircularIndex(currentSelectionIndex, 1, characterSelectionList.Length);

		displayedDefId = characterSelectionList[nextSelectionIndex];
		
		turntableController.LoadNextModel(displayedDefId);

			
		if(PlayerInventory.IsCharacterLocked(turntableController.CurrentVisibleCharacter))
		{
			UpdateUI(turntableController.CurrentVisibleCharacter);
		}
		else
		{
			UpdateUI(UserProfileManager.Instance.UserProfile.CurrentCharacter);
		}
			
	}

	public void OnArmorButtonPressed()
	{
		ArmorGearDetailSceneModel baseModel = new ArmorGearDetailSceneModel();

		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.GearDetail, baseModel, true);
	}
	
	public void OnMeleeButtonPressed()
	{
		MeleeGearDetailSceneModel baseModel = new MeleeGearDetailSceneModel();

		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.GearDetail, baseModel, true);

	}
	
	public void OnRangedButtonPressed()
	{
		RangedGearDetailSceneModel baseModel = new RangedGearDetailSceneModel();

		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.GearDetail, baseModel, true);

	}
	
	public void OnSpaceBridgeButtonPressed()
	{
		
		StoreGachaSceneModel sceneModel = new StoreGachaSceneModel ();		

		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.StoreGacha, sceneModel, true);
		
	}


	public void OnGoButtonPressed()
	{			
		
		// Each check below runs in order, and the first one that fails shows a popup and returns
		// before any loading begins: mission unlocked (mission id 1001 skips this check), the
		// objective's required character, the mission's character set, then energon.
		ThriftDataModel.Mission missionModel = DataModelManager.Instance.DataModel.Missions[model.missionId];
		
		if(model.missionId != 1001 && !UserProfileManager.Instance.UserProfile.MissionUnlocked(missionModel))
		{
			ShowErrorDialog("You need to unlock this mission!");
			return;
		}

		int currCharId = UserProfileManager.Instance.UserProfile.CurrentCharacter.DefinitionId;
		int currReqId = DataModelManager.Instance.DataModel.Characters[currCharId].CharacterReqId;

		// A result of -1 means the current objective places no constraint on the character.
		int currMissionRequiredCharacter = CharacterForCurrentObjective(missionModel);
		if(currMissionRequiredCharacter != -1 && currCharId != currMissionRequiredCharacter)
		{
			ShowErrorDialog("You do not have the required character to run this mission!");
			
			return;
		}
		
		int missionReqId = missionModel.CharacterReqId;
		if(missionReqId != ThriftProtocol.SharedConstants.NoCharacterSpecificRequirement && currReqId != missionReqId)
		{
			string name = DataModelManager.Instance.DataModel.CharacterSets[missionReqId].SetName;
			ShowErrorDialog("You need to use " + name + " on this mission!");
			
			return;
		}
		
		int missionEnergonReq = missionModel.EnergonReq;
		int currentEnergon = UserProfileManager.Instance.UserProfile.CurrentEnergon(null);
		// A requirement of 0 or less never blocks. Example: requiring 10 energon with 6 available
		// opens the recharge popup for 10.
		if(missionEnergonReq > 0 && currentEnergon < missionEnergonReq)
		{
			EnergonRechargePopupModel energonPopupModel = new EnergonRechargePopupModel(missionEnergonReq); 
			energonPopupModel.scene = SceneRegistry.Scene.EnergonRechargePopup;
		     PopupManager.Show(energonPopupModel);
			return;
		}
		
		
		PersistentSceneObjects persistence= GetComponent<PersistentSceneObjects> ();
	
		MinigameLoadingScreenController minigameLoadingScreen = persistence.GetPersistentObjectComponent<MinigameLoadingScreenController>();
		// The loading screen is shown before InitMission and the scene push.
		minigameLoadingScreen.ShowLoadingScreen();
		minigameLoadingScreen.DisplayRandomTipOnSessionReady();
		
		if(model != null)
		{
			MissionManager.Instance.InitMission(model.missionId);
		}
		
		MinigameSceneModel sceneModel = new MinigameSceneModel ();

		SceneTransitionManager.PushToScene(SceneRegistry.Scene.Minigame, sceneModel, true);
	}
	
	/// <summary>
	/// Returns -1 when the profile reports no current objective for the mission; otherwise returns
	/// that objective's UseCharacter value.
	/// </summary>
	private int CharacterForCurrentObjective(ThriftDataModel.Mission missionDef)
	{
		
		int nextObjectiveId = UserProfileManager.Instance.UserProfile.CurrentObjectiveForMission(missionDef);
		if(nextObjectiveId == -1)
		{
			return -1;
		}
		
		ThriftDataModel.Objective objDef = DataModelManager.Instance.DataModel.Objectives[nextObjectiveId];
		
		return objDef.UseCharacter;
	}
	
	private void ShowErrorDialog(string error)
	{

		StandardPopupDataModel popupModel = StandardPopupDataModel.One(I18N.text("Error"),
			error, I18N.text("OK"), Ok, StandardPopupDataModel.StandarPopupType.Normal);
	
		PopupManager.Show(popupModel);
	}
	
	/// <summary>
	/// Callback for the error popup's OK button; it only writes a debug log.
	/// </summary>
	public void Ok() {
		Log.Debug("PreMission error dialog dismissed");
	}

	
		
	public void OnUnlockCharacterPressed() {
		
		// The button is disabled while the confirmation popup is open to block repeated presses;
		// cancelling turns it back on.
		unlockCharacterButton.Enable(false);
		
		ThriftProtocol.Equipment.UnlockCharacterRequest unlockRequest = new ThriftProtocol.Equipment.UnlockCharacterRequest ();
		
		unlockRequest.CharacterId = turntableController.CurrentVisibleCharacter.CharacterId;
		Debug.Log("Trying to unlock character: " + turntableController.CurrentVisibleCharacter.ToString());

		StandardPopupDataModel popupModel = StandardPopupDataModel.Full(I18N.text("UNLOCK CHARACTER"),
				I18N.text("Do you want to unlock ") + turntableController.CurrentVisibleCharacter.CharacterName.ToUpper() + "?",
				I18N.text("CANCEL"),
				UnlockCharacterCanceled,
				I18N.text("UNLOCK"),
				RequestCharacterUnlock,
				StandardPopupDataModel.StandarPopupType.Normal);
		PopupManager.Show(popupModel);
		
	}
	
	public void UnlockCharacterCanceled()
	{
		unlockCharacterButton.Enable(true);
	}
	
	/// <summary>
	/// Builds the request from the turntable's visible character at the moment of confirmation.
	/// CharacterUnlocked runs only from the inventory callback.
	/// </summary>
	public void RequestCharacterUnlock() {
		
		ThriftProtocol.Equipment.UnlockCharacterRequest unlockRequest = new ThriftProtocol.Equipment.UnlockCharacterRequest ();
		
		unlockRequest.CharacterId = turntableController.CurrentVisibleCharacter.CharacterId;
		
		SessionManager.Inventory.UnlockCharacter(unlockRequest, () => {
			CharacterUnlocked(unlockRequest.CharacterId);
		});
	}
	
	
	public void OnFacebookConnect() {
		
		StartCoroutine(OnFacebookConnectInternal());
	}
	

	
	/// <summary>
	/// Waits for the Facebook upgrade coroutine to finish, then hides the connect button only if
	/// the player is now logged in.
	/// </summary>
	public IEnumerator OnFacebookConnectInternal() {
		
		
		yield return StartCoroutine(FacebookUpgradeHelper.AttemptFacebookUpgrade());
		
		
		if(FB.IsLoggedIn) {
			facebookConnectButton.gameObject.SetActive(false);
		}
		
	}
	

}
