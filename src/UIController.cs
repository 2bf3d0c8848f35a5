/*
 * Drives the mission HUD from PlayerStatTracker, ComboController, player HP and an optional boss.
 * Each LateUpdate refreshes score, progress, combo, health bars, spark counts and boss bars. It
 * also ends the mission, either when all enemies have spawned, the objective is complete and no
 * collectibles remain, or when total mission time runs out. Start shows the loading screen, and
 * ShowIntro later fades it and animates the objective intro. Objective display calls are forwarded
 * to UIObjectiveManager.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// Central class that manages all in-game ui.
/// </summary>
public class UIController : MonoBehaviour {

	public PlayerStatTracker playerStats;
	
	public UISlider progressBar;
	public UILabel comboLabel;
	public UILabel levelScore;
	
	public UIObjectiveManager objectiveManager;
	public UIActionButtonManager buttonManager;
	
	public UISlider bossBar;
	public UISlider bossBarLag;
	
	public MeshRenderer healthCurrent;
	public MeshRenderer healthDrain;
	public float damageDrainRate;

	public UILabel blueSparkCount;
	public UILabel greenSparkCount;
	public UILabel redSparkCount;
	
	private PlayerCollectiblesHandler collection;
	private ComboController combo;
	
	private Enemy boss;
	
	private bool debugDisable;
	
	/// <summary>
	/// The lagging health ratio shown by the drain bar starts full and catches down to real health
	/// over time.
	/// </summary>
	private float drainValue = 1.0f;
	
	void Start(){
		
		PersistentSceneObjects persistentObjects =
			this.GetComponent<PersistentSceneObjects>();
		
		MinigameLoadingScreenController loadScreen =
			persistentObjects.GetPersistentObjectComponent<MinigameLoadingScreenController>();
		
		// The loading screen stays up until ShowIntro fades it.
		loadScreen.ShowLoadingScreen();
		
		collection = PlayerController.instance.GetComponent<PlayerCollectiblesHandler>();
		combo = PlayerController.instance.GetComponent<ComboController>();
		
		
		bossBar.gameObject.SetActive(false);
		progressBar.gameObject.SetActive(true);
		
		// A nonzero "disableHud" pref makes Update switch off the HUD camera every frame.
		if (PlayerPrefs.GetInt("disableHud") != 0)
		{
			debugDisable = true;
		}
	}
	
	void LateUpdate(){
		
		// Nothing updates while stats are not tracking, including the mission-end checks below.
		if (!playerStats.tracking)
			return;

		UpdateHealth();
		
		levelScore.text = playerStats.levelScore.ToString();
		
		float progress = playerStats.timeLived/Singleton<MissionManager>.Instance.lastEnemySpawnTime;
		// The bar shows time remaining until the last enemy spawn. At 30 s of a 120 s spawn time,
		// progress is 0.25 and the bar reads 0.75.
		progressBar.value = 1-progress;
		
		comboLabel.text = ""+combo.currCombo+"X";
		
		// showComboThreshold clears the flag, so the tween restarts once per crossing rather than
		// every frame.
		if (combo.crossedComboThreshhold){
			
			StartCoroutine(showComboThreshold());
		}
		
		if (boss) {
			bossBar.value = boss.GetCurrentHPRatio();
			
			// The lag bar eases to the same ratio over 1 s after a 0.5 s delay, so it trails the
			// main boss bar.
			TweenParms parms = new TweenParms()
				.Prop("value", boss.GetCurrentHPRatio())
				.Delay(.5f);
			
			HOTween.To(bossBarLag, 1, parms);
		}
		
		// The success branch is tested first. When both conditions hold, the mission ends normally
		// and MissionTimeout is not raised.
		if (playerStats.timeLived >= Singleton<MissionManager>.Instance.lastEnemySpawnTime 
			&& playerStats.IsObjectiveComplete 
			&& CollectibleGenerator.instance.NumLiveInstances() <= 0) {
			// We spawned all enemies, player gets a reward, and we collected all the stuff.  Send back to mothership!
			Debug.Log("Last enemy spawn completed, Mission objectives complete, Trigger End mission sequence");
			Hide();
			Singleton<MissionManager>.Instance.EndMission();
		} else if (playerStats.timeLived >= Singleton<MissionManager>.Instance.totalMissionTime) {
			// the total mission time has run out, so the mission is ended
			Debug.LogWarning("Mission Time + Buffer time done, Trigger End mission sequence");
			Hide();
			Singleton<EventObserver>.Instance.MissionTimeout();
			Singleton<MissionManager>.Instance.EndMission();
		}

		blueSparkCount.text = "x" + playerStats.BlueSparkCount.ToString();
		greenSparkCount.text = "x" + playerStats.GreenSparkCount.ToString();
		redSparkCount.text = "x" + playerStats.RedSparkCount.ToString();
	}
	
	void Update(){
		
		if (debugDisable)
			DebugNoRender();
		
	}
	
	IEnumerator showComboThreshold(){
		
		combo.crossedComboThreshhold = false;
		
		TweenScale tweenScale = comboLabel.gameObject.GetComponent<TweenScale>();
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
		
		yield return null;
	}
	
	private void UpdateHealth()
	{
		// Clamping keeps the ratio in 0–1 even if HP goes negative or above max.
		float healthRatio = Mathf.Clamp01(PlayerController.instance.GetCurrentHP()/PlayerController.instance.maxHP);
		
		// A full bar maps to offset 0 and an empty one to 0.48. At 20% or below the offset shifts
		// a further 0.5, so a ratio of 0.2 gives 0.384 + 0.5 = 0.884.
		float offset = 0.48f - 0.48f * healthRatio;
		if (healthRatio <= 0.2f)
		{
			offset += 0.5f;
		}
		healthCurrent.material.mainTextureOffset = new Vector2(offset, 0);
		
		// update the drain
		if (drainValue > healthRatio)
		{
			// The drain falls at damageDrainRate per second but never below current health. From
			// 1.0, with a ratio of 0.5, rate 0.5 and deltaTime 0.1, it becomes 0.95. Healing does
			// not raise it.
			drainValue = Mathf.Max(drainValue - Time.deltaTime*damageDrainRate, healthRatio);
		}
		
		// The drain bar uses the same mapping without the low-health shift.
		float drainOffset = 0.48f - 0.48f * drainValue;
		
		healthDrain.material.mainTextureOffset = new Vector2(drainOffset, 0);
	}
	
	public void Hide(){
		
		// This guard matters because a coroutine cannot start on an inactive object. Hiding also
		// ends any active shoot and transform input.
		if (!gameObject.activeSelf)
			return;
		
		StartCoroutine(HideHUDCoroutine());
		
		InputController.instance.OnShootEnd();
		InputController.instance.OnTransformEnd();
	}
	
	public void UnHide(){
		
		gameObject.SetActive(true);
		
	}
	
	// Wait for the frame so the player update loop gets called once before
	// we destroy the HUD. We do this so the UI can show the player's current HP.
	private IEnumerator HideHUDCoroutine() {
	    yield return new WaitForEndOfFrame();
		
		gameObject.SetActive(false);
	}

	public void HideActionButtons() {
		buttonManager.HideAll();
	}
	
	public void ShowActionButtons() {
		buttonManager.ShowAll();
	}
	
	public void DebugNoRender(){
		
		// Only the first camera found among the children is disabled.
		this.GetComponentInChildren<UnityEngine.Camera>().enabled = false;
	}
	
	public IEnumerator ShowIntro(){
		// show objective intro thingy with description
		PersistentSceneObjects persistentObjects =	this.GetComponent<PersistentSceneObjects>();
		
		MinigameLoadingScreenController loadScreen =
			persistentObjects.GetPersistentObjectComponent<MinigameLoadingScreenController>();
		
		// The intro text animation waits until the loading screen has finished fading.
		yield return StartCoroutine(loadScreen.FadeLoadingScreen());
		
		TweenScale tweenScale = objectiveManager.objectiveIntroText.GetComponent<TweenScale>();
		TweenAlpha tweenAlpha = objectiveManager.objectiveIntroText.GetComponent<TweenAlpha>();
		
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
		
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
	}
	
	public void SetupUIForObjectiveType(ThriftDataModel.Objective objective) {
		
		// A null objective hides the objective text labels instead of setting them up.
		if (objective != null) {
			this.objectiveManager.SetObjectiveElements(objective.Type);
			// SetObjectiveElements runs first because the LevelScore and SurviveLimit setters
			// append to the label text it writes.
			if (objective.Type == ThriftProtocol.ObjectiveType.LevelScore) {
				this.objectiveManager.SetLevelScoreTotalText(objective.Count);
			}
			else if (objective.Type == ThriftProtocol.ObjectiveType.SurviveLimit) {
				this.objectiveManager.SetSurviveLimitText(objective.Count);
			}
			else {
				// Count-based objectives show the total and reset the displayed progress to 0.
				this.objectiveManager.SetObjectiveTotalText(objective.Count);
				this.objectiveManager.UpdateObjectiveProgressCount(0);
			}
			this.objectiveManager.SetIntroObjectiveText(objective.Description);
		}
		else {
			this.objectiveManager.Hide();
		}
	}
	
	public void UpdateObjectiveProgress(int progress) {
		this.objectiveManager.UpdateObjectiveProgressCount(progress);
	}
	
	public void ShowObjectiveComplete() {
		this.objectiveManager.ShowObjectiveComplete();
	}
	
	public void FightBoss(Enemy boss_){
		// LateUpdate drives both boss bars while this reference is set and the enemy object still
		// exists.
		boss = boss_;
		
		progressBar.gameObject.SetActive(false);
		bossBar.gameObject.SetActive(true);
		
		bossBar.value = 1.0f;
		bossBarLag.value = 1.0f;
	}
	
	public void HideBossBar(){
		
		// Only the main boss bar is hidden; the progress bar is not re-enabled here.
		bossBar.gameObject.SetActive(false);
	}
}
