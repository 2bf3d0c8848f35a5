/*
 * Drives a mission-map button that shows one of several looks (locked, unlocked, newly unlocked,
 * boss, complete), up to three stars and one of two frame styles. Clicking it toggles its mission
 * in the nearest enclosing MissionSelectSceneController and plays a press sound. Lock resets the
 * button to the locked look. MissionHotSpot calls Lock first and then Unlock, so Unlock only has
 * to switch on the parts that apply.
 */
using UnityEngine;

public class MissionButton : MonoBehaviour
{
	public int missionId = 0;
	public GameObject locked = null;
	public GameObject unlocked = null;
	public GameObject newlyUnlocked = null;
	public GameObject complete = null;
	public GameObject[] star;
	public GameObject characterSpecificFrame = null;
	public GameObject allCharactersFrame = null;
	public GameObject bossUnlocked = null;
    public AudioClip customPressSound;

	public void OnClick()
	{
		Transform parent = transform.parent;
        MissionSelectSceneController missionSelect = null;
        // The search starts at the immediate parent, not this object, and climbs until a
        // controller is found or the root has been passed.
        do {
            missionSelect = parent.GetComponent<MissionSelectSceneController>();
            parent = parent.parent;
        } while (missionSelect == null && parent != null);

		if(missionSelect) {
			missionSelect.ToggleSelection(missionId);
		}
        AudioClip pressSound = customPressSound;
        // FindInstance is checked before Instance is read, so a scene without SharedUIGlobals just
        // plays no default sound.
        if (pressSound == null && PerSceneSingleton<SharedUIGlobals>.FindInstance() != null) {
            pressSound = PerSceneSingleton<SharedUIGlobals>.Instance.defaultButtonPressSound;
        }
        if (pressSound) {
            NGUITools.PlaySound(pressSound);
        }
	}

	public void Lock()
	{
		// The star array is expected to hold at least three entries.
		star[0].SetActive(false);
		star[1].SetActive(false);
		star[2].SetActive(false);

		allCharactersFrame.SetActive(false);
		characterSpecificFrame.SetActive(false);

		complete.SetActive(false);

		unlocked.SetActive(false);
		newlyUnlocked.SetActive(false);

		bossUnlocked.SetActive(false);

		locked.SetActive(true);
	}

	public void Unlock(int starsUnlocked, bool isCharacterSpecific, bool isBoss)
	{
		// Each star shows once the count reaches its position; for example, 2 shows stars 0 and 1,
		// and any value above 3 shows all three.
		star[0].SetActive(starsUnlocked >= 1);
		star[1].SetActive(starsUnlocked >= 2);
		star[2].SetActive(starsUnlocked >= 3);

		characterSpecificFrame.SetActive(isCharacterSpecific);
		allCharactersFrame.SetActive(!isCharacterSpecific);

		locked.SetActive(false);

		// Both frames are tinted, though only one is active. The unlocked, new and boss objects
		// stay as Lock left them, hidden.
		if(starsUnlocked >= 3)
		{
			allCharactersFrame.GetComponent<UISprite>().color = Color.yellow;
			characterSpecificFrame.GetComponent<UISprite>().color = Color.yellow;
			complete.SetActive(starsUnlocked >= 3);
		}
		else if(starsUnlocked <= 0 && !isCharacterSpecific)
		{
			if(isBoss)
				bossUnlocked.SetActive(true);
			else
				newlyUnlocked.SetActive(true);

			// The current scale is multiplied, so a scale of 1 becomes 1.5. Character-specific
			// missions with zero stars skip this branch and fall to the plain unlocked look.
			transform.localScale *= 1.5f;
		}
		else
		{
			if(isBoss)
				bossUnlocked.SetActive(true);
			else
                unlocked.SetActive(true);
		}
	}
}
