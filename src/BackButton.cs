/*
 * Turns a click or an Escape press into a back action: it forwards to alternateTarget if one is
 * set, otherwise pops the scene stack, and asks to quit only when no scene could be popped and the
 * press came from Escape.
 */
using UnityEngine;

public class BackButton : MonoBehaviour
{
    public GameObject alternateTarget;

	bool clickFromMachine;
	float lastClickTime;

    void OnClick()
    {
        if (!enabled)
            return;

		// Presses less than 0.75 seconds apart are dropped, so a second press 0.5 s after the
		// first does nothing.
		if(RealTime.time - lastClickTime < 0.75f)
			return;
		lastClickTime = RealTime.time;

        if (alternateTarget)
        {
            alternateTarget.SendMessage("OnBackButton", SendMessageOptions.RequireReceiver);
        }
		else if (PopupManager.PopupCount == 0 && !SceneTransitionManager.PopScene())
        {
            if (clickFromMachine) ConfirmQuitApplication ();
        }
    }

    public static void ConfirmQuitApplication()
    {
        PopupManager.Show (StandardPopupDataModel.CancelOk (I18N.text ("Quit"), 
						I18N.text ("Do you really want to quit the game?"),
						() => QuitUtility.Quit (),
						null, StandardPopupDataModel.StandarPopupType.Normal));        
    }

    void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !UICamera.IsBlockingInput() && PopupManager.PopupCount == 0) {
			clickFromMachine = true;
			OnClick ();
        } else {
			clickFromMachine = false;
        }
    }
}
