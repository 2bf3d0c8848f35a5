/*
 * Drives the character detail screen. It fills the stat labels for the profile's current character
 * and equipped gear, passes swipe drags to a persistent turntable model, and switches the model's
 * car mode on and off. While the transform animation runs, UI input is blocked. The labels are
 * filled only after the startup manager's callback finds a user profile. On a successful evolve,
 * the old stats are parsed back out of the labels and the gains are stored on the scene model. A
 * stats popup then shows them, and its Continue button tweens the labels to the new values before
 * UpdateUI rebuilds them.
 */
using UnityEngine;
using System;
using System.Collections;
using DifferentMethods;

public class CharacterDetailSceneController : GameSceneController<CharacterDetailSceneModel> {

	public UILabel characterName;
	public UILabel characterLevel;
	public UILabel characterHp;
	public UILabel characterRanged;
	public UILabel characterMelee;
	public UILabel characterXp;

	public UILabel edgeDescription;
	public SwipeGestureController gestureController;
	public ButtonController changeFormButton;
	public UISprite maxExp;
	public UISprite currentExp;
	public ButtonController charEvolveButton;

	public UISceneAudioController audioController;

	private ThriftDataModel.CharacterLevelEvolution currCharacterEvolution;

	private CharacterTurntableController turntableController;
	/// <summary>
	/// True while the model is in car form. Start sets it to false and each transform press flips
	/// it.
	/// </summary>
	private bool carMode;

    public override void Awake()
    {
        base.Awake();

        //load level and data if not already loaded.
        Singleton<StartupManager>.Instance.Callback(() =>

        {
            SessionReadyCallback();
        });
    }

	private void Start () {
		// All Awake calls in a loaded scene run before any Start, so PersistentSceneObjects has
		// already reused or instantiated the turntable by this point.
		turntableController = GetComponent<PersistentSceneObjects>().GetPersistentObjectComponent<CharacterTurntableController>();

		gestureController.dragDelegate = DragInput;

		carMode = false;
		// Start playing back the fighting pose animation
		turntableController.PlayTurntableAnimation ("FightingPose", 1.0f);

		turntableController.audioController = audioController;

		// disable input for transform button
		StartCoroutine(TransformButtonEnablerControl());
	}

	private void DragInput(Vector2 input) {
		turntableController.InteractWithTurntableModel(input);
	}

	private void OnTransformButtonPressed() {
		// Flipped before the call so that TransformTransformer receives the form to change into.
		carMode = !carMode;
		turntableController.TransformTransformer(carMode);

		StartCoroutine(TransformButtonEnablerControl());
	}

	/// <summary>
	/// Disables the transform button and blocks all UI input, then polls once per frame until the
	/// turntable stops animating. If nothing is animating on the first check, the coroutine ends
	/// inside StartCoroutine without yielding.
	/// </summary>
	private IEnumerator TransformButtonEnablerControl() {
		changeFormButton.Enable(false);

		// disable input for transform button
		UICamera.StartBlockingInput();

		while(turntableController.IsTransformerAnimating()) {
			yield return null;
		}

		// enable input for transform button
		changeFormButton.Enable(true);
		UICamera.StopBlockingInput();
	}

	/// <summary>
	/// The turntable survives scene loads, so its rotation is reset here and the drag handler is
	/// cleared. Swipes made during the transition then no longer reach it.
	/// </summary>
	private void OnBeginTransitionOut () {
        base.OnBeginTransitionOut();
		if(turntableController != null)
			turntableController.ResetAllModelRotations();

		gestureController.dragDelegate = null;
	}

	public override void OnEndTransitionIn () {
		base.OnEndTransitionIn();
		GetComponent<SceneTurntableController>().Refresh();
    }

	/// <summary>
	/// With no profile, only a retry popup is shown and the labels stay unfilled.
	/// </summary>
	protected void SessionReadyCallback() {
        //if no profile try to login
        if (Singleton<UserProfileManager>.Instance.UserProfile == null)
        {
            var data = StandardPopupDataModel.Ok(
                                    I18N.text("Character load timeout"),
                                    I18N.text("Please retry"),
                                    StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(data);
        }
        else {
            // otherwise, start the load sequence
            UpdateUI();
        }

    }

	public void UpdateUI() {

		//get Profile information
		ThriftProtocol.UserProfile profile = Singleton<UserProfileManager>.Instance.UserProfile;
		ThriftProtocol.Character currentCharacter = profile.CurrentCharacter;
		ThriftProtocol.EquippedGear equip = profile.EquipmentByCharacterId[currentCharacter.InstanceId];

		var ranged = PlayerInventory.GetRangedWeaponForId(equip.EquippedRangedWeapon, currentCharacter.DefinitionId);
		var melee = PlayerInventory.GetMeleeWeaponForId(equip.EquippedMeleeWeapon, currentCharacter.DefinitionId);
		var armor = PlayerInventory.GetArmorForId(equip.EquippedArmor, currentCharacter.DefinitionId);

		var currentGearSet = new PlayerInventory.GearSet(melee, ranged, armor);

		//populate text fields.
		characterName.text = Singleton<DataModelManager>.Instance.DataModel.Characters[currentCharacter.DefinitionId].CharacterName;
		// Shows the level over the level cap. For example, level 5 with max 10 gives "5/10".
		characterLevel.text = currentCharacter.Level.ToString() + "/" + currentCharacter.MaxLevel.ToString();
		// Sizes the bar as a fraction of the full bar's width. A normalized XP of 0.25 with maxExp
		// 200 wide gives 50, and the int cast truncates any remainder.
		currentExp.width = (int)(PlayerInventory.GetNormalizedCurrentLevelXp(currentCharacter, Singleton<DataModelManager>.Instance.DataModel) * maxExp.width);
		// With the gear, as CharacterPrep shows them: CharacterEvolutionSuccess reads these back as the stats before evolving.
		characterHp.text = PlayerInventory.GetMaxHP(currentCharacter, currentGearSet).ToString("N0");
		characterRanged.text = PlayerInventory.GetRangedDamageAmount(currentCharacter, ranged).ToString("N0");
		characterMelee.text = PlayerInventory.GetMeleeDamageAmount(currentCharacter, melee).ToString("N0");
		characterXp.text = PlayerInventory.GetLevelXp(currentCharacter, Singleton<DataModelManager>.Instance.DataModel) + "/" +
			PlayerInventory.GetLevelXpRequired(currentCharacter, Singleton<DataModelManager>.Instance.DataModel) + " xp";
		edgeDescription.text = Singleton<DataModelManager>.Instance.DataModel.Characters[currentCharacter.DefinitionId].EdgeDescription;

	
		//get evolution
		ThriftDataModel.CharacterLevelEvolution evolution = PlayerInventory.GetNextCharacterEvolution(currentCharacter);

		// The evolve button is enabled only when a next evolution exists for the character.
		if(evolution != null) {
			//enable button
			charEvolveButton.Enable (true);
		} else {
			charEvolveButton.Enable(false);

		}
	}

	/// <summary>
	/// The popup calls back into CharacterEvolutionSuccess or CharacterEvolutionFailed.
	/// </summary>
	public void OnUpgradeButtonPressed() {
			PopupManager.Show(new CharacterUpgradePopupSceneModel() {
				scene = SceneRegistry.Scene.CharacterUpgradePopup,
			    callbackCharacterEvolutionSuccess = CharacterEvolutionSuccess, 
                callbackCharacterEvolutionFailure = CharacterEvolutionFailed
            });
    }

	/// <summary>
	/// Runs when the profile already holds the evolved character but the labels still show the
	/// numbers from before evolving.
	/// </summary>
	public void CharacterEvolutionSuccess() {

		audioController.PlayOneShot(audioController.GetClip ("Upgrade_Character"));
		


		//get profile information
		ThriftProtocol.UserProfile profile = Singleton<UserProfileManager>.Instance.UserProfile;
		ThriftProtocol.Character evolvedCharacter = profile.CurrentCharacter;
	
		//equipped items
		ThriftProtocol.EquippedGear equip = profile.EquipmentByCharacterId[evolvedCharacter.InstanceId];
		var armor = PlayerInventory.GetArmorForId(equip.EquippedArmor, evolvedCharacter.DefinitionId);
		var ranged = PlayerInventory.GetRangedWeaponForId(equip.EquippedRangedWeapon, evolvedCharacter.DefinitionId);
		var melee = PlayerInventory.GetMeleeWeaponForId(equip.EquippedMeleeWeapon, evolvedCharacter.DefinitionId);

		var currentGearSet = new PlayerInventory.GearSet(melee, ranged, armor);
    
		model.characterName = characterName.text;

		//old values
		model.hp = Convert.ToInt32(characterHp.text.Replace(",", string.Empty));
		model.hpInc = Convert.ToInt32(PlayerInventory.GetMaxHP(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter, currentGearSet)) - model.hp;

		model.rangedDmg = Convert.ToInt32(characterRanged.text.Replace(",", string.Empty));
		model.rangedDmgInc = Convert.ToInt32(PlayerInventory.GetRangedDamageAmount(evolvedCharacter, ranged)) - model.rangedDmg;

		model.meleeDmg = Convert.ToInt32(characterMelee.text.Replace(",", string.Empty));
		model.meleeDmgInc = Convert.ToInt32(PlayerInventory.GetMeleeDamageAmount(evolvedCharacter, melee)) - model.meleeDmg;

		// Stores the current level and its distance to the cap. Level 5 with max 10 gives 5 and 5.
		model.maxLevel = evolvedCharacter.Level;
		model.maxLevelInc = evolvedCharacter.MaxLevel - evolvedCharacter.Level;

		CharacterUpgradeStatsModel statsModel = new CharacterUpgradeStatsModel();
		statsModel.scene = SceneRegistry.Scene.CharacterUpgradeStats;
		statsModel.charDetailSceneModel = model;
		statsModel.title = I18N.text("EVOLVED!");
		statsModel.message = "";
		statsModel.rightLabel = I18N.text ("CONTINUE");
		// Continue starts the label tweens in StartTweenText.
		statsModel.rightAction = StartTweenText;
		statsModel.leftLabel = "";
		statsModel.leftAction = null;

		PopupManager.Show(statsModel);
	}

	/// <summary>
	/// On failure the labels are simply refreshed from the profile.
	/// </summary>
	public void CharacterEvolutionFailed() {
		UpdateUI ();
	}

	/*
	 * Populate the labels with animated text info
	 */
	public void StartTweenText() {
		// Each tween runs from the old value to the old value plus the gain. Only the HP tween's
		// finish calls UpdateUI, which rewrites every label from the profile in N0 form.
		charEvolveButton.Enable (false);

		// create tween for hp and start it
		TweenStat hpText = SetupTween (characterHp, model.hp, model.hp + model.hpInc);
		TweenStat rangedDmgText = SetupTween (characterRanged, model.rangedDmg, model.rangedDmg + model.rangedDmgInc);
		TweenStat meleeDmgText = SetupTween (characterMelee, model.meleeDmg, model.meleeDmg + model.meleeDmgInc);

		EventDelegate.Add (hpText.onFinished, UpdateUI);

		meleeDmgText.PlayForward();
		rangedDmgText.PlayForward();
		hpText.PlayForward ();

	}

	/// <summary>
	/// Reuses the TweenStat already on the label's object and returns null when there is none. It
	/// rewinds the tween and sets its range, and the caller starts playback.
	/// </summary>
	private TweenStat SetupTween(UILabel label, int startVal, int endVal){
		TweenStat tweener = label.gameObject.GetComponent<TweenStat>();
		if(tweener == null)
			return tweener;
		
		tweener.eventReceiver = label.gameObject;
		tweener.ResetToBeginning();
		tweener.startVal = startVal;
		tweener.endVal = endVal;
	
		return tweener;
	}

}
