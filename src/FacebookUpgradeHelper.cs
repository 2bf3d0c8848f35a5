/*
 * Logs the player into Facebook, reads their Graph profile and sends it to the Ixdalor
 * account-upgrade call. When that call succeeds, it registers the access token with the game
 * server and shows a thank-you popup. AttemptFacebookUpgrade is a coroutine: the nested callbacks
 * only set a shared done flag, and the coroutine yields once per frame until that flag is set. A
 * caller that yields on it therefore resumes after the chain ends. A Graph error or a failed
 * upgrade also logs the player out of Facebook.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook;
using LitJson;
using ThriftProtocol;
using UnityEngine;

public class FacebookUpgradeHelper
{
	public static IEnumerator AttemptFacebookUpgrade()
	{	
		// Captured by the nested callbacks; it is the only signal that lets the polling loop at
		// the end exit.
		bool done = false;
		FB.Login( "email", ( FBResult result ) =>
		{
			if ( FB.IsLoggedIn )
			{
				string id = UserProfileManager.Instance.UserProfile.UserStats.FacebookId;
				
				 JsonData facebookProfile = null;
				
				Dictionary<string,string> query = new Dictionary<string, string>(){ { "fields", "picture,id,first_name,last_name" } };
				FB.API( "/me", Facebook.HttpMethod.GET, delegate( FBResult resultGraph )
				{
					if ( resultGraph.Error != null )
					{
						Log.Error( resultGraph.Error );
						FB.Logout();
						done = true;
					}
					else
					{
						facebookProfile = JsonMapper.ToObject( resultGraph.Text );
           
						string facebookId 		= (string)facebookProfile["id"];
						string facebookFirstName 	= (string)facebookProfile["first_name"];
						string facebookLastName 	= (string)facebookProfile["last_name"];
						string imageUrl 			= (string)facebookProfile["picture"][ "data" ][ "url" ];
						string facebookToken		= FB.AccessToken;

						// Keys and values are matched by position, so an entry added to one list
						// needs its partner at the same index in the other.
						List<string> upgradeData 	= new List<string>{ "UPGRADE_TYPE", "FACEBOOK_ID", "FACEBOOK_TOKEN", "FIRST_NAME", "LAST_NAME", "PHOTO" };
						List<string> upgradeValue 	= new List<string>{ "facebook", facebookId, facebookToken, facebookFirstName, facebookLastName, imageUrl };
						
						Ixdalor.Auth.executeUserUpgradeWithParams( upgradeData, upgradeValue, ( Ixdalor.CancelableAPIStatus status, Ixdalor.Error error ) =>
						{
							if ( status== Ixdalor.CancelableAPIStatus.CancelableAPIStatusSuccess )
							{
								FacebookConnectRequest request = new FacebookConnectRequest();
								request.AccessToken = FB.AccessToken;
								SessionManager.Instance.FacebookConnect( request, (ThriftProtocol.Error serverError, FacebookConnectResponse response) =>
								{
									if ( serverError != null )
									{
										Debug.LogError( serverError );
									}
									else
									{
										ShowThankYouDialog();
									}
									done = true;
								} );
							}
							else
							{
								FB.Logout();
								Debug.LogError( "Mobage Upgrade failed: " + error );
								done = true;
							}
						} );
					}
				}, query );
			}
			else
			{
				done = true;
			}
		} );
		
		// Yielding 0 waits one frame per check; the loop ends only once a callback branch has set
		// done.
		while ( !done )
			yield return 0;
	}
	
	public static void ShowThankYouDialog()
	{
		StandardPopupDataModel popupModel = StandardPopupDataModel.Ok( "Thank you!", "Thanks for connecting to Facebook!  Check the Inbox for a reward!", StandardPopupDataModel.StandarPopupType.Normal );
		PopupManager.Show( popupModel );
	}
}
