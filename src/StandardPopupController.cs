/*
 * Fills a standard two-button popup from its StandardPopupDataModel, animates it in, and plays the
 * clip for its popup type. Each button closes the popup before running the model's action, and
 * Escape acts as the left button while this popup is the current one.
 */
using UnityEngine;
using Holoville.HOTween;

public class StandardPopupController : PopupController
{
    public UILabel title;
    public UILabel message;
    public GameObject leftButton;
    public UILabel leftLabel;
    public GameObject rightButton;
    public UILabel rightLabel;
    public Transform frameRoot;
    public UISprite overlay;
    public UISceneAudioController audioController;

    protected StandardPopupDataModel model;

    public float animationTime = 0.2f;

    public virtual void Start()
    {
        model = sceneModel as StandardPopupDataModel;

        title.text = model.title;
        message.text = model.message != null ? model.message : string.Empty;
        leftLabel.text = model.leftLabel;
        rightLabel.text = model.rightLabel;

        // With no left label, the left button is hidden and the right one is centered
        // horizontally.
        if (string.IsNullOrEmpty(model.leftLabel))
        {
            leftButton.SetActive(false);
            rightButton.transform.localPosition = new Vector3(0f, rightButton.transform.localPosition.y, rightButton.transform.localPosition.z);
        }

        // These defaults make tweens ignore Time.timeScale; the intro is skipped entirely while
        // the TimeScaler reports paused.
        HOTween.defUpdateType = UpdateType.TimeScaleIndependentUpdate;
        HOTween.defTimeScale = 1f;
        if (!Singleton<TimeScaler>.Instance.Paused())
        {
            var sequence = new Sequence();
            // The From tweens start at half the frame's x and y scale and at zero alpha, then run
            // to the current values, all at time 0 so they play together.
            sequence.Insert( 0, HOTween.From( frameRoot, animationTime, new TweenParms()
                .Prop( "localScale", new Vector3(frameRoot.localScale.x / 2, frameRoot.localScale.y / 2, frameRoot.localScale.z ) )));
            sequence.Insert( 0, HOTween.From( overlay, animationTime, "alpha", 0 ) );
            foreach ( UIWidget widget in frameRoot.GetComponentsInChildren<UIWidget>() ) {
                sequence.Insert(0, HOTween.From(widget, animationTime, "alpha", 0));
            }
            sequence.Play();
        }
		
        if( audioController != null ) {
			var popupType = model.PopupType;
			// The popup type's enum value indexes AudioDatas, so it needs an entry for each type
			// used: Normal 0, Warning 1, Error 2.
			var clip = audioController.AudioDatas[(int)popupType].clip;
			audioController.PlayOneShot( clip );
		}
    }

    public virtual void OnLeftButton()
    {
        if (!leftButton.activeSelf) {
            // No left button, or button has been closed. Ignore.
            return;
        }

        Close();
        if (model.leftAction != null) model.leftAction();
    }

    public virtual void OnRightButton()
    {
		Debug.Log("------- StandardPopupController.cs onright button");
        Close();
        if (model.rightAction != null) model.rightAction();
    }

    public virtual void OnDismissButton()
    {
        Close();
    }

    public virtual void Update()
    {
        if (UICamera.IsBlockingInput())
            return;

        // Trigger the left button when Esc is pressed.
        if (Input.GetKeyDown(KeyCode.Escape) && model == PopupManager.CurrentPopupDM)
        {
            OnLeftButton();
        }
    }
}
