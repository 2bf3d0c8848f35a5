// The scenes of the game, without scene files: for each scene name, the scripts its root object holds (its
// controller first after any manager it needs awake before it, then what the controller's own code fetches with
// GetComponent on itself, or scripts that others on the root point at). A built root is named after its scene, and
// its serialized fields are filled as Unity's deserializer leaves them (blank child objects for component fields),
// except where the table says what a field points at or holds (a list row's prefab, a child's further scripts, a
// toggle's or slider's wiring, another script of the root, a number) or names children the code finds by name or
// through their parent (with a button's wiring), and an object's layer. Art and prefabs are not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class SceneTable
{
	public const string FirstScene = "OpeningSplash";

	public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
	{
		{ "StoreGacha", new[] { "StoreGachaSceneController", "PersistentSceneObjects" } },
		{ "StoreGachaOffer", new[] { "StoreGachaOfferSceneController", "PersistentSceneObjects", "UISceneAudioController" } },
		{ "GachaReveal", new[] { "GachaRevealSceneController", "InitiatePhase", "PlayPhase", "RevealPhase", "ReviewPhase",
			"GachaRevealAudioController", "RarityColorHolder" } },
		{ "GachaBonusPopup", new[] { "GachaBonusPopupController" } },
		{ "EnergonRechargePopup", new[] { "EnergonRechargePopupController" } },
		{ "OpeningSplash", new[] { "InitializationManager", "OpeningSplashSceneController" } },
		{ "OpeningPreLoad", new[] { "OpeningPreLoadSceneController" } },
		{ "OpeningCinematic", new[] { "OpeningCinematicSceneController" } },
		{ "Login", new[] { "LoginSceneController" } },
		{ "MainMenu", new[] { "MainMenuSceneController", "PersistentSceneObjects", "SceneTurntableController" } },
		{ "News", new[] { "NewsSceneController" } },
		{ "LoadingPopupScene", new[] { "LoadingPopupController" } },
		{ "StandardPopupScene", new[] { "StandardPopupController" } },
		{ "TexturedPopupScene", new[] { "TexturedPopupSceneController" } },
		{ "LowCreditScene", new[] { "StandardPopupController" } },
		{ "ConfirmationPopupScene", new[] { "ConfirmationPopupSceneController" } },
		{ "Minigame", new[] { "MinigameSceneController", "CollectibleGenerator", "InputController", "EnemySpawnPoint", "AudioSource" } },
		{ "ReviveAfterDyingPopup", new[] { "ContinueAfterDyingPopupController" } },
		{ "MissionResults", new[] { "MissionCompleteSceneController", "UISceneAudioController" } },
		{ "MissionSelect", new[] { "PersistentSceneObjects", "MissionSelectSceneController" } },
		{ "CharacterLevelupStats", new[] { "CharacterLevelupStatsController" } },
		{ "CharacterPrep", new[] { "CharacterPrepSceneController", "PersistentSceneObjects", "SceneTurntableController" } },
		{ "CharacterDetail", new[] { "CharacterDetailSceneController", "PersistentSceneObjects", "SceneTurntableController" } },
		{ "CharacterUpgradePopup", new[] { "CharacterUpgradePopupController" } },
		{ "CharacterUpgradeStats", new[] { "CharacterUpgradeStatsController" } },
		{ "Inbox", new[] { "InboxSceneController", "PersistentSceneObjects" } },
		{ "FriendInvite", new[] { "FriendInviteSceneController", "PersistentSceneObjects", "FacebookInviteButtonController" } },
		{ "Settings", new[] { "SettingsSceneController", "PersistentSceneObjects" } },
		{ "DebugPanel", new[] { "DebugPanelSceneController" } },
		{ "WebViewPopupScene", new[] { "WebviewPopupSceneController" } },
		{ "Inventory", new[] { "InventorySceneController", "PersistentSceneObjects" } },
		{ "GearDetail", new[] { "GearDetailSceneController", "PersistentSceneObjects", "SceneTurntableController" } },
	};

	/// <summary>
	/// Scripts of a scene's root that the scene file keeps switched off until the code turns them on, by scene.
	/// </summary>
	public static readonly Dictionary<string, string[]> DisabledScripts = new Dictionary<string, string[]>
	{
		{ "GachaReveal", new[] { "InitiatePhase", "PlayPhase", "RevealPhase", "ReviewPhase" } },
	};

	/// <summary>
	/// Fields of a root's script that point at another script of the root, or where a field of that script points, by
	/// "Owner.Script.field": "Script" or "Script.field" (for an array field, several, comma separated).
	/// </summary>
	public static readonly Dictionary<string, string> ScriptLinks = new Dictionary<string, string>
	{
		{ "GachaReveal.GachaRevealSceneController.startPhase", "InitiatePhase" },
		{ "GachaReveal.InitiatePhase.nextPhase", "PlayPhase" },
		{ "GachaReveal.PlayPhase.nextPhase", "RevealPhase" },
		{ "GachaReveal.RevealPhase.nextPhase", "ReviewPhase" },
		{ "GachaReveal.PlayPhase.swipe", "InitiatePhase.swipeDetect" },
		{ "GachaReveal.PlayPhase.gearModels", "GachaRevealSceneController.gearModels" },
		{ "GachaReveal.RevealPhase.gearModels", "GachaRevealSceneController.gearModels" },
		{ "GachaReveal.ReviewPhase.gearModels", "GachaRevealSceneController.gearModels" },
		{ "GachaReveal.RevealPhase.pedestalSpinner", "PlayPhase.pedestalSpinner" },
		{ "GachaReveal.ReviewPhase.pedestalSpinner", "PlayPhase.pedestalSpinner" },
		{ "GachaReveal.PlayPhase.rarityColor", "RarityColorHolder" },
		{ "GachaReveal.RevealPhase.rarityColor", "RarityColorHolder" },
		{ "GachaReveal.ReviewPhase.rarityColor", "RarityColorHolder" },
		{ "GachaReveal.PlayPhase.audioController", "GachaRevealAudioController" },
		{ "GachaReveal.RevealPhase.audioController", "GachaRevealAudioController" },
		{ "CharacterPrep.CharacterPrepSceneController.lockedCharacterUI", "CharacterPrepSceneController.unlockMaterialIcon,"
			+ "CharacterPrepSceneController.unlockMaterialCost,CharacterPrepSceneController.unlockCharacterButton" },
		{ "CharacterPrep.CharacterPrepSceneController.unlockedCharacterUI", "CharacterPrepSceneController.armorThumbnail,"
			+ "CharacterPrepSceneController.meleeThumbnail,CharacterPrepSceneController.rangedThumbnail,"
			+ "CharacterPrepSceneController.armorLevelLabel,CharacterPrepSceneController.meleeLevelLabel,CharacterPrepSceneController.rangedLevelLabel" },
		{ "MissionPathSegment.AnimateInPath.segment", "MissionPathSegment" },
	};

	/// <summary>
	/// Values that the scene file sets, by "Owner.field": numbers, switches, colours (by name), names of enum values,
	/// prefabs, vectors and serializable classes (their fields space separated), and arrays and lists of them (comma
	/// separated).
	/// </summary>
	public static readonly Dictionary<string, string> FieldValues = new Dictionary<string, string>
	{
		{ "GachaReveal.maxDrag", "10" },
		{ "GachaReveal.timeToNextPhase", "3" },
		{ "GachaReveal.displayWaitTime", "1" },
		{ "GachaReveal.gearTranslateTime", "0.5" },
		{ "GachaReveal.rarityValues", "1,2,3,4,5" },
		{ "GachaReveal.rarityColors", "white,green,blue,red,yellow" },
		{ "GachaReveal.revealEffect.rarityValues", "1,2,3,4,5" },
		{ "GearDetail.sortPanel.sortRarity.group", "1" },
		{ "GearDetail.sortPanel.sortPower.group", "1" },
		{ "GearDetail.sortPanel.orderAscending.group", "2" },
		{ "GearDetail.sortPanel.orderDescending.group", "2" },
		{ "Settings.HelpButton.linkKey", "Default" },
		{ "MissionSelect.transitionSpeed", "1200" },
		{ "MissionPathSegment.dashLength", "8" },
		{ "MissionPathSegment.stepDelay", "0.05" },
		{ "Minigame.offset", "0 0 60" },
		{ "Minigame.playerController.acquisitionRange", "80" },
		{ "Minigame.playerController.sphereCastRadius", "4" },
		{ "Minigame.playerController.jumpSpeed", "25" },
		{ "Minigame.playerController.dashSpeed", "50" },
		{ "Minigame.playerController.returnSpeed", "-40" },
		{ "Minigame.playerController.jumpUpVelocity", "20" },
		{ "Minigame.playerController.jumpDownVelocity", "-20" },
		{ "Minigame.playerController.jumpMaxHeight", "4" },
		{ "Minigame.enemySpawner.killLaggards", "true" },
		{ "Minigame.enemySpawner.killDistance", "20" },
		{ "Minigame.enemySpawner.weaponPrefabs", "Plasma EnemyPlasmaGun,Beam EnemyBeamGun" },
		{ "Minion_01_Fodder_Car.healthLevels", "0.5 red 0.25" },
		{ "Minion_01_Fodder_Car.Alt.form", "Alt" },
		{ "Minion_07_Shooter_Helicopter.healthLevels", "0.5 red 0.25" },
		{ "Minion_07_Shooter_Helicopter.Alt.form", "Alt" },
		{ "Boss.healthLevels", "0.5 red 0.25" },
		{ "PlayerProjectile.instantHitChance", "1" },
		{ "PlayerProjectile.lifespan", "1" },
		{ "EnemyPlasmaBolt.speedRelativeToShooter", "false" },
		{ "EnemyPlasmaBolt.damage", "20" },
		{ "EnemyPlasmaBolt.lifespan", "1" },
		{ "EnemyBeam.lifespan", "5" },
		{ "GreenSpark.type", "SparkGreen" },
		{ "RedSpark.type", "SparkRed" },
		{ "Character.ForwardProbe.isTrigger", "true" },
		{ "Character.ForwardProbe.size", "4 4 6" },
		{ "Character.RamProbe.isTrigger", "true" },
		{ "Character.RamProbe.size", "4 4 6" },
		{ "Character.carCollectorCollider.isTrigger", "true" },
		{ "Character.robotCollectorCollider.isTrigger", "true" },
	};

	/// <summary>
	/// The prefabs that a scene's PersistentSceneObjects lists, by scene (or other owner).
	/// </summary>
	public static readonly Dictionary<string, string[]> PersistentPrefabs = new Dictionary<string, string[]>
	{
		{ "StoreGacha", new[] { "TopHUD" } },
		{ "StoreGachaOffer", new[] { "TopHUD" } },
		{ "MainMenu", new[] { "TopHUD", "CharacterTurntable", "MinigameLoadingScreen" } },
		{ "CharacterPrep", new[] { "TopHUD", "CharacterTurntable", "MinigameLoadingScreen" } },
		{ "CharacterDetail", new[] { "CharacterTurntable" } },
		{ "Inbox", new[] { "TopHUD" } },
		{ "FriendInvite", new[] { "TopHUD" } },
		{ "Settings", new[] { "TopHUD" } },
		{ "Inventory", new[] { "TopHUD" } },
		{ "GearDetail", new[] { "TopHUD", "CharacterTurntable" } },
		{ "MissionSelect", new[] { "TopHUD" } },
		{ "Minigame.hudController", new[] { "MinigameLoadingScreen" } },
	};

	/// <summary>
	/// For each prefab, the scripts its root object holds.
	/// </summary>
	public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
	{
		{ "GachaViewport", new[] { "ScrollerViewport" } },
		{ "GachaTypePanel", new[] { "UIWidget", "GachaTypeButtonController", "UIDragCamera" } },
		{ "GachaDetail", new[] { "GachaDetailButtonController" } },
		{ "GachaDetailWebView", new[] { "GachaDetailWebViewController" } },
		{ "GachaOffer", new[] { "UIWidget", "GachaOfferBuyController" } },
		{ "GachaGearModels", new[] { "GearModelsHolder" } },
		{ "GachaRevealGear", new[] { "GachaRevealObject" } },
		{ "GachaBonusItem", new[] { "UITexture", "ItemIcon" } },
		{ "TopHUD", new[] { "TopHUDController" } },
		{ "CharacterTurntable", new[] { "CharacterTurntableController", "Camera", "CharacterWeaponPlacementManager" } },
		{ "HolographicModel", new[] { "HolographicPrefabProxy" } },
		{ "MinigameLoadingScreen", new[] { "MinigameLoadingScreenController" } },
		{ "InboxItem", new[] { "UIWidget", "InboxItemController" } },
		{ "RewardItem", new[] { "UIWidget", "RewardItemController" } },
		{ "InventoryHeading", new[] { "UIWidget", "InventoryCategory", "BoxCollider" } },
		{ "InventoryRow", new[] { "UIWidget", "InventoryRow", "BoxCollider" } },
		{ "InventoryItem", new[] { "InventoryItem" } },
		{ "GearScrollButton", new[] { "UIWidget", "GearScrollButtonController", "UIDragCamera", "HolographicPrefabProxy" } },
		{ "MissionHotSpot", new[] { "MissionHotSpot", "UIAnchor" } },
		{ "MissionButton", new[] { "MissionButton", "UISprite", "AnimateInFade" } },
		{ "MissionPathSegment", new[] { "MissionPathSegment", "AnimateInPath" } },
		{ "MissionDetailPanel", new[] { "UIPanel", "MissionDetailPanel" } },
		{ "ObjectiveUI", new[] { "ObjectiveUI" } },
		{ "MapRewardPopup", new[] { "StarCountViewController" } },
		{ "ScorePanel", new[] { "ScorePanel" } },
		{ "ExperiencePanel", new[] { "ExperiencePanel" } },
		{ "RewardsPanel", new[] { "RewardsPanel" } },
		{ "MissionCompletionPanel", new[] { "MissionCompletionPanel" } },
		{ "SparksPanel", new[] { "SparksPanel" } },
		{ "ResultReward", new[] { "UILabel", "ItemDescriptionButtonController", "ItemIcon" } },
		{ "Minion_01_Fodder_Car", new[] { "Enemy", "BoxCollider", "HealthFlasher" } },
		{ "Minion_07_Shooter_Helicopter", new[] { "Enemy", "BoxCollider", "HealthFlasher" } },
		{ "Boss", new[] { "Enemy", "BoxCollider", "HealthFlasher" } },
		{ "EnemyPlasmaGun", new[] { "EnemyWeaponInstant" } },
		{ "EnemyPlasmaBolt", new[] { "Projectile", "Rigidbody" } },
		{ "EnemyBeamGun", new[] { "EnemyWeaponContinuous" } },
		{ "EnemyBeam", new[] { "BeamWeapon", "Rigidbody" } },
		{ "PlayerProjectile", new[] { "Projectile", "Rigidbody" } },
		{ "BlueSpark", new[] { "Collectible", "SphereCollider" } },
		{ "GreenSpark", new[] { "Collectible", "SphereCollider" } },
		{ "RedSpark", new[] { "Collectible", "SphereCollider" } },
		{ "MoveEvents", new string[0] },
		{ "PopupAudio", new[] { "UISceneAudioController" } },
	};

	/// <summary>
	/// Fields that hold a prefab, by "Owner.field" (owner: a scene or a prefab of the table) or "Script.field" (the
	/// script that declares the field): the prefab they point at in place of a blank child.
	/// </summary>
	public static readonly Dictionary<string, string> FieldPrefabs = new Dictionary<string, string>
	{
		{ "StoreGacha.viewPort", "GachaViewport" },
		{ "StoreGacha.gachaTypePanelPrefab", "GachaTypePanel" },
		{ "StoreGachaOffer.gachaDetailPrefab", "GachaDetail" },
		{ "GachaDetail.webViewPrefab", "GachaDetailWebView" },
		{ "StoreGachaOffer.gachaOfferPrefab", "GachaOffer" },
		{ "GachaReveal.gearModels", "GachaGearModels" },
		{ "GachaGearModels.masterWeapon", "GachaRevealGear" },
		{ "GachaGearModels.masterArmor", "GachaRevealGear" },
		{ "GachaBonusPopup.itemPrefab", "GachaBonusItem" },
		{ "Inbox.StandardGiftPrefab", "InboxItem" },
		{ "FriendInvite.ItemPrefab", "RewardItem" },
		{ "CharacterTurntable.transformerShadow", "HolographicModel" },
		{ "CharacterTurntable.meleeWeaponShadow", "HolographicModel" },
		{ "CharacterTurntable.rangedWeaponShadow", "HolographicModel" },
		{ "CharacterTurntable.armorShadow", "HolographicModel" },
		{ "Inventory.CategoryHeadingPrefab", "InventoryHeading" },
		{ "Inventory.RowPrefab", "InventoryRow" },
		{ "InventoryRow.rowItems", "InventoryItem" },
		{ "GearDetail.itemButtonPrefab", "GearScrollButton" },
		{ "MissionSelect.missionButtonCreatorPrefab", "MissionHotSpot" },
		{ "MissionSelect.missionDetailPanel", "MissionDetailPanel" },
		{ "MissionHotSpot.missionButtonPrefab", "MissionButton" },
		{ "MissionHotSpot.lineSegmentPrefab", "MissionPathSegment" },
		{ "MissionDetailPanel.objectiveObjects", "ObjectiveUI" },
		{ "MissionCompletionPanel.mapRewardPopup", "MapRewardPopup" },
		{ "Minigame.enemySpawner.moveEventsPrefab", "MoveEvents" },
		{ "Minigame.blueSparkPrefab", "BlueSpark" },
		{ "Minigame.greenSparkPrefab", "GreenSpark" },
		{ "Minigame.redSparkPrefab", "RedSpark" },
		{ "Ranged.projectilePrefab", "PlayerProjectile" },
		{ "EnemyPlasmaGun.projectilePrefab", "EnemyPlasmaBolt" },
		{ "EnemyBeamGun.projectilePrefab", "EnemyBeam" },
		{ "StandardPopupController.audioController", "PopupAudio" },
	};

	/// <summary>
	/// Fields that point at prefabs themselves (not at copies in the scene), by "Owner.field": the prefab, or for an
	/// array the prefabs of its elements in order.
	/// </summary>
	public static readonly Dictionary<string, string> FieldAssets = new Dictionary<string, string>
	{
		{ "MissionResults.panels", "ScorePanel,ExperiencePanel,RewardsPanel,MissionCompletionPanel,SparksPanel" },
		{ "RewardsPanel.RewardPrefab", "ResultReward" },
		{ "SparksPanel.SparkPrefab", "ResultReward" },
		{ "Minigame.enemySpawner.enemyPrefabs", "Minion_01_Fodder_Car,Minion_07_Shooter_Helicopter,Boss" },
	};

	/// <summary>
	/// The scripts that the blank child of a field holds beside the field's own type, by "Owner.field". Tweens among
	/// them start switched off, as scene files hold the tweens that code plays.
	/// </summary>
	public static readonly Dictionary<string, string[]> FieldScripts = new Dictionary<string, string[]>
	{
		{ "ConfirmationPopupScene.RightButton", new[] { "UILabel" } },
		{ "ConfirmationPopupScene.Icon", new[] { "ItemIcon" } },
		{ "EnergonRechargePopup.UseButton", new[] { "ButtonController" } },
		{ "ReviveAfterDyingPopup.leftButton", new[] { "ButtonController" } },
		{ "ReviveAfterDyingPopup.rightButton", new[] { "ButtonController" } },
		{ "ReviveAfterDyingPopup.cancelButton", new[] { "ButtonController" } },
		{ "EnergonRechargePopup.AddButton", new[] { "UILabel" } },
		{ "Inbox.Table", new[] { "UITable" } },
		{ "InboxItem.ItemIconWidget", new[] { "ItemIcon" } },
		{ "CharacterDetail.characterHp", new[] { "TweenStat" } },
		{ "CharacterDetail.characterRanged", new[] { "TweenStat" } },
		{ "CharacterDetail.characterMelee", new[] { "TweenStat" } },
		{ "CharacterUpgradePopup.iconMaterials", new[] { "ItemDescriptionButtonController" } },
		{ "CharacterUpgradePopup.borderMaterials", new[] { "UISprite" } },
		{ "Turntable.parentModels", new[] { "Rigidbody" } },
		{ "Turntable.robotModel", new[] { "Animator" } },
		{ "Turntable.carModel", new[] { "Animator" } },
		{ "TopHUD.overlayMenu", new[] { "UIPanel" } },
		{ "InventoryItem.ItemIcon", new[] { "ItemIcon" } },
		{ "GearDetail.upgradeButton", new[] { "UILabel" } },
		{ "GearDetail.equipButton", new[] { "UILabel" } },
		{ "GearDetail.upgradeTween", new[] { "UIWidget" } },
		{ "GearDetail.tweenLevel", new[] { "UILabel" } },
		{ "GearDetail.scrollCamera", new[] { "Camera" } },
		{ "HolographicModel.displayedModel", new[] { "MeshFilter" } },
		{ "MissionSelect.missionLocationSelector", new[] { "UIPanel" } },
		{ "Map.background", new[] { "UIWidget" } },
		{ "MissionButton.allCharactersFrame", new[] { "UISprite" } },
		{ "MissionButton.characterSpecificFrame", new[] { "UISprite" } },
		{ "ScorePanel.creditsIconController", new[] { "ItemIcon" } },
		{ "MissionCompletionPanel.starIconController", new[] { "ItemIcon" } },
		{ "CharacterLevelupStats.labelHPInc", new[] { "TweenStat" } },
		{ "CharacterLevelupStats.labelMeleeDmgInc", new[] { "TweenStat" } },
		{ "CharacterLevelupStats.labelRangedDmgInc", new[] { "TweenStat" } },
		{ "CharacterLevelupStats.labelLevelInc", new[] { "TweenStat" } },
		{ "Minigame.playerController", new[] { "PlayerMotor", "PlayerShootBehavior", "ComboController", "PlayerCollectiblesHandler",
			"Rigidbody", "BoxCollider" } },
		{ "Minigame.hudController", new[] { "PersistentSceneObjects", "Camera" } },
		{ "Minigame.hudController.comboLabel", new[] { "TweenScale" } },
		{ "Minigame.hudController.objectiveManager.objectiveIntroText", new[] { "TweenScale", "TweenAlpha" } },
		{ "Minigame.hudController.objectiveManager.objectiveProgress", new[] { "TweenScale" } },
		{ "Minigame.hudController.objectiveManager.star", new[] { "TweenScale" } },
		{ "Character.ForwardProbe", new[] { "BoxCollider" } },
		{ "Character.RamProbe", new[] { "BoxCollider" } },
		{ "Character.CarNode", new[] { "PlayerAnimEvents" } },
		{ "Character.RobotNode", new[] { "PlayerAnimEvents", "CharacterWeaponPlacementManager" } },
		{ "GachaReveal.currentParticleSystem", new[] { "ParticleSystem" } },
		{ "GachaReveal.sparkCubeParent", new[] { "Animation" } },
		{ "GachaReveal.pedestalSpinner", new[] { "Animation", "MeshRenderer" } },
		{ "GachaReveal.revealEffect.rarityFrames", new[] { "ParticleSystem" } },
	};

	/// <summary>
	/// Fields whose blank child's scripts are filled in turn (their own component fields pointing at blank children of
	/// that child), by "Owner.field", as the scene file sets up the parts of a nested control; the child is then the
	/// owner "Owner.field" of the other tables.
	/// </summary>
	public static readonly HashSet<string> FilledFields = new HashSet<string>
	{
		"DebugPanel.addCurrencyButton", "DebugPanel.levelCharacerButton", "DebugPanel.qualitySettingButton",
		"TopHUD.overlayMenu",
		"MissionSelect.missionLocationSelector", "MissionSelect.starCountViewController",
		"GearDetail.sortPanel", "GearDetail.scrollCamera", "GearDetail.sortPanel.sortRarity", "GearDetail.sortPanel.sortPower",
		"GearDetail.sortPanel.orderAscending", "GearDetail.sortPanel.orderDescending",
		"Minigame.playerController", "Minigame.hudController", "Minigame.hudController.objectiveManager", "Minigame.minigameManager",
		"Minigame.enemySpawner", "GachaReveal.revealEffect", "Character.RobotNode", "Character.ForwardProbe", "Character.RamProbe",
		"Character.carCollectorCollider", "Character.robotCollectorCollider",
	};

	/// <summary>
	/// Fields of a FilledFields child's script that point where a field of the owner's script points, by
	/// "Owner.field.field": the owner's field.
	/// </summary>
	public static readonly Dictionary<string, string> FieldLinks = new Dictionary<string, string>
	{
		{ "TopHUD.overlayMenu.mainBackButton", "backButton" },
		{ "GearDetail.scrollCamera.rootForBounds", "contentBoundry" },
		{ "Minigame.playerController.uiController", "hudController" },
		{ "Minigame.hudController.playerStats", "minigameManager" },
		{ "Minigame.minigameManager.hudController", "hudController" },
		{ "Minigame.enemySpawner.playerController", "playerController" },
	};

	/// <summary>
	/// Fields whose blank child the scene file keeps under the child of another field of the owner, by "Owner.field":
	/// that field.
	/// </summary>
	public static readonly Dictionary<string, string> FieldParents = new Dictionary<string, string>
	{
		{ "Minigame.environmentProxy", "pathManager" },
		{ "GearDetail.characterSpecificText", "characterSpecificHolder" },
		{ "GearDetail.sellModeCurrency", "sellModeParent" },
		{ "MainMenu.InboxCountLabel", "InboxButton" },
	};

	/// <summary>
	/// Toggles of a FilledFields child's script that the scene file sets checked, by "Owner.field.field".
	/// </summary>
	public static readonly HashSet<string> CheckedToggles = new HashSet<string>
	{
		"GearDetail.sortPanel.filterCommon", "GearDetail.sortPanel.filterUncommon", "GearDetail.sortPanel.filterRare",
		"GearDetail.sortPanel.filterEpic", "GearDetail.sortPanel.filterLegendary",
	};

	/// <summary>
	/// Fields whose child (or, for an array of FieldArrays, whose elements) the scene file keeps inactive until the code
	/// shows it, by "Owner.field", and such Children, by "Owner.path".
	/// </summary>
	public static readonly HashSet<string> InactiveFields = new HashSet<string>
	{
		"TopHUD.overlayMenu",
		"CharacterUpgradePopup.itemNameLabels", "CharacterUpgradePopup.countLabels", "CharacterUpgradePopup.iconMaterials",
		"CharacterUpgradePopup.checkboxMaterials", "CharacterUpgradePopup.borderMaterials",
		"RewardItem.Claimed", "GearScrollButton.currentlyEquipped", "GearScrollButton.equippedOnOther", "GearScrollButton.sellGearSelection",
		"GearDetail.sellModeParent", "GearDetail.sortPanel.sortPanelDisplay",
		"GachaReveal.revealEffect",
		"Minigame.hudController.objectiveManager.star", "Character.ForwardProbe", "Character.RamProbe",
		"Minigame.InGameMenus/Resume", "Minigame.InGameMenus/Quit",
	};

	/// <summary>
	/// Fields that the scene files leave unassigned, by "Script.field" (the script that declares the field): they stay
	/// null in place of a blank child.
	/// </summary>
	public static readonly HashSet<string> Unassigned = new HashSet<string>
	{
		"BackButton.alternateTarget", "GearScrollButtonController.parentSceneController", "ItemIcon.debugIcon",
		"EnvironmentSystem.path", "EnvironmentSystem.gameCam", "AnimateIn.nextObject", "Projectile.sourceWeapon", "Projectile.gun",
	};

	/// <summary>
	/// Array fields that the scene file fills, by "Owner.field": the number of elements, each a blank child named
	/// after the field and its index, holding the element's type and the field's FieldScripts (or, for a field named in
	/// FieldPrefabs, a copy of its prefab placed under the root).
	/// </summary>
	public static readonly Dictionary<string, int> FieldArrays = new Dictionary<string, int>
	{
		{ "CharacterUpgradePopup.itemNameLabels", 5 },
		{ "CharacterUpgradePopup.countLabels", 5 },
		{ "CharacterUpgradePopup.iconMaterials", 5 },
		{ "CharacterUpgradePopup.checkboxMaterials", 5 },
		{ "CharacterUpgradePopup.borderMaterials", 5 },
		{ "InventoryRow.rowItems", 4 },
		{ "MissionDetailPanel.objectiveObjects", 3 },
		{ "MissionButton.star", 3 },
		{ "GearDetail.gearStats", 6 },
		{ "GearDetail.gearStatVals", 6 },
		{ "GachaReveal.gearStat", 3 },
		{ "GachaReveal.gearStatVals", 3 },
		{ "GachaReveal.revealEffect.rarityFrames", 5 },
	};

	/// <summary>
	/// Array or list fields of named entries that the scene file fills, by "Owner.field": the entries' names. An
	/// entry's clip is a blank clip named after it.
	/// </summary>
	public static readonly Dictionary<string, string> FieldEntries = new Dictionary<string, string>
	{
		{ "Minigame.enemySpawner.moveEntrances", "Front_Car,Front_Flyer,Front_Robot" },
		{ "Minigame.enemySpawner.movePatterns", "Transform,Moving_Robot,Moving_Flyer,Escape_Robot,Escape_Flyer,Melee,ChargeEscape,GotHit" },
		{ "PopupAudio.AudioDatas", "Normal,Warning,Error" },
	};

	/// <summary>
	/// The scripts that the blank placeholder of an asset from a bundle holds, by the start of the asset's name (as
	/// the data model names it); the kind is the owner of the placeholder's FieldScripts. A thumbnail's texture is a
	/// blank one named after the asset.
	/// </summary>
	public static readonly Dictionary<string, string[]> Assets = new Dictionary<string, string[]>
	{
		{ "Gacha", new[] { "ThumbnailHolder" } },
		{ "Turntable", new[] { "CharacterTurntableInstance", "CharacterTurntableHolder" } },
		{ "ArmorIcon", new[] { "ThumbnailHolder" } },
		{ "MeleeIcon", new[] { "ThumbnailHolder" } },
		{ "RangedIcon", new[] { "ThumbnailHolder" } },
		{ "Melee", new[] { "MeshFilter" } },
		{ "Ranged", new[] { "MeshFilter", "GunController" } },
		{ "Icon_", new[] { "ThumbnailHolder" } },
		{ "Map", new[] { "MissionLocation", "UIScrollView" } },
		{ "Character", new[] { "PlayerTransformer" } },
		{ "Streets", new[] { "TF2Environment.EnvironmentSystem" } },
		{ "Canyon", new[] { "TF2Environment.EnvironmentSystem" } },
	};

	/// <summary>
	/// Toggles and sliders wired as the scene files wire them, by "Owner.field": the message sent to the owner when the
	/// value changes.
	/// </summary>
	public static readonly Dictionary<string, string> FieldEvents = new Dictionary<string, string>
	{
		{ "Settings.NotificationCheckbox", "OnNotificationToggle" },
		{ "Settings.MusicSlider", "OnMusicVolChange" },
		{ "Settings.SoundSlider", "OnSoundVolChange" },
	};

	/// <summary>
	/// Children that the code finds by name or path, or through their parent, rather than through a field, or that the
	/// scene file places on their own (a button, a badge), by owner: "path:Script,Script". The child is then the owner
	/// "Owner.path" of the other tables.
	/// </summary>
	public static readonly Dictionary<string, string[]> Children = new Dictionary<string, string[]>
	{
		{ "StoreGacha", new[] { "Scroller" } },
		{ "StoreGachaOffer", new[] { "WebViewParent" } },
		{ "GachaDetailWebView", new[] { "WebView:WebView_NGUI" } },
		{ "GachaTypePanel", new[] { "NameLabel:UILabel", "InfoLabel:UILabel", "Image:UITexture", "GachaTypePanel01/TimeLeft:UILabel" } },
		{ "GachaDetail", new[] { "NameLabel:UILabel", "Image:UITexture", "GachaDetailPanel/TimeLeft:UILabel" } },
		{ "GachaOffer", new[] { "Banner:UIWidget", "NameLabel:UILabel", "DetailLabel:UILabel", "PriceLabel:UILabel", "SpinLabel:UILabel",
			"CurrencyIcon:UITexture,ItemIcon", "GachaExtraBox:UIWidget", "GachaExtraBox/GiftTitle:UILabel",
			"GachaExtraBox/GiftIcon1:UITexture,ItemIcon", "GachaExtraBox/GiftQuantity1:UILabel",
			"GachaExtraBox/GiftIcon2:UITexture,ItemIcon", "GachaExtraBox/GiftQuantity2:UILabel" } },
		{ "GachaBonusItem", new[] { "Count:UILabel" } },
		{ "MainMenu", new[] { "DebugPanelAccess:DebugPanelAccess", "StoreButton:GachaNotification" } },
		{ "Settings", new[] { "HelpButton:WebLinkButtonController" } },
		{ "CharacterDetail", new[] { "BackButton:BackButton" } },
		{ "RewardItem", new[] { "Icon:UITexture,ItemIcon" } },
		{ "MoveEvents", new[] { "ChargeEscape:MoveEventTimer", "Escape_Flyer:MoveEventTimer" } },
		{ "DebugPanel", new[] { "DisableHudCheckbox:DisableHudCheckboxController", "ShowFPSCheckbox:ShowHideFPSCeckboxController",
			"BackButton:BackButton" } },
		{ "Minigame", new[] { "InGameMenus/Resume", "InGameMenus/Quit" } },
		{ "Minigame.hudController", new[] { "buttonManager/ShootButton", "buttonManager/TransformButton", "buttonManager/MeleeButton" } },
		{ "Minion_01_Fodder_Car", new[] { "Robot:CharacterFormInfo", "Alt:CharacterFormInfo" } },
		{ "Minion_07_Shooter_Helicopter", new[] { "Robot:CharacterFormInfo", "Alt:CharacterFormInfo" } },
		{ "Boss", new[] { "Robot:CharacterFormInfo" } },
	};

	/// <summary>
	/// Buttons among Children wired as the scene files wire them, by "Owner.path": the messages that the button's
	/// UIButtonMessages send to the scene's root, each "Message" on a click or "Trigger:Message".
	/// </summary>
	public static readonly Dictionary<string, string> ButtonMessages = new Dictionary<string, string>
	{
		{ "Minigame.InGameMenus/Resume", "OnResume" },
		{ "Minigame.InGameMenus/Quit", "OnQuit" },
		{ "Minigame.hudController.buttonManager/ShootButton", "OnPress:OnShootStart,OnRelease:OnShootEnd" },
		{ "Minigame.hudController.buttonManager/TransformButton", "OnPress:OnTransformStart,OnRelease:OnTransformEnd" },
		{ "Minigame.hudController.buttonManager/MeleeButton", "OnPress:OnMelee" },
	};

	/// <summary>
	/// The layer of an object the table builds, by owner (a scene, a prefab or "Owner.field"): the layer's name.
	/// </summary>
	public static readonly Dictionary<string, string> Layers = new Dictionary<string, string>
	{
		{ "Minigame.playerController", "Player" },
		{ "Minion_01_Fodder_Car", "Enemy" },
		{ "Minion_07_Shooter_Helicopter", "Enemy" },
		{ "Boss", "Enemy" },
	};

	/// <summary>
	/// Toggles of Children wired as the scene files wire them, by "Owner.path": the message sent to the child when its
	/// toggle changes.
	/// </summary>
	public static readonly Dictionary<string, string> ChildEvents = new Dictionary<string, string>
	{
		{ "DebugPanel.DisableHudCheckbox", "onToggle" },
		{ "DebugPanel.ShowFPSCheckbox", "onToggle" },
	};

	static GameObject prefabHolder;
	static readonly Dictionary<string, GameObject> builtPrefabs = new Dictionary<string, GameObject>();

	/// <summary>
	/// Registers the builder of every scene of the table with the engine. A script that is not in the game's build
	/// is left out with a warning.
	/// </summary>
	public static void Register()
	{
		foreach (KeyValuePair<string, string[]> scene in Scenes)
		{
			string name = scene.Key;
			Type[] scripts = Scripts("Scene " + name, scene.Value);
			Player.RegisterSceneBuilder(name, () => Build(name, scripts));
		}
		Player.RegisterAssetBuilder(BuildAsset);
	}

	static void BuildAsset(GameObject asset)
	{
		foreach (KeyValuePair<string, string[]> kind in Assets)
			if (asset.name.StartsWith(kind.Key, StringComparison.Ordinal))
			{
				foreach (Type script in Scripts("Asset " + asset.name, kind.Value)) asset.AddComponent(script);
				foreach (Component component in asset.GetComponents<Component>()) Player.Fill(component);
				Furnish(kind.Key, asset);
				ThumbnailHolder thumbnail = asset.GetComponent<ThumbnailHolder>();
				if (thumbnail != null) thumbnail.thumbnail = new Texture2D(64, 64) { name = asset.name };
			}
	}

	static Type[] Scripts(string owner, string[] names)
	{
		List<Type> scripts = new List<Type>();
		foreach (string script in names)
		{
			Type type = typeof(SceneControllerBase).Assembly.GetType(script) ?? typeof(UIWidget).Assembly.GetType(script)
				?? typeof(GameObject).Assembly.GetType("UnityEngine." + script);
			if (type == null) Debug.LogWarning(owner + ": " + script + " is not in the build");
			else scripts.Add(type);
		}
		return scripts.ToArray();
	}

	/// <summary>
	/// Makes the root object of a scene, holding the given scripts with their serialized fields filled.
	/// </summary>
	public static GameObject Build(string sceneName, params Type[] scripts)
	{
		GameObject root = new GameObject(sceneName);
		foreach (Type script in scripts) root.AddComponent(script);
		foreach (Component component in root.GetComponents<Component>()) Player.Fill(component);
		Furnish(sceneName, root);
		string[] disabled;
		if (DisabledScripts.TryGetValue(sceneName, out disabled))
			foreach (string script in disabled) ((Behaviour)root.GetComponent(script)).enabled = false;
		return root;
	}

	/// <summary>
	/// The prefab of that name, made once: like a prefab asset it is outside the scenes (under an inactive holder
	/// that survives scene loads), so its scripts never wake; it is tagged as PersistentSceneObjects looks for.
	/// </summary>
	public static GameObject Prefab(string name)
	{
		GameObject prefab;
		if (builtPrefabs.TryGetValue(name, out prefab) && prefab != null) return prefab;
		if (prefabHolder == null)
		{
			prefabHolder = new GameObject("Prefabs");
			prefabHolder.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(prefabHolder);
		}
		prefab = new GameObject(name);
		prefab.tag = "PersistentSceneObject";
		prefab.transform.parent = prefabHolder.transform;
		foreach (Type script in Scripts("Prefab " + name, Prefabs[name])) prefab.AddComponent(script);
		foreach (Component component in prefab.GetComponents<Component>()) Player.Fill(component);
		Furnish(name, prefab);
		builtPrefabs[name] = prefab;
		return prefab;
	}

	/// <summary>
	/// Makes the owner's Children (wiring their toggles and buttons, and furnishing them in turn), sets its layer,
	/// points the owner's fields named in FieldPrefabs at their prefabs and its ButtonController fields at the root,
	/// gives the children of those named in FieldScripts their scripts, wires those named in FieldEvents, furnishes
	/// those named in FilledFields in turn and lists the owner's PersistentPrefabs.
	/// </summary>
	static void Furnish(string owner, GameObject root)
	{
		string[] children;
		if (Children.TryGetValue(owner, out children))
			foreach (string child in children)
			{
				string[] parts = child.Split(':');
				Transform node = root.transform;
				foreach (string name in parts[0].Split('/'))
				{
					Transform next = node.Find(name);
					if (next == null) (next = new GameObject(name).transform).parent = node;
					node = next;
				}
				if (parts.Length > 1)
					foreach (Type script in Scripts(owner + "." + parts[0], parts[1].Split(','))) Player.Fill(node.gameObject.AddComponent(script));
				Furnish(owner + "." + parts[0], node.gameObject);
				string toggleMessage;
				GameObject target = node.gameObject;
				if (ChildEvents.TryGetValue(owner + "." + parts[0], out toggleMessage))
					EventDelegate.Add(target.GetComponent<UIToggle>().onChange, () => target.SendMessage(toggleMessage));
				string messages;
				if (ButtonMessages.TryGetValue(owner + "." + parts[0], out messages))
					foreach (string message in messages.Split(','))
					{
						string[] sent = message.Split(':');
						UIButtonMessage button = target.AddComponent<UIButtonMessage>();
						button.target = root.transform.root.gameObject;
						button.functionName = sent[sent.Length - 1];
						if (sent.Length > 1) button.trigger = (UIButtonMessage.Trigger)Value(sent[0], typeof(UIButtonMessage.Trigger));
					}
				if (InactiveFields.Contains(owner + "." + parts[0])) target.SetActive(false);
			}
		string layer;
		if (Layers.TryGetValue(owner, out layer)) root.layer = LayerMask.NameToLayer(layer);
		foreach (Component component in root.GetComponents<Component>())
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				string key = owner + "." + field.Name;
				string prefab;
				string[] scripts;
				string message;
				object value = field.GetValue(component);
				int count;
				string text;
				if (FieldValues.TryGetValue(key, out text))
				{
					field.SetValue(component, Value(text, field.FieldType));
					continue;
				}
				if (value is IList && FieldArrays.TryGetValue(key, out count))
				{
					Array elements = Elements(key, value is Array ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0], count, root);
					field.SetValue(component, value is Array ? elements : Activator.CreateInstance(field.FieldType, elements));
				}
				if (FieldAssets.TryGetValue(key, out prefab))
				{
					if (value is Component) UnityEngine.Object.Destroy(((Component)value).gameObject);
					field.SetValue(component, PrefabAssets(prefab, field.FieldType));
					continue;
				}
				if (FieldEntries.TryGetValue(key, out prefab))
				{
					field.SetValue(component, Entries(prefab, field.FieldType));
					continue;
				}
				GameObject child = value is Component ? ((Component)value).gameObject : value as GameObject;
				string link;
				if (ScriptLinks.TryGetValue(owner + "." + component.GetType().Name + "." + field.Name, out link) && (child != null || value is Array))
				{
					if (child != null) UnityEngine.Object.DestroyImmediate(child);
					field.SetValue(component, LinkTarget(root, link, field.FieldType));
					continue;
				}
				if (child == null) continue;
				if (value.GetType() == typeof(ButtonController)) ((ButtonController)value).target = root.transform.root.gameObject;
				if (Unassigned.Contains(field.DeclaringType.Name + "." + field.Name))
				{
					UnityEngine.Object.DestroyImmediate(child);
					field.SetValue(component, null);
					continue;
				}
				string parent;
				if (FieldParents.TryGetValue(key, out parent))
				{
					object holder = component.GetType().GetField(parent).GetValue(component);
					child.transform.parent = holder is GameObject ? ((GameObject)holder).transform : ((Component)holder).transform;
				}
				if (InactiveFields.Contains(key)) child.SetActive(false);
				if (FieldPrefabs.TryGetValue(key, out prefab) || FieldPrefabs.TryGetValue(field.DeclaringType.Name + "." + field.Name, out prefab))
				{
					UnityEngine.Object.Destroy(child);
					field.SetValue(component, field.FieldType == typeof(GameObject) ? (object)Prefab(prefab) : Placed(prefab, field.FieldType, root));
				}
				else if (FieldScripts.TryGetValue(key, out scripts))
					AddScripts(key, scripts, child);
				else if (FieldEvents.TryGetValue(key, out message))
					EventDelegate.Add((List<EventDelegate>)value.GetType().GetField("onChange").GetValue(value), () => root.SendMessage(message));
				if (FilledFields.Contains(key))
				{
					foreach (Component part in child.GetComponents<Component>()) Player.Fill(Linked(key, part, component));
					foreach (FieldInfo part in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
						if (CheckedToggles.Contains(key + "." + part.Name)) ((UIToggle)part.GetValue(value)).value = true;
					Furnish(key, child);
				}
			}
		PersistentSceneObjects listing = root.GetComponent<PersistentSceneObjects>();
		string[] prefabs;
		if (listing != null && PersistentPrefabs.TryGetValue(owner, out prefabs))
			foreach (string prefab in prefabs)
				listing.persistentObjects.Add(new PersistentSceneObject { prefab = Prefab(prefab), parentObject = root });
	}

	/// <summary>
	/// Points the fields of part named in FieldLinks under key at the objects where the owner's fields point.
	/// </summary>
	static Component Linked(string key, Component part, Component owner)
	{
		string link;
		foreach (FieldInfo field in part.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (FieldLinks.TryGetValue(key + "." + field.Name, out link))
			{
				object target = owner.GetType().GetField(link).GetValue(owner);
				field.SetValue(part, field.FieldType == typeof(GameObject) ? target : ((Component)target).GetComponent(field.FieldType));
			}
		return part;
	}

	/// <summary>
	/// The object that a ScriptLinks entry names, as the field's type: a script of the root, or where a field of that
	/// script points (its object for a GameObject field); for an array field, the objects of the comma separated links.
	/// </summary>
	static object LinkTarget(GameObject root, string link, Type type)
	{
		if (type.IsArray)
		{
			string[] links = link.Split(',');
			Array targets = Array.CreateInstance(type.GetElementType(), links.Length);
			for (int i = 0; i < links.Length; i++) targets.SetValue(LinkTarget(root, links[i], type.GetElementType()), i);
			return targets;
		}
		string[] parts = link.Split('.');
		Component script = root.GetComponent(parts[0]);
		object target = parts.Length == 1 ? script : script.GetType().GetField(parts[1]).GetValue(script);
		return type == typeof(GameObject) && target is Component ? ((Component)target).gameObject : target;
	}

	/// <summary>
	/// The value of a FieldValues entry as the field's type: a number, a switch, a name of an enum's value, a colour
	/// named as Color names it, a prefab of the table by name, an array or list (its elements comma separated), or a
	/// vector or serializable class (its fields in order, space separated).
	/// </summary>
	static object Value(string text, Type type)
	{
		if (type.IsArray || type.IsGenericType)
		{
			Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			string[] items = text.Split(',');
			Array values = Array.CreateInstance(element, items.Length);
			for (int i = 0; i < items.Length; i++) values.SetValue(Value(items[i], element), i);
			return type.IsArray ? values : Activator.CreateInstance(type, values);
		}
		if (type == typeof(Color)) return typeof(Color).GetProperty(text).GetValue(null);
		if (type == typeof(GameObject)) return Prefab(text);
		if (type.IsEnum) return Enum.Parse(type, text);
		if (type.IsPrimitive || type == typeof(string)) return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
		string[] parts = text.Split(' ');
		FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
		object value = Activator.CreateInstance(type);
		for (int i = 0; i < parts.Length; i++) fields[i].SetValue(value, Value(parts[i], fields[i].FieldType));
		return value;
	}

	/// <summary>
	/// A component field named in FieldPrefabs holds an object of the scene: a copy of the prefab placed under the root.
	/// </summary>
	static Component Placed(string prefab, Type type, GameObject root)
	{
		GameObject copy = (GameObject)UnityEngine.Object.Instantiate(Prefab(prefab));
		copy.transform.parent = root.transform;
		return copy.GetComponent(type);
	}

	/// <summary>
	/// A field named in FieldAssets points at the prefabs themselves; an array or list field holds one element a prefab.
	/// </summary>
	static object PrefabAssets(string prefabs, Type type)
	{
		string[] names = prefabs.Split(',');
		Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : type;
		Array assets = Array.CreateInstance(element, names.Length);
		for (int i = 0; i < names.Length; i++)
			assets.SetValue(element == typeof(GameObject) ? (object)Prefab(names[i]) : Prefab(names[i]).GetComponent(element), i);
		return type.IsArray ? assets : type.IsGenericType ? Activator.CreateInstance(type, assets) : assets.GetValue(0);
	}

	/// <summary>
	/// A field named in FieldEntries holds one entry of its element type a name, with a blank clip of that name.
	/// </summary>
	static object Entries(string names, Type type)
	{
		string[] entries = names.Split(',');
		Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
		Array values = Array.CreateInstance(element, entries.Length);
		for (int i = 0; i < entries.Length; i++)
		{
			object entry = Activator.CreateInstance(element);
			element.GetField("name").SetValue(entry, entries[i]);
			FieldInfo clip = element.GetField("clip");
			if (clip != null) clip.SetValue(entry, new AudioClip { name = entries[i] });
			values.SetValue(entry, i);
		}
		return type.IsArray ? values : Activator.CreateInstance(type, values);
	}

	static Array Elements(string key, Type type, int count, GameObject root)
	{
		Array elements = Array.CreateInstance(type, count);
		string[] scripts;
		string prefab;
		FieldScripts.TryGetValue(key, out scripts);
		for (int i = 0; i < count; i++)
		{
			if (FieldPrefabs.TryGetValue(key, out prefab))
			{
				elements.SetValue(Placed(prefab, type, root), i);
				continue;
			}
			GameObject element = new GameObject(key.Substring(key.IndexOf('.') + 1) + i);
			element.transform.parent = root.transform;
			if (type != typeof(GameObject)) elements.SetValue(type == typeof(Transform) ? element.transform : element.AddComponent(type), i);
			else elements.SetValue(element, i);
			if (scripts != null) AddScripts(key, scripts, element);
			if (InactiveFields.Contains(key)) element.SetActive(false);
		}
		return elements;
	}

	static void AddScripts(string key, string[] scripts, GameObject child)
	{
		foreach (Type script in Scripts(key, scripts))
		{
			Component added = child.AddComponent(script);
			if (added is UITweener) ((UITweener)added).enabled = false;
		}
	}
}
