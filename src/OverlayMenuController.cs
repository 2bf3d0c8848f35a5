using UnityEngine;
using System.Collections;
using ThriftDataModel;
using Holoville.HOTween;
using Mobage.IFacebook.GlobalPlatform;
/// <summary>
/// Shows and hides a pop-up menu. Each action hides the menu first, then pushes a scene or shows a
/// popup. show refreshes the inbox badge and social label, disables the main back button, and
/// tweens the panel in. hide fades out and, after a delay, deactivates the object unless show was
/// called again meanwhile.
/// </summary>
public class OverlayMenuController : MonoBehaviour {


	public GameObject fade;
	public BackButton mainBackButton;
	
	public string noticeUrl = "http://news-cdn.example/files/pages/news.html";
	
	/// <summary>
	/// Read when the hide delay ends, so a show during the fade-out keeps the menu active.
	/// </summary>
	private bool showing = false;

	public UILabel InboxNotification;
    public UILabel SocialButtonLabel;

    /// <summary>
    /// Kept so a new show or hide can kill a tween still running.
    /// </summary>
    private Tweener alphaTween;
    private Tweener scaleTween;

	public void OnGacha()
	{
		hide();
		StoreGachaSceneModel sceneModel = new StoreGachaSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.StoreGacha, sceneModel, true);
	}
	public void OnInbox()
	{
		hide();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.Inbox, null, true);
	}

	public void OnSocial()
	{
		hide();
        // Logged-in players go to friend invites; everyone else starts the upgrade coroutine on
        // this object instead.
        if (FB.IsLoggedIn) {
		    FriendInviteSceneModel sceneModel = new FriendInviteSceneModel();

            SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.FriendInvite, sceneModel, true);
        } else {
            StartCoroutine(FacebookUpgradeHelper.AttemptFacebookUpgrade());
        }
	}

	public void OnSettings()
	{
		hide();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.Settings, null, true);
	}

	public void OnNews()
	{
		hide();
		System.Collections.Generic.List<ThriftDataModel.News> latestNews = Singleton<DataModelManager>.Instance.DataModel.News;
		// Only the first news item's link is shown; a null or empty list just closes the menu.
		if (latestNews != null && latestNews.Count > 0) {
			NewsSceneModel newsSceneModel = new NewsSceneModel(latestNews[0].LinkUrl);
			PopupManager.Show(newsSceneModel);
		}
	}

	public void show()
	{
		int inboxCount = Singleton<UserProfileManager>.Instance.UserProfile.GiftInbox.Count;
		InboxNotification.text = string.Format("{0}", inboxCount);
		// The badge is hidden when the inbox is empty.
		InboxNotification.gameObject.SetActive((inboxCount > 0));

        SocialButtonLabel.text = FB.IsLoggedIn ? "INVITE\nFRIENDS" : "FACEBOOK\nCONNECT";

		mainBackButton.enabled = false;
		fade.SetActive(true);
		showing = true;
		gameObject.SetActive(true);

		GetComponent<UIPanel>().alpha = 0;
		transform.localScale = Vector3.one;
        if (alphaTween != null) {
            alphaTween.Kill();
        }
        if (scaleTween != null) {
            scaleTween.Kill();
        }
        alphaTween = HOTween.To(GetComponent<UIPanel>(), 0.3f, "alpha", 1.0f);
        // From animates the scale from 1.1 back to the value of one set above, so the menu settles
        // inward.
        scaleTween = HOTween.From(transform, 0.3f, "localScale", Vector3.one * 1.1f);

	}

	public void hide()
	{	
		showing = false;
		// An inactive object can't start coroutines, so then only the flag changes.
		if(gameObject.activeSelf) StartCoroutine(hideInternal());
	}

	IEnumerator hideInternal()
	{
		fade.SetActive(false);	
		mainBackButton.enabled = true;

        if (alphaTween != null) {
            alphaTween.Kill();
        }
        if (scaleTween != null) {
            scaleTween.Kill();
        }

        alphaTween = HOTween.To(GetComponent<UIPanel>(), 0.2f, "alpha", 0f);
        scaleTween = HOTween.To(transform, 0.2f, "localScale", Vector3.one * 1.1f);


		// The 0.5 second wait outlasts the 0.2 second tweens before the object is switched off.
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(showing);
	}

	public void OnBackButton()
	{
		hide();
	}

	public void InventoryButtonPressed()
	{
		hide();

		InventorySceneModel sceneModel = new InventorySceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.Inventory, sceneModel, true);
	}
}
