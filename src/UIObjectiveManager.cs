/*
 * Sets up and updates the HUD objective panel. It chooses the label text and visible widgets for
 * each objective type. It fills in totals and progress counts with a scale pop, and shows a star
 * and "Complete!" when done. The total-text setters append to the label that SetObjectiveElements
 * writes, so that method must run first.
 */
using UnityEngine;

public class UIObjectiveManager : MonoBehaviour {

	public UISprite comboIcon;
	public UISprite killIcon;
	public UISprite scoreIcon;
	public UISprite sparkIcon;
	public UISprite surviveIcon;
	public UISprite star;
	
	public UILabel objectiveIntroText;
	public UILabel objectiveText;
	public UILabel objectiveProgress;
	public UILabel objectiveTotal;
	public UILabel objectiveSlashText;
	
	public void SetIntroObjectiveText(string objectiveText) {
		objectiveIntroText.text = objectiveText;
	}
	
	public void SetObjectiveElements(ThriftProtocol.ObjectiveType type) {
		// The kill icon is shown by default and turned off for the score and survive types.
		killIcon.gameObject.SetActive(true);
		switch (type) {
		case ThriftProtocol.ObjectiveType.MeleeKills:
			SetObjectiveProgressCountActive(true);
			objectiveText.text = I18N.text("MELEE KILLS");
			break;
		case ThriftProtocol.ObjectiveType.RangedKills:
			SetObjectiveProgressCountActive(true);
			objectiveText.text = I18N.text("RANGED KILLS");
			break;
		case ThriftProtocol.ObjectiveType.TotalKills:
			SetObjectiveProgressCountActive(true);
			objectiveText.text = I18N.text("KILLS");
			break;
		// Score and survive types leave the progress count widgets as they were instead of showing
		// them.
		case ThriftProtocol.ObjectiveType.LevelScore:
			killIcon.gameObject.SetActive(false);
			objectiveText.text = I18N.text("SCORE");
			break;
		case ThriftProtocol.ObjectiveType.SparksCollected:
			SetObjectiveProgressCountActive(true);
			objectiveText.text = I18N.text("ENERGON PACKS");
			break;
		case ThriftProtocol.ObjectiveType.Survive:
			killIcon.gameObject.SetActive(false);
			objectiveText.text = I18N.text("SURVIVE");
			break;
		case ThriftProtocol.ObjectiveType.SurviveLimit:
			killIcon.gameObject.SetActive(false);
			// The trailing space separates the appended limit, as in "SURVIVE WITH 50% hp".
			objectiveText.text = I18N.text("SURVIVE WITH ");
			break;
		default:
			// An unmatched type keeps the earlier text and widgets and only logs.
			Debug.LogError("No icon matches objective type " + type);		
			break;
		}
	}
	
	private void SetObjectiveProgressCountActive(bool state) {
		objectiveProgress.gameObject.SetActive(state);
		objectiveTotal.gameObject.SetActive(state);
		objectiveSlashText.gameObject.SetActive(state);
	}
	
	public void SetObjectiveTotalText(int total) {
		objectiveTotal.text = total.ToString();
	}
	
	public void UpdateObjectiveProgressCount(int newProgress) {
		// The scale tween restarts on every update so each new count pops.
		TweenScale tweenScale = objectiveProgress.GetComponent<TweenScale>();
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
		
		objectiveProgress.text = newProgress.ToString();
	}
	
	public void SetLevelScoreTotalText(int total) {
		// The total goes on a new line, for example "SCORE" then "5000".
		objectiveText.text = objectiveText.text + "\n" + total.ToString();
	}
	
	public void SetSurviveLimitText(int total) {
		// A count of 50 produces "SURVIVE WITH 50% hp".
		objectiveText.text = objectiveText.text + total.ToString() + "% hp";		
	}
	
	public void ShowObjectiveComplete() {
		// The progress and total widgets are hidden before the star animates in.
		SetObjectiveProgressCountActive(false);
		
		star.gameObject.SetActive(true);
		TweenScale tweenScale = star.GetComponent<TweenScale>();
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
		
		objectiveText.text = I18N.text("Complete!");
	}
	
	public void Hide() {
		// Only the two text labels are hidden; icons and count widgets keep their state.
		objectiveText.gameObject.SetActive(false);
		objectiveIntroText.gameObject.SetActive(false);
	}
	
}
