/// <summary>
/// Tells the player that the game could not reach its server. The connect sequence shows it after each failed
/// attempt and tries again on its own a little later; it closes once the player's profile arrives.
/// </summary>
public class AssetBundleDownloadError : Singleton<AssetBundleDownloadError>
{
	private static StandardPopupDataModel popup = null;
	
	private void Awake()
	{
		Singleton<UserProfileManager>.Instance.Updated += delegate { PopupManager.Hide(popup); };
	}
	
	/// <summary>
	/// The popup of an earlier attempt is closed first, so retries don't stack them.
	/// </summary>
	public static void ShowAssetBundleDownloadErrorPopup()
	{
		if(popup != null) {
			PopupManager.Hide(popup);
		}
		popup = StandardPopupDataModel.NetworkErrorNonFatal(null);
		PopupManager.Show(popup);
	}
}
