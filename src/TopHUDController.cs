/*
 * Drives the top HUD labels for stars, gold, bank balance, gift count and energon, and sets the
 * background music volume. The labels start invisible and fade in once startup finishes and the
 * energon item is found. After that, each user profile update refreshes the labels and restarts
 * the energon countdown, and each balance event rewrites the hard currency label. The countdown is
 * a coroutine that estimates the seconds until energon is full from the item's max value and
 * recharge rate, ticking once per second. The volume, profile and balance subscriptions are
 * removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ChromeLib.MiniJSON;
using PrivetorUnity;

public class TopHUDController : MonoBehaviour 
{	
	public UILabel 					heading;
	public UILabel 					subHeading;
	public UILabel					starsLabel;
	public UILabel					hardCurrencyLabel;
	public UILabel					softCurrencyLabel;
	public OverlayMenuController 	overlayMenu;
	public BackButton				backButton;
	public UILabel 					notification;
	private long lastRechargeTime;
	public UITexture				transformersLogo;
	public	UISprite				energonMax;
	public UILabel					energonLabel;
	public UIProgressBar			energonProgressBar;
	public UILabel					energonTimer;
	ThriftDataModel.Item 			energonItem;
	UserProfileManager.UpdatedCallback updateFunction;
	MobagePurchaseManager.MobageBalanceUpdatedCallback balanceFunction;
	public AudioSource				backgroundMusicAudio;

		public void Awake()
	{
		// Alpha 0 hides the counters until UpdatePlayerInfo tweens them in over half a second.
		starsLabel.alpha = 0.0f;
		hardCurrencyLabel.alpha = 0.0f;
		softCurrencyLabel.alpha = 0.0f;
		Singleton<VolumeController>.Instance.RegisterVolumeController( SetVolume );
		MobagePlatform.addDashBoardListener(() => 
		{
			// Re-reads the bank balance when the dashboard reports back; the result reaches the
			// label through the balance event.
			MobagePurchaseManager.GetBankBalance( (result, balance, name) => {});
		});
	}
	public void Start()
	{
		// Setup waits for startup so the data model and profile are loaded before the energon item
		// is looked up by name.
		Singleton<StartupManager>.Instance.Callback( () => {
			energonItem = Singleton<DataModelManager>.Instance.DataModel.Items.Values.ToList().Find(x => {return x.Name == "energon";});
            if(energonItem != null)
            {
                UpdatePlayerInfo();
                RestartEnergonTimers();
            }
            else
            {
                Debug.LogError("No currency found for Energon in Items");
            }
			// Refreshes on every profile update, as above only when energonItem was found, since
			// UpdatePlayerInfo reads its MaxValue.
			updateFunction = (newUserProfile) => 
			{
				if(energonItem == null) return;
				UpdatePlayerInfo(); 
				RestartEnergonTimers();
			};
			Singleton<UserProfileManager>.Instance.Updated += updateFunction;
			balanceFunction = (int newBalance) =>
			{
				// N0 adds group separators, so 12345 shows as "12,345" under an English culture,
				// followed by the currency label.
				hardCurrencyLabel.text = newBalance.ToString("N0") + " " + "Mobacoin".text();
			};
			Singleton<MobagePurchaseManager>.Instance.MobageBalanceUpdated += balanceFunction;
			// This read raises the event just subscribed, filling the label with a fresh balance.
			MobagePurchaseManager.GetBankBalance( (result, balance, name) => {});});
	}
	
	void OnDestroy()
	{
		// Removing the handlers keeps the singletons from calling into this component after it is
		// destroyed.
		Singleton<VolumeController>.Instance.RemoveVolumeController( SetVolume );
		Singleton<UserProfileManager>.Instance.Updated -= updateFunction;
		Singleton<MobagePurchaseManager>.Instance.MobageBalanceUpdated -= balanceFunction;
	}

	public void SetVolume(float sfxVolume, float musicVolume)
	{
		backgroundMusicAudio.volume = musicVolume;
	}
	
	public void RestartEnergonTimers()
	{ 
		// Unity reports a destroyed component as equal to null, so late profile callbacks return
		// here instead of touching destroyed labels.
		if(this == null)
		{
			return;
		}
		// Stops any earlier countdown so only one timer coroutine updates the energon labels.
		StopAllCoroutines();
		StartCoroutine(EnergonTimer(energonItem));
	}
	
	public void UpdatePlayerInfo()
	{
		if(this == null)
		{
			return;
		}
        Holoville.HOTween.HOTween.To(starsLabel,0.5f,"alpha",1.0f);
		Holoville.HOTween.HOTween.To(hardCurrencyLabel,0.5f,"alpha",1.0f);
		Holoville.HOTween.HOTween.To(softCurrencyLabel,0.5f,"alpha",1.0f);
		starsLabel.text = Singleton<UserProfileManager>.Instance.UserProfile.CurrentStars().ToString("N0");
		softCurrencyLabel.text = Singleton<UserProfileManager>.Instance.UserProfile.CurrentGold().ToString("N0");
		energonProgressBar.value = PlayerInventory.GetNormalizedCurrentEnergon(energonItem);
		energonLabel.text = Singleton<UserProfileManager>.Instance.UserProfile.CurrentEnergon(energonItem).ToString("N0") + "/" + energonItem.MaxValue.ToString("N0");
		// Reads the cached Balance, which is still 0 if no balance read has finished yet.
		hardCurrencyLabel.text = MobagePurchaseManager.Balance.ToString ("N0") + " " + ("Mobacoin".text()); 
		int count = Singleton<UserProfileManager>.Instance.UserProfile.GiftInbox.Count;
		notification.gameObject.SetActive(count > 0);
		notification.text = string.Format("{0}", count);
	}
	
	public IEnumerator EnergonTimer(ThriftDataModel.Item energon)
	{
		// Seconds until full are the missing energon times RechargeRate/1000. With max 100,
		// current 90 and RechargeRate 30000, that is 10 * 30 = 300 seconds, shown as 00:05:00.
		float timeRemaining = ((float)energonItem.MaxValue - Singleton<UserProfileManager>.Instance.UserProfile.CurrentEnergon(energonItem))*(energonItem.RechargeRate/1000f);            
		if(timeRemaining > 0f)
		{
			energonTimer.gameObject.SetActive(true);
			float timeGap = 1.0f;
			int hours = 0;
			int mins = 0;
			int sec = 0;
			// The remaining time is counted down locally, one second per pass; a profile update
			// restarts the coroutine with a fresh estimate.
			while(timeRemaining >= 0f)
			{
				sec = ((int)(timeRemaining)%60);
				mins = ((int)(timeRemaining/60)%60);
				hours = ((int)(timeRemaining/3600)%60);
				// At 00:00:00 the timer is hidden, and the loop ends after the next decrement
				// takes the value below zero.
				if(hours <= 0 && mins <= 0 && sec <= 0)
					energonTimer.gameObject.SetActive(false);
				energonTimer.text = hours.ToString("D2")+":"+mins.ToString("D2")+":"+sec.ToString("D2");
				energonProgressBar.value = PlayerInventory.GetNormalizedCurrentEnergon(energonItem);
				energonLabel.text = Singleton<UserProfileManager>.Instance.UserProfile.CurrentEnergon(energonItem).ToString("N0") + "/" + energonItem.MaxValue.ToString("N0");
				yield return new WaitForSeconds(timeGap);
				timeRemaining = timeRemaining - timeGap;
			}               
		}
		energonTimer.gameObject.SetActive(false);
	}
	
	public void OnMenuButton()
	{
		overlayMenu.show();
	}

	public void OnAddCurrencyButton()
	{
		// Opens the bank screen with an empty close handler.
		MobageService.showBankUI(() => {});
	}
}
