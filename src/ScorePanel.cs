/*
 * Shows the level score and tallies the soft currency gained from zero up to its total, playing a
 * tally sound each frame. It also shows a multiplier label when one applies. It triggers the
 * credits first-time help, holding lockCounter while a help popup is open.
 */
using System.Collections;
using UnityEngine;

public class ScorePanel : ResultsPanel
{
	public UILabel scoreLabel;
	public UILabel softCurrencyLabel;
	public UILabel multiplierLabel;
	public ItemDescriptionButtonController creditsIconController;
	public float rewardHelpPopupAfterTime;

	private IEnumerator Start()
	{
		ResultsPanel results = GetComponent<ResultsPanel>();
		UISceneAudioController audioController = Utilities.GetComponentInParents<UISceneAudioController>(transform);
		while (!results.initialized)
		{
			yield return null;
		}

		var reward = Singleton<DataModelManager>.Instance.DataModel.ItemForName("credits");
		creditsIconController.SetDetails(reward.AssetName, Singleton<DataModelManager>.Instance.DataModel.GetItemBundleId(reward), reward.DisplayName, reward.Description, OnRewardHelpClicked, OnRewardHelpClosed);
		scoreLabel.text = string.Empty + results.playerStats.levelScore + " Pts";
		int softCurrencyTotal = results.serverResponse.SoftCurrencyGained;
		float softCurrencyStarting = 0;
		if (multiplierLabel != null)
		{
			// multiplierLabel is optional, and it is visible only when the multiplier is not
			// exactly 1.
			multiplierLabel.gameObject.SetActive(results.playerStats.currencyMultiplier != 1.0f);
			multiplierLabel.text = "x" + results.playerStats.currencyMultiplier;
		}

		// This help waits twice the configured delay.
		Singleton<ItemHelpCalloutSystem>.Instance.DisplayHelpPopupIfFirstTime(reward, OnRewardHelpClicked, OnRewardHelpClosed, 2 * rewardHelpPopupAfterTime);

		do
		{
			softCurrencyLabel.text = string.Format("{0}", (int)softCurrencyStarting);
			// The step is total × deltaTime, so the tally takes about one second regardless of
			// frame rate. With 300 gained at 60 fps it advances 5 per frame.
			float step = results.serverResponse.SoftCurrencyGained * Time.deltaTime;
			softCurrencyStarting += step;
			// Snapping once within 1 of the total clears fractional leftovers. A gain of 0 runs
			// the loop once, shows 0 and exits.
			if (softCurrencyStarting > softCurrencyTotal - 1)
			{
				softCurrencyStarting = softCurrencyTotal;
			}
			audioController.PlayOneShot(audioController.GetClip("Score_Tally"));
			yield return 0;
		}while (softCurrencyStarting < softCurrencyTotal);

		softCurrencyLabel.text = string.Format("{0}", softCurrencyTotal);
	}

	public override bool ShouldShow(PlayerStatTracker playerStats, ThriftProtocol.Mission.MissionFinishResponse serverResponse)
	{
		// Also shown for a score with no currency, in which case the tally displays 0.
		return serverResponse.SoftCurrencyGained > 0 || playerStats.levelScore > 0;
	}

	void OnRewardHelpClicked()
	{
		lockCounter++;
	}

	void OnRewardHelpClosed()
	{
		lockCounter--;
	}
}
