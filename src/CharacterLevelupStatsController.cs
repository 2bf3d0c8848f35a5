/*
 * Fills the level-up stats popup from its CharacterLevelupStatsModel. Each base label shows the
 * starting value as plain text, while its companion Inc label runs a TweenStat animation. The
 * character icon is set from the model's asset name and bundle.
 */
using UnityEngine;

public class CharacterLevelupStatsController : PopupController {

	public UILabel labelHP;
	public UILabel labelHPInc;
	public UILabel labelRangedDmg;
	public UILabel labelRangedDmgInc;
	public UILabel labelMeleeDmg;
	public UILabel labelMeleeDmgInc;
	public UILabel labelLevel;
	public UILabel labelLevelInc;
	public UILabel labelCharacterName;

	public ItemIcon characterIcon;


	private void Start()
	{
		CharacterLevelupStatsModel model = (sceneModel as CharacterLevelupStatsModel);

		// set label text
		labelCharacterName.text = model.charName.ToUpper();
		labelHP.text = model.startHp.ToString ();
		// Counts up from 0 to the gain. For example, startHp 100 and endHp 130 animate from 0 to
		// 30.
		StartTweenAnimation (labelHPInc.GetComponent<TweenStat>(), 0, model.endHp - model.startHp);
		labelMeleeDmg.text = model.startMeleeDmg.ToString ();
		StartTweenAnimation (labelMeleeDmgInc.GetComponent<TweenStat>(), 0, model.endMeleeDmg - model.startMeleeDmg);
		labelRangedDmg.text = model.startRangedDmg.ToString ();
		StartTweenAnimation (labelRangedDmgInc.GetComponent<TweenStat>(), 0, model.endRangedDmg - model.startRangedDmg);
		labelLevel.text = model.startLevel.ToString ();
		// Unlike the other three, this tween runs between absolute levels, for example from 4 to
		// 5, rather than from 0 to the gain.
		StartTweenAnimation (labelLevelInc.GetComponent<TweenStat>(), model.startLevel, model.endLevel);

		characterIcon.setIcon (model.assetName, model.bundleId );
	}

	private void StartTweenAnimation(TweenStat tweener, int start, int end){
		tweener.startVal = start;
		tweener.endVal = end;
		tweener.ResetToBeginning();
		tweener.PlayForward();
	}

	private void OnQuit(){
		this.Close();
	}


}
