using System.Collections;

/// <summary>
/// Holds the player's profile as the game server last sent it. The request layer sets it from every answer that
/// carries one, before that answer's callback runs, and each setting raises Updated.
/// </summary>
public class UserProfileManager : Singleton<UserProfileManager>
{
	public delegate void UpdatedCallback(ThriftProtocol.UserProfile newUserProfile);
	
	public event UpdatedCallback Updated;
	
	private ThriftProtocol.UserProfile userProfile = null;
	
	public ThriftProtocol.UserProfile UserProfile
	{
		get { return userProfile; }
		set {
			userProfile = value;
			if(Updated != null) {
				Updated(userProfile);
			}
		}
	}
	
	/// <summary>
	/// Forgets the profile, at the start of each connect attempt. Listeners stay subscribed.
	/// </summary>
	public void Init()
	{
		userProfile = null;
	}
	
	/// <summary>
	/// Waits, a frame at a time, until a profile has arrived.
	/// </summary>
	public IEnumerator WaitForUserProfile()
	{
		while(userProfile == null) {
			yield return 0;
		}
	}
}
