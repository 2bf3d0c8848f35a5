/*
 * Animates the character's XP readout on the mission results screen, and is shown only when some
 * XP was gained. It waits until the shared ResultsPanel state is initialized, then replays the
 * gained XP one point per frame. When the server reports a level-up, the previous level is shown
 * first. It snaps forward with a level-up sound once the replayed XP reaches the threshold.
 */
using System.Collections;
using UnityEngine;

public class ExperiencePanel : ResultsPanel
{
	public UILabel CharacterName;
	public UILabel CharacterLevel;
	public UILabel CharacterXP;
	public UIProgressBar EXPBar;

	private IEnumerator Start()
	{

		ResultsPanel results = GetComponent<ResultsPanel>();
		UISceneAudioController audioController = Utilities.GetComponentInParents<UISceneAudioController> (transform);
		while (!results.initialized)
		{
			yield return null;
		}

		var profile = Singleton<UserProfileManager>.Instance.UserProfile;
		var currCharacter = profile.CurrentCharacter;
		var dataModel = Singleton<DataModelManager>.Instance.DataModel;
		var currCharacterData = dataModel.Characters[currCharacter.DefinitionId];
		this.CharacterName.text = currCharacterData.CharacterName;
		// Starting at level minus one shows the old level first. xpAdjust counts up from minus the
		// gain to zero inclusive, so XpGained 3 gives four frames (-3, -2, -1, 0), and the last
		// one shows the real XP.
		int levelAdjust = results.serverResponse.LevelUp ? -1 : 0;
		int xpAdjust = -(results.serverResponse.XpGained);
		while (xpAdjust <= 0)
		{
			this.CharacterLevel.text = string.Format("{0}", currCharacter.Level + levelAdjust);
			this.CharacterXP.text = string.Format("{0}/{1}" + I18N.text(" xp"), PlayerInventory.GetLevelXp(currCharacter, dataModel, levelAdjust, xpAdjust), PlayerInventory.GetLevelXpRequired(currCharacter, dataModel, levelAdjust));
			this.EXPBar.value = PlayerInventory.GetNormalizedCurrentLevelXp(currCharacter, dataModel, levelAdjust, xpAdjust);
			// Uses the CumulativeXP stored at index Level - 1, and only while the level is still
			// rewound.
			if (levelAdjust != 0 &&
			    currCharacter.Xp + xpAdjust >=
			    dataModel.CharacterXP[currCharacter.Level - 1].CumulativeXP)
			{
				levelAdjust = 0;
				this.CharacterLevel.text = string.Format("{0}", currCharacter.Level + levelAdjust);
				audioController.PlayOneShot(audioController.GetClip("Character_Level_Up"));
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				yield return 0;
			}
			++xpAdjust;
		}
	}

	public override bool ShouldShow(PlayerStatTracker playerStats, ThriftProtocol.Mission.MissionFinishResponse serverResponse)
	{
		return serverResponse.XpGained > 0;
	}

}
