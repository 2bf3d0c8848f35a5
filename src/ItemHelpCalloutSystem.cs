/*
 * Shows an item's help popup only the first time that item's Name is seen. Seen names are
 * remembered in one PlayerPrefs string joined by ':'. ResetTutorial deletes that key so every
 * popup can show again. ShowPopup loads the item's asset into a temporary PrefabProxy and keeps a
 * minimum delay. It then shows the thumbnail popup and destroys the temporary holder.
 */
using System;
using System.Collections;
using UnityEngine;

public class ItemHelpCalloutSystem : Singleton<ItemHelpCalloutSystem>
{
	private const char splitKey = ':';

	public void DisplayHelpPopupIfFirstTime(ThriftDataModel.Item item, Action onShow = null, Action onClose = null, float showAfterTime = 0)
	{
		bool firstTime;
		string[] stringSplit;
		string seenList;
		if (!PlayerPrefs.HasKey(Constants.PlayerPrefKeys.ItemHelpCallout))
		{
			PlayerPrefs.SetString(Constants.PlayerPrefKeys.ItemHelpCallout, string.Empty);
		}
		stringSplit = PlayerPrefs.GetString(Constants.PlayerPrefKeys.ItemHelpCallout).Split(splitKey);
		// Exact match per name: after "stars" and "credits" the stored string is ":stars:credits",
		// which splits into "", "stars" and "credits".
		firstTime = Array.Find(stringSplit, x => x == item.Name) == null;
		if (firstTime)
		{
			// The item is recorded as seen before its popup appears.
			seenList = PlayerPrefs.GetString(Constants.PlayerPrefKeys.ItemHelpCallout) + splitKey + item.Name;
			PlayerPrefs.SetString(Constants.PlayerPrefKeys.ItemHelpCallout, seenList);
			this.StartCoroutine(this.ShowPopup(item, onShow, onClose, showAfterTime));
		}
	}

	public void ResetTutorial()
	{
		if (PlayerPrefs.HasKey(Constants.PlayerPrefKeys.ItemHelpCallout) == true)
		{
			PlayerPrefs.DeleteKey(Constants.PlayerPrefKeys.ItemHelpCallout);
		}
	}

	private IEnumerator ShowPopup(ThriftDataModel.Item item, Action onShow, Action onClose, float showAfterTime)
	{
		GameObject holder;
		PrefabProxy proxy;
		float startTime;
		TexturedPopupSceneModel model;
		holder = new GameObject();
		proxy = holder.AddComponent<PrefabProxy>();
		holder.transform.parent = transform;
		if (onShow != null)
		{
			// onShow runs before the asset load, so a caller's lock is held through loading as
			// well.
			onShow();
		}
		startTime = RealTime.time;
		yield return null;
		yield return StartCoroutine(proxy.ChangeAssetCoroutine(item.AssetName, Singleton<DataModelManager>.Instance.DataModel.GetItemBundleId(item)));
		// Load time counts toward the delay: with showAfterTime 2 and a 0.5 s load, it waits about
		// 1.5 s more.
		if (RealTime.time - startTime < showAfterTime)
		{
			yield return new WaitForSeconds(showAfterTime - (RealTime.time - startTime));
		}
		model = TexturedPopupSceneModel.OkWithTexture(proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail, item.DisplayName, item.Description, onClose);
		PopupManager.Show(model);
		UnityEngine.Object.Destroy(holder);
	}
}
