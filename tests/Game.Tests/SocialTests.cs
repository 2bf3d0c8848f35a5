using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ServerStandIn;
using ThriftProtocol;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>A log server on a free local port that keeps the analytics events posted to it.</summary>
sealed class LogServer : IDisposable
{
	/// <summary>
	/// Serves the single URL prefix chosen in the constructor. Dispose closes it, which also ends
	/// the reader thread.
	/// </summary>
	readonly HttpListener listener = new HttpListener();
	/// <summary>
	/// Written by the listener thread and read by the test thread, so every access locks on the
	/// list itself.
	/// </summary>
	readonly List<string> events = new List<string>();
	public readonly string Url;

	public LogServer()
	{
		// Binding port 0 lets the operating system pick a free port. The probe reads that port and
		// then stops, releasing it for HttpListener.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add(Url + "/");
		listener.Start();
		// A background thread, so it cannot keep the test process alive. Once the listener is
		// closed, GetContext throws and the empty catch ends the loop.
		new Thread(() => {
			try {
				while (true) {
					HttpListenerContext context = listener.GetContext();
					// The request body is read as a URL-encoded form. Only its event_name and
					// payload_text fields are kept.
					var form = System.Web.HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
					// Each event is stored as the request path, the event name and the payload
					// joined by spaces, for example "/log2db FacebookRequestSent_NewUser" followed
					// by the payload. The invite test matches that prefix.
					lock (events) events.Add(context.Request.Url.AbsolutePath + " " + form["event_name"] + " " + form["payload_text"]);
					context.Response.Close();
				}
			} catch (Exception) { }
		}) { IsBackground = true }.Start();
	}

	/// <summary>
	/// Returns a copy taken under the lock, so callers can enumerate it while the thread keeps
	/// adding.
	/// </summary>
	public string[] Events { get { lock (events) return events.ToArray(); } }

	/// <summary>
	/// Closing the listener makes the blocked GetContext throw, which stops the reader thread.
	/// </summary>
	public void Dispose() { listener.Close(); }
}

/// <summary>The inbox, Facebook, friend invites, settings, reminders and analytics, through the host's scenes and
/// the game-server stand-in.</summary>
public class SocialTests : ServerTestBase
{
	/// <summary>
	/// Captured when the object is built so that Dispose can restore the setting after a test
	/// points it at a LogServer.
	/// </summary>
	readonly string configuredLogServer = AppConfig.logServer;

	public SocialTests()
	{
		// Logged out before signing in and again in Dispose, so each test begins without a
		// Facebook login. Connect then loads Profile before the test body runs.
		FB.Logout();
		SignInAsGuest();
		Connect();
	}

	public override void Dispose()
	{
		FB.Logout();
		AppConfig.logServer = configuredLogServer;
		base.Dispose();
	}

	/// <summary>
	/// Pushes the scene and plays one second. It then requires that scene to be the current one, so
	/// a failed transition fails here rather than in a later lookup.
	/// </summary>
	static void Open(SceneRegistry.Scene scene)
	{
		SceneTransitionManagerHelper.PushToScene(scene, null, true);
		Player.RunFor(1f);
		Assert.Equal(scene, SceneTransitionManager.GetCurrentScene());
	}

	static void RunToEnd(IEnumerator routine)
	{
		bool done = false;
		// The routine runs on SessionManager's instance as its coroutine host. Then sets the flag
		// only after the routine's last step, and the test fails if that takes longer than five
		// seconds.
		Singleton<SessionManager>.Instance.StartCoroutine(Then(routine, () => done = true));
		Assert.True(Player.RunUntil(() => done, 5f));
	}

	static IEnumerator Then(IEnumerator routine, Action done)
	{
		yield return Singleton<SessionManager>.Instance.StartCoroutine(routine);
		done();
	}

	static string PopupTitle()
	{
		Player.RunFor(0.5f);
		// Returns null when no popup is open. Otherwise it casts the top model to
		// StandardPopupDataModel, which throws if another popup type is on top.
		return PopupManager.PopupCount > 0 ? ((StandardPopupDataModel)PopupManager.CurrentPopupDM).title : null;
	}

	[Fact]
	public void ClaimingAGiftGrantsItsItemAndRemovesItsRowAndAnEmptyInboxKeepsThePlaceholder()
	{
		Open(SceneRegistry.Scene.Inbox);
		// Before any gift exists, the inbox shows the EmptyInboxItem placeholder and no
		// InboxItemController rows.
		Assert.NotNull(GameObject.Find("EmptyInboxItem"));
		Assert.Null(Object.FindObjectOfType<InboxItemController>());

		server.GiveGift("Welcome back", "A gift for you", ItemType.Currency, DataModelContent.Synergon, 5);
		// Sets the second gift's expiry one second before the server's current time, so it is
		// listed but already expired.
		server.GiveGift("Old gift", "Too late", ItemType.Currency, DataModelContent.Credits, 100).ExpireAt = Server.NowMs() - 1000;
		// Sync brings the new gifts into the game's profile. Reopening the inbox then builds its
		// rows from that profile.
		Sync(5f);
		Open(SceneRegistry.Scene.Inbox);
		Assert.Null(GameObject.Find("EmptyInboxItem"));
		InboxItemController[] rows = Object.FindObjectsOfType<InboxItemController>();
		// FindObjectsOfType returns rows in no set order, so the titles are sorted before being
		// compared.
		Assert.Equal(new[] { "Old gift", "Welcome back" }, rows.Select(r => r.GiftTitle.text).OrderBy(t => t));
		InboxItemController row = rows.Single(r => r.GiftTitle.text == "Welcome back");
		Assert.Equal("Synergon x5", row.ItemNameQuantityLabel.text);
		Assert.Equal("Received Today", row.DateLabel.text);
		Assert.Equal("Expires in  29 days", row.ExpireLabel.text);

		int synergon = Profile.GetCurrencyCount("synergon");
		row.OnClaim();
		// A destroyed Unity object compares equal to null through UnityEngine.Object's ==
		// operator, so this waits for the claimed row to be removed.
		Assert.True(Player.RunUntil(() => row == null, 5f));
		Assert.Equal(synergon + 5, Profile.GetCurrencyCount("synergon"));
		// The single gift left in the profile is the expired one.
		Assert.Single(Profile.GiftInbox);

		// The expired gift is refused: its row stays with its button disabled, and nothing is granted.
		int credits = Profile.GetCurrencyCount("credits");
		InboxItemController old = Object.FindObjectOfType<InboxItemController>();
		old.OnClaim();
		Player.RunFor(1f);
		Assert.NotNull(old);
		Assert.False(old.ClaimButtonController.IsEnabled());
		// The server's balance is compared because a refused claim must not grant anything on the
		// server.
		Assert.Equal(credits, server.Profile.GetCurrencyCount("credits"));
	}

	[Fact]
	public void AFacebookConnectPutsTheLoginRewardInTheInboxAndACancelledLoginChangesNothing()
	{
		// The first upgrade attempt's login is cancelled. The checks that follow show that no
		// popup, gift or Facebook id results.
		FB.CancelNextLogin = true;
		RunToEnd(FacebookUpgradeHelper.AttemptFacebookUpgrade());
		Assert.False(FB.IsLoggedIn);
		Assert.Null(PopupTitle());
		Assert.Empty(Profile.GiftInbox);
		Assert.Null(server.Profile.UserStats.FacebookId);

		// The second attempt, which is not cancelled, links the account. It adds one Synergon gift
		// of 10 to the inbox and shows the "Thank you!" popup.
		RunToEnd(FacebookUpgradeHelper.AttemptFacebookUpgrade());
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("Thank you!", PopupTitle());
		Assert.Equal(FB.UserId, Profile.UserStats.FacebookId);
		Gift reward = Assert.Single(Profile.GiftInbox.Values);
		Assert.Equal(DataModelContent.Synergon, reward.ItemId);
		Assert.Equal(10, reward.Quantity);
	}

	[Fact]
	public void AFacebookSignInMakesANewPlayerLinkedToFacebookWithTheLoginReward()
	{
		// Signing out and restarting makes the startup stop at the Login scene, where the Facebook
		// button is pressed instead of skipping.
		MobageStandIn.Account.SignOut();
		Singleton<StartupManager>.Instance.Restart();
		Assert.True(Player.RunUntil(() => GameObject.Find("Login") != null, 10f));
		GameObject.Find("Login").SendMessage("OnFacebookLogin");
		Assert.True(Player.RunUntil(() => Profile != null, 10f));
		Assert.Equal("Thank you!", PopupTitle());
		Assert.Equal(FB.UserId, Profile.UserStats.FacebookId);
		Assert.Equal(DataModelContent.Synergon, Assert.Single(Profile.GiftInbox.Values).ItemId);
	}

	[Fact]
	public void AnInviteSendsTheChosenFriendsToTheServerAndToAnalyticsAndEarnsTheReferralRewardAndAClosedDialogSendsNothing()
	{
		using (LogServer log = new LogServer()) {
			// The log URL is set before the invite scene opens, so the analytics posts from the
			// invite go to this LogServer.
			AppConfig.logServer = log.Url;
			Open(SceneRegistry.Scene.FriendInvite);
			FB.Login("email", result => { });
			FB.CancelNextRequest = true;
			GameObject.Find("FriendInvite").GetComponent<FacebookInviteButtonController>().OnFacebookInvite();
			Player.RunFor(1f);
			Assert.Empty(Profile.GiftInbox);

			Transform list = GameObject.Find("ScrollView").transform;
			Assert.Equal(new[] { "Refer 1 friend", "Refer 5 friends" },
				list.Cast<Transform>().Select(t => t.GetComponent<RewardItemController>().TitleLabel.text));
			RewardItemController first = list.GetChild(0).GetComponent<RewardItemController>();
			Assert.Equal("x500", first.AmountLabel.text);
			// The test waits for the reward's icon texture to load, and then checks that Claimed
			// is hidden before OnClaim and shown after it.
			Assert.True(Player.RunUntil(() => first.GetComponentInChildren<UITexture>().mainTexture != null, 2f));
			Assert.False(first.Claimed.activeSelf);
			first.OnClaim();
			Assert.True(first.Claimed.activeSelf);

			// This invite is not cancelled. The referral reward of 500 Credits reaches the inbox
			// through the server.
			GameObject.Find("FriendInvite").GetComponent<FacebookInviteButtonController>().OnFacebookInvite();
			Assert.True(Player.RunUntil(() => Profile.GiftInbox.Count == 1, 5f));
			Gift reward = Profile.GiftInbox.Values.Single();
			Assert.Equal(DataModelContent.Credits, reward.ItemId);
			Assert.Equal(500, reward.Quantity);

			Assert.True(Player.RunUntil(() => log.Events.Length >= 2, 5f));
			// Only new-user request events are kept. The two expected ids are checked over both
			// payloads joined, so their order does not matter.
			string[] sent = log.Events.Where(e => e.StartsWith("/log2db FacebookRequestSent_NewUser ")).ToArray();
			Assert.Equal(2, sent.Length);
			Assert.Contains("100000000000002", sent[0] + sent[1]);
			Assert.Contains("100000000000003", sent[0] + sent[1]);
		}
	}

	[Fact]
	public void AGearOrCharacterInviteRewardIsNamedFromItsOwnTableAndWithoutAnInviteCampaignTheScreenOpensWithNoRewards()
	{
		ThriftDataModel.DataModel model = Singleton<DataModelManager>.Instance.DataModel;
		// Adds an armor gift and a character gift to the invite1 campaign. Their names come from
		// their own tables, shown after the Credits and Evolution core rows.
		model.CampaignGifts["invite1"].Add(new ThriftDataModel.CampaignGift(4, ItemType.Armor, 1, 10));
		model.CampaignGifts["invite1"].Add(new ThriftDataModel.CampaignGift(2, ItemType.Character, 1, 20));
		Open(SceneRegistry.Scene.FriendInvite);
		Assert.Equal(new[] { "Credits", "Evolution core", "Prime armor", "Bruiser" },
			GameObject.Find("ScrollView").transform.Cast<Transform>().Select(t => t.GetComponent<RewardItemController>().NameLabel.text));

		// With the campaign removed, the test opens Settings first so that FriendInvite is opened
		// afresh. Exceptions logged during that open are collected and must be none.
		model.GiftingCampaigns.Remove("invite1");
		Open(SceneRegistry.Scene.Settings);
		List<string> errors = new List<string>();
		Application.RegisterLogCallback((text, trace, type) => { if (type == LogType.Exception) errors.Add(text); });
		Open(SceneRegistry.Scene.FriendInvite);
		Assert.Empty(errors);
		Assert.Empty(GameObject.Find("ScrollView").transform.Cast<Transform>());
		Assert.Contains("heading: FRIENDS", Program.ScreenText());
	}

	[Fact]
	public void TheVolumesSetInSettingsAreMutedWhileThePlatformUIShowsAndAppliedAfterARestart()
	{
		// Push notifications are saved as off before Settings opens, so its checkbox must start
		// unchecked.
		PlayerPrefs.SetInt(Constants.PlayerPrefKeys.PushNotification, 0);
		Open(SceneRegistry.Scene.Settings);
		SettingsSceneController settings = Object.FindObjectOfType<SettingsSceneController>();
		AudioSource music = Object.FindObjectOfType<TopHUDController>().backgroundMusicAudio;
		Assert.Equal(1f, settings.MusicSlider.value);
		settings.MusicSlider.value = 0.5f;
		settings.SoundSlider.value = 0.25f;
		// Setting the music slider to 0.5 moves the top HUD's background music to the same volume
		// at once.
		Assert.Equal(0.5f, music.volume);

		// While the platform UI reports visible, the music is muted to 0. Hiding it restores the
		// slider's 0.5.
		Ixdalor.Mobage.NotifyMobageUIVisible(new Ixdalor.IxdalorUIVisibleNotification { visible = true });
		Assert.Equal(0f, music.volume);
		Ixdalor.Mobage.NotifyMobageUIVisible(new Ixdalor.IxdalorUIVisibleNotification { visible = false });
		Assert.Equal(0.5f, music.volume);

		// Notifications saved off: the checkbox starts off, and the first tap turns them on again.
		Assert.False(settings.NotificationCheckbox.value);
		settings.NotificationCheckbox.SendMessage("OnClick");
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.PlayerPrefKeys.PushNotification));

		// After the engine reset, with the same data path restored, a new UISceneAudioController
		// must start with the 0.25 sound volume set through the slider.
		Player.Reset();
		Player.PersistentDataPath = TempFolder;
		Assert.Equal(0.25f, Make<UISceneAudioController>().GeneralAudio.volume);
	}

	[Fact]
	public void PausingSchedulesTheRemindersAndResumingCancelsThem()
	{
		// Clears earlier notifications so that Scheduled holds only what pausing adds.
		ELANManager.CancelAllNotifications();
		Player.Pause(true);
		ELANManager.Notification reminder = Assert.Single(ELANManager.Scheduled);
		Assert.Equal(server.DataModel.LocalNotifications[0].Description, reminder.Message);
		// The data model gives the delay in minutes and the scheduled reminder holds seconds. For
		// example, 30 minutes becomes 1800 seconds.
		Assert.Equal(server.DataModel.LocalNotifications[0].TimeAfterLastPlay * 60, reminder.DelaySeconds);
		Player.Pause(false);
		Assert.Empty(ELANManager.Scheduled);
	}
}
