/*
 * Drives the login screen: it waits for the shared data model, shows the reward for the "fbLogin"
 * campaign gift, and offers three login paths that all end in
 * Ixdalor.SocialService.executeLoginWithParams. Each path disables the buttons first, and on
 * success sets MobageLoginSucceeded on SessionManager and pops this scene. SetButtonsEnabled and
 * its coroutine share the buttonsEnabled flag, so the most recent request decides the final state
 * of the buttons and the loading blocker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class LoginSceneController : SceneControllerBase
{
	public GameObject loadingBlocker;
	public ButtonController[] buttons;
	
	public ItemIcon rewardIcon;
	public UILabel rewardCountLabel;

	private bool buttonsEnabled = true;
	
	private void Start() 
	{
		Singleton<StartupManager>.Instantiate();
		StartCoroutine(StartInternal());
	}
	
	private IEnumerator StartInternal()
	{
		var dataModel = DataModelManager.Instance.DataModel;
		// Polls once per frame until DataModelManager has a model; nothing below runs before that.
		while(dataModel == null)
		{
			yield return 0;
			dataModel = DataModelManager.Instance.DataModel;
		}
		
		// Look up reward information
		var loginGift = dataModel.CampaignGifts["fbLogin"][0];
		var productType = loginGift.ProductType;
		var productId = loginGift.ProductId;
		string assetName = null;
		int bundleId = 0;
		// Each product type reads its thumbnail and bundle from a different table; Currency and
		// Boost both come from Items. A type not listed leaves assetName null and bundleId 0 for
		// setIcon.
		switch(productType)
		{
			case ThriftProtocol.ItemType.Armor:
			{
				var armor = dataModel.Armor[productId];
				assetName = armor.ThumbnailAsset;
				bundleId = dataModel.GetArmorBundleId(armor);
			}
			break;
			
			case ThriftProtocol.ItemType.MeleeWeapon:
			{
				var meleeWeapon = dataModel.WeaponsMelee[productId];
				assetName = meleeWeapon.ThumbnailAsset;
				bundleId = dataModel.GetMeleeWeaponBundleId(meleeWeapon);
			}
			break;
			
			case ThriftProtocol.ItemType.RangedWeapon:
			{
				var rangedWeapon = dataModel.WeaponsRanged[productId];
				assetName = rangedWeapon.ThumbnailAsset;
				bundleId = dataModel.GetRangedWeaponBundleId(rangedWeapon);
			}
			break;
			
			case ThriftProtocol.ItemType.Currency:
			case ThriftProtocol.ItemType.Boost:
			{
				var item = dataModel.Items[productId];
				assetName = item.AssetName;
				bundleId = dataModel.GetItemBundleId(item);
			}
			break;
			
			case ThriftProtocol.ItemType.Character:
			{
				var character = dataModel.Characters[productId];
				assetName = character.Portrait;
				bundleId = dataModel.GetPortraitBundleId(character);
			}
			break;
		}
		
		// Update reward
		rewardIcon.setIcon(assetName, bundleId);
		// With a quantity of 1 or less, the label keeps whatever text it already has.
		if(loginGift.Quantity > 1) {
			rewardCountLabel.text = string.Format("LOGIN AND GET {0}", loginGift.Quantity);
		}
	}
	
	public void OnFacebookLogin() 
	{
		SetButtonsEnabled(false);
        // The SDK is asked for the email permission; if the player ends up not logged in, the
        // buttons are simply re-enabled.
        FB.Login("email", delegate(FBResult result) 
        {
            if (FB.IsLoggedIn) 
            {
				SetButtonsEnabled(false);
				
				// Limits the Graph API /me response to the four fields read below, including the
				// nested picture URL.
				var fbLoginParams = new Dictionary<string, string>{{"fields", "picture,id,first_name,last_name"}};
	            FB.API("/me", 
						Facebook.HttpMethod.GET, 
						delegate(FBResult resultGraph) 
						{
							if(resultGraph.Error != null)
							{
								Log.Error(resultGraph.Error);
								Singleton<SessionManager>.Instance.MobageLoginFailed = true;
							}
							else
							{
								JsonData facebookProfile = JsonMapper.ToObject(resultGraph.Text);
								string id = (string)facebookProfile["id"];
								string firstName = (string)facebookProfile["first_name"];
								string lastName = (string)facebookProfile["last_name"];
								string url = (string)facebookProfile["picture"]["data"]["url"];
	                
								// keys and values are paired by index, so both lists must keep the
								// same order and length.
								var keys = new List<string>{"LOGIN_TYPE","FACEBOOK_ID", "FACEBOOK_TOKEN", "FIRST_NAME", "LAST_NAME", "PHOTO"};
								var values = new List<string>{"facebook",id, FB.AccessToken, firstName, lastName, url}; 
								Ixdalor.SocialService.executeLoginWithParams(keys, values, (status, error) => 
					                {
						                if(status == Ixdalor.CancelableAPIStatus.CancelableAPIStatusSuccess)
						                {
											Singleton<SessionManager>.Instance.MobageLoginSucceeded = true; 
											SceneTransitionManager.PopScene();
						                }
						                else
						                {
											Singleton<SessionManager>.Instance.MobageLoginFailed = true; 
						                }
										SetButtonsEnabled(true);
					                });
							}
						},
						fbLoginParams);
            } 
			else 
			{
				SetButtonsEnabled(true);
            }
        });
	}

	public void OnSkipLogin() 
	{
		SetButtonsEnabled(false);
		var keys = new List<string>{"LOGIN_TYPE"};
		var values = new List<string>{"guest"}; 
		// A status that is neither success nor error re-enables the buttons without setting
		// MobageLoginFailed; success returns early, so the buttons stay disabled while the scene
		// pops.
		Ixdalor.SocialService.executeLoginWithParams(keys, values, (status, error) => 
            {
                if(status == Ixdalor.CancelableAPIStatus.CancelableAPIStatusSuccess)
                {
					Singleton<SessionManager>.Instance.MobageLoginSucceeded = true; 
					SceneTransitionManager.PopScene();
					return;
                }
                else if(status == Ixdalor.CancelableAPIStatus.CancelableAPIStatusError)
                {
					Singleton<SessionManager>.Instance.MobageLoginFailed = true; 
                }
				SetButtonsEnabled(true);
            });
	}

	public void OnMobageLogin() 
	{
		SetButtonsEnabled(false);
		var keys = new List<string>{"LOGIN_TYPE"};
		var values = new List<string>{"mobage"}; 
		// Same status handling as OnSkipLogin; only the LOGIN_TYPE value differs.
		Ixdalor.SocialService.executeLoginWithParams(keys, values, (status, error) => 
            {
                if(status == Ixdalor.CancelableAPIStatus.CancelableAPIStatusSuccess)
                {
					Singleton<SessionManager>.Instance.MobageLoginSucceeded = true; 
					SceneTransitionManager.PopScene();
					return;
                }
                else if(status == Ixdalor.CancelableAPIStatus.CancelableAPIStatusError)
                {
					Singleton<SessionManager>.Instance.MobageLoginFailed = true; 
                }
				SetButtonsEnabled(true);
            });
	}

	public void OnTermsOfService()
	{
        Application.OpenURL("http://app.mobage.com/terms");
	}

	public void OnPrivacyPolicy()
	{
        Application.OpenURL("http://app.mobage.com/privacy");
	}

	private void SetButtonsEnabled(bool enabled)
	{
		buttonsEnabled = enabled;
		StartCoroutine(SetButtonsEnabledInternal(enabled));
	}

	private IEnumerator SetButtonsEnabledInternal(bool enabled)
	{
		// Enabling waits half a second, while disabling applies at once. The check below then
		// drops a stale request: if enable is called at 0.0s and disable at 0.2s, the disable
		// takes effect at 0.2s, and the enable coroutine finds buttonsEnabled false at 0.5s and
		// does nothing.
		if (enabled) {
			yield return new WaitForSeconds(0.5f);
		}

		if (buttonsEnabled == enabled) {
			loadingBlocker.SetActive(!enabled);
			foreach (ButtonController button in buttons) {
				button.Enable(enabled);
			}
		}
	}
	
	public void OnApplicationPause(bool paused) 
	{
		// Pausing disables the buttons; resuming enables them after the half-second delay.
		SetButtonsEnabled(!paused);
	}
	
	public void OnBackButton() 
	{
		BackButton.ConfirmQuitApplication();
	}

}
