using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ThriftDataModel;

/// <summary>
/// Keeps the game's asset bundles; the proxies load their assets through it. At startup PreloadOwnedAssets brings
/// in the bundles of what the player owns, a stage at a time in the order OpeningPreLoad shows them. After that the
/// remaining bundles come in the background, one at a time, held back while lockBackgroundDownloadsLazy is set.
/// </summary>
public class TF2AssetBundlePreLoader : Singleton<TF2AssetBundlePreLoader>
{
	public enum TF2AssetPreLoadStatus
	{
		Started,
		DoneCharacters,
		DoneMelee,
		DoneRanged,
		DoneTech,
		DoneDefaultGear,
		DoneMission
	}

	// Bundles are built with each release of the client; a new version makes the cache fetch them again.
	private const int bundleVersion = 1;

	/// <summary>
	/// Set while the game loads what it waits for, so that background downloads do not compete with it.
	/// </summary>
	public bool lockBackgroundDownloadsLazy;

	private Dictionary<int, AssetBundle> bundles = new Dictionary<int, AssetBundle>();
	private HashSet<int> loading = new HashSet<int>();
	// The last stage reached; -1 until preloading starts.
	private int reached = -1;

	public bool IsAssetPreLoaded(TF2AssetPreLoadStatus status)
	{
		return (int)status <= this.reached;
	}

	public IEnumerator PreloadOwnedAssets()
	{
		DataModel dataModel = DataModelManager.Instance.DataModel;
		ThriftProtocol.UserProfile profile = UserProfileManager.Instance.UserProfile;
		this.reached = (int)TF2AssetPreLoadStatus.Started;

		List<Character> characters = new List<Character>();
		List<int> ids = new List<int>();
		foreach (ThriftProtocol.Character owned in profile.Inventory.CharacterMap.Values)
		{
			Character character = dataModel.Characters[owned.DefinitionId];
			characters.Add(character);
			ids.Add(dataModel.GetCharacterBundleId(character));
			ids.Add(dataModel.GetPortraitBundleId(character));
		}
		yield return this.StartCoroutine(this.LoadStage(ids, TF2AssetPreLoadStatus.DoneCharacters));

		ids = new List<int>();
		foreach (ThriftProtocol.MeleeWeapon owned in profile.Inventory.MeleeWeaponMap.Values)
		{
			ids.Add(dataModel.GetMeleeWeaponBundleId(dataModel.WeaponsMelee[owned.DefinitionId]));
		}
		yield return this.StartCoroutine(this.LoadStage(ids, TF2AssetPreLoadStatus.DoneMelee));

		ids = new List<int>();
		foreach (ThriftProtocol.RangedWeapon owned in profile.Inventory.RangedWeaponMap.Values)
		{
			ids.Add(dataModel.GetRangedWeaponBundleId(dataModel.WeaponsRanged[owned.DefinitionId]));
		}
		yield return this.StartCoroutine(this.LoadStage(ids, TF2AssetPreLoadStatus.DoneRanged));

		ids = new List<int>();
		foreach (ThriftProtocol.Armor owned in profile.Inventory.ArmorMap.Values)
		{
			ids.Add(dataModel.GetArmorBundleId(dataModel.Armor[owned.DefinitionId]));
		}
		yield return this.StartCoroutine(this.LoadStage(ids, TF2AssetPreLoadStatus.DoneTech));

		// The gear each owned character wears until it equips its own.
		ids = new List<int>();
		foreach (Character character in characters)
		{
			ids.Add(dataModel.GetArmorBundleId(dataModel.Armor[character.DefaultArmorId]));
			ids.Add(dataModel.GetMeleeWeaponBundleId(dataModel.WeaponsMelee[character.DefaultMeleeId]));
			ids.Add(dataModel.GetRangedWeaponBundleId(dataModel.WeaponsRanged[character.DefaultRangedId]));
		}
		yield return this.StartCoroutine(this.LoadStage(ids, TF2AssetPreLoadStatus.DoneDefaultGear));

		// The maps and environments of the missions the player can play.
		ids = new List<int>();
		foreach (Mission mission in dataModel.Missions.Values)
		{
			if (profile.MissionUnlocked(mission))
			{
				ids.Add(dataModel.GetMapBundleId(dataModel.Maps[mission.MapId]));
				ids.Add(dataModel.GetEnvironmentBundleId(dataModel.EnvironmentAssetDMs.Find(delegate(EnvironmentAssetDataModel x) {
					return x.EnvironmentName == mission.EnvironmentName; })));
			}
		}
		yield return this.StartCoroutine(this.LoadStage(ids, TF2AssetPreLoadStatus.DoneMission));

		this.StartCoroutine(this.LoadRemainingBundles(dataModel));
	}

	/// <summary>
	/// Loads assetName from bundle bundleId and hands it to loaded, or null when the bundle has no such asset. With
	/// async the asset is read in the background and arrives a frame or more later.
	/// </summary>
	public IEnumerator LoadAsset(string assetName, int bundleId, bool async, System.Action<Object> loaded)
	{
		yield return this.StartCoroutine(this.LoadBundle(bundleId));
		AssetBundle bundle = this.bundles[bundleId];
		if (async)
		{
			AssetBundleRequest request = bundle.LoadAsync(assetName, typeof(GameObject));
			yield return request;
			loaded(request.asset);
		}
		else
		{
			loaded(bundle.Load(assetName));
		}
	}

	/// <summary>
	/// Brings the bundle into the cache unless it is there. A download already under way is waited for; one that
	/// fails is reported with the download error popup and tried again five seconds later.
	/// </summary>
	public IEnumerator LoadBundle(int bundleId)
	{
		while (this.loading.Contains(bundleId))
		{
			yield return null;
		}
		while (!this.bundles.ContainsKey(bundleId))
		{
			this.loading.Add(bundleId);
			WWW www = WWW.LoadFromCacheOrDownload(AppConfig.gameServer + "/AssetBundles/" + bundleId + ".unity3d", bundleVersion);
			yield return www;
			this.loading.Remove(bundleId);
			if (www.error == null)
			{
				this.bundles[bundleId] = www.assetBundle;
			}
			else
			{
				Log.Warning("Asset bundle {0} failed to download: {1}", bundleId, www.error);
				AssetBundleDownloadError.ShowAssetBundleDownloadErrorPopup();
				yield return new WaitForSeconds(5.0f);
			}
		}
	}

	private IEnumerator LoadStage(List<int> bundleIds, TF2AssetPreLoadStatus done)
	{
		foreach (int bundleId in bundleIds)
		{
			yield return this.StartCoroutine(this.LoadBundle(bundleId));
		}
		this.reached = (int)done;
	}

	private IEnumerator LoadRemainingBundles(DataModel dataModel)
	{
		List<int> ids = new List<int>();
		foreach (Item item in dataModel.Items.Values)
		{
			ids.Add(dataModel.GetItemBundleId(item));
		}
		foreach (Character character in dataModel.Characters.Values)
		{
			ids.Add(dataModel.GetCharacterBundleId(character));
			ids.Add(dataModel.GetPortraitBundleId(character));
		}
		foreach (CharacterSets characterSet in dataModel.CharacterSets.Values)
		{
			ids.Add(dataModel.GetCharacterSetBundleId(characterSet));
		}
		foreach (WeaponMelee weapon in dataModel.WeaponsMelee.Values)
		{
			ids.Add(dataModel.GetMeleeWeaponBundleId(weapon));
		}
		foreach (WeaponRanged weapon in dataModel.WeaponsRanged.Values)
		{
			ids.Add(dataModel.GetRangedWeaponBundleId(weapon));
		}
		foreach (Armor armor in dataModel.Armor.Values)
		{
			ids.Add(dataModel.GetArmorBundleId(armor));
		}
		foreach (Map map in dataModel.Maps.Values)
		{
			ids.Add(dataModel.GetMapBundleId(map));
		}
		foreach (EnvironmentAssetDataModel environment in dataModel.EnvironmentAssetDMs)
		{
			ids.Add(dataModel.GetEnvironmentBundleId(environment));
		}
		if (dataModel.Gachas != null)
		{
			foreach (Gacha gacha in dataModel.Gachas.Values)
			{
				ids.Add(dataModel.GetGachaBundleId(gacha));
			}
		}
		foreach (int bundleId in ids)
		{
			while (this.lockBackgroundDownloadsLazy)
			{
				yield return null;
			}
			yield return this.StartCoroutine(this.LoadBundle(bundleId));
		}
	}
}
