using UnityEngine;

/// <summary>
/// Brings the player's profile up to date from the game server whenever the game comes back from the
/// background, since energon refills and gifts arrive while it is away. The request layer stores the
/// profile from the answer and raises UserProfileManager.Updated, so the HUD follows by itself.
/// </summary>
public class SyncGameData : Singleton<SyncGameData>
{
	void OnApplicationPause(bool pauseStatus)
	{
		// Nothing to refresh before the first connection has authorized a session.
		if(pauseStatus || SessionManager.Inventory == null) {
			return;
		}
		Singleton<SessionManager>.Instance.RefreshUserProfile(
			new ThriftProtocol.GetRequest(),
			delegate(ThriftProtocol.Error error, ThriftProtocol.UserProfileResponse response) {
				if(error != null) {
					Log.Warning("SyncGameData: profile refresh failed: {0}", error.ErrorString);
				}
			}
		);
	}
}
