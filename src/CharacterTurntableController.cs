/*
 * Displays one character model at a time on a turntable, together with its melee weapon, ranged
 * weapon or armor. Each model is cloned from a shadow template, loaded asynchronously through a
 * HolographicPrefabProxy, and kept in a per-kind dictionary keyed by definition id. A
 * most-recently-used window of two ids per kind decides which clones are passed to
 * TF2Memory.CleanGameObject. Load callbacks record each model's original materials in
 * materialsMap. ShowMaterials later puts those materials back, or applies matForLockedCharacter
 * when the displayed character is locked. Start waits for the StartupManager callback, then builds
 * the visible list and displays the profile's current character; later weapon refreshes read the
 * currentCharacter and currCharacterObj fields that DisplayCharacter sets.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleSceneManager;
using ThriftDataModel;
using ThriftProtocol;
using System;
using System.Linq;
using Character = ThriftDataModel.Character;
using Armor = ThriftDataModel.Armor;

public class CharacterTurntableController : MonoBehaviour
{
	/// <summary>
	/// Templates cloned once per loaded definition. Each clone must carry a HolographicPrefabProxy,
	/// because LoadPrefabProxy and the Show/Display methods call GetComponent on it without a null
	/// check.
	/// </summary>
	public GameObject transformerShadow;
	public GameObject meleeWeaponShadow;
	public GameObject rangedWeaponShadow;
	public GameObject armorShadow;
	/// <summary>
	/// Loaded armor is parented under this controller's transform, and LoadModel gives the weapon
	/// parents this controller's own parent.
	/// </summary>
	public RarityController armorController;
	public RarityController rangedController;
	public RarityController meleeController;
	/// <summary>
	/// Loaded weapons are parented here. UpdateWeaponPositions resets both parents to local origin
	/// and identity rotation on every call.
	/// </summary>
	public GameObject meleeParent;
	public GameObject rangedParent;
	public Transform gearDetailArmorPosition;
	public Transform gearDetailCamPosition;
	/// <summary>
	/// Set only through SetCameraLocationId and SetCharacterScreenLoc, and read only when
	/// RefreshCam passes them to MoveCameraTo.
	/// </summary>
	private TurntableCameraLocationId cameraLocationId;
	private Vector3 characterScreenLoc;
	private Camera turntableCamera;
	
	public int CharacterCount
	{
		get
		{
			return visibleCharacters.Count;
		}
	}
	
	public string CurrentCharacterInstanceId
	{
		get
		{
			return Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.InstanceId;
		}
	}
	
	/// <summary>
	/// Returns the character last passed to DisplayCharacter, which can be a locked one the player
	/// does not own. Before any display, it falls back to the profile's current character converted
	/// through PlayerInventory.
	/// </summary>
	public Character CurrentVisibleCharacter
	{
		get
		{
			if(currCharacterObj != null)
			{
				return currCharacterObj;
			}
			
			return PlayerInventory.GetDataModelCharacter( Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter );
		}
	}
	
	/// <summary>
	/// Assigned in DisplayCharacter. The locked checks in WeaponRefreshOnCharacter and
	/// ShowMaterials read it.
	/// </summary>
	Character currCharacterObj;
	/// <summary>
	/// Key is "&lt;proxy object instance id&gt;:&lt;renderer instance id&gt;". For renderers with
	/// several materials, the slot index is appended with no separator, so proxy 1234, renderer 88,
	/// slot 1 gives "1234:881". Eviction matches on the text before the colon.
	/// </summary>
	private Dictionary<string, Material> materialsMap = new Dictionary<string, Material>();
	/// <summary>
	/// Null until UpdateVisibleCharacters runs, so CharacterCount and LoadNextModel throw if called
	/// earlier.
	/// </summary>
	private Dictionary<int, Character> visibleCharacters;
	/// <summary>
	/// An entry is added as soon as the clone is made, before its asynchronous load finishes. A
	/// present key therefore does not mean the asset is loaded, which is why ShowMaterials checks
	/// AssetLoaded.
	/// </summary>
	private Dictionary<int, GameObject> loadedCharacters = new Dictionary<int, GameObject>();
	private Dictionary<int, GameObject> loadedMelee = new Dictionary<int, GameObject>();
	private Dictionary<int, GameObject> loadedRanged = new Dictionary<int, GameObject>();
	private Dictionary<int, GameObject> loadedArmor = new Dictionary<int, GameObject>();
	private int currentCharacterDefId;
	private HolographicPrefabProxy currentCharacter;
	private HolographicPrefabProxy currentMelee;
	private HolographicPrefabProxy currentRanged;
	private HolographicPrefabProxy currentArmor;
	
	/// <summary>
	/// One-shot flags: PlayEquipAnimations clears each flag as it plays the matching animation.
	/// </summary>
	[HideInInspector]
	public bool playLeftHandAnim;
	[HideInInspector]
	public bool playRightHandAnim;
	/// <summary>
	/// Null when the current character was already cached, because LoadModel only creates a wait
	/// object on a fresh load.
	/// </summary>
	public WaitObject LoadWaitObject;
	/// <summary>
	/// When true, weapons sit at their parent's origin and AfterModelLoaded re-attaches them to the
	/// character. When false, each weapon is shifted by its negated mesh bounds centre.
	/// </summary>
	[HideInInspector]
	public bool placeWeaponsOnCharacter = true;
	
	public bool useDebug;
	public GameObject[] debugTransformers;
	
	public Material matForLockedCharacter;

	/// <summary>
	/// Used by InteractWithTurntableModel: the threshold gates the normalized horizontal input, and
	/// the multiplier scales the raw horizontal input.
	/// </summary>
	public float interactionRotationMultiplier;
	public float interactionRotationThreshold;
	
	public UISceneAudioController audioController;
	
	/// <summary>
	/// The camera must be a child of this object. All other setup is deferred to the startup
	/// callback.
	/// </summary>
	void Start()
	{
		turntableCamera = GetComponentInChildren<Camera>();
		Singleton<StartupManager>.Instance.Callback(()=>{
			// Unity's overloaded == reports a destroyed component as null, so this stops the
			// callback if the scene was torn down before startup finished.
			if(this == null)
			{
				return;
			}
			
			UpdateVisibleCharacters();
			LoadWaitObject = DisplayCharacter(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);
			// Registers the load so the scene transition waits for the first character to finish
			// loading.
			SceneTransitionManager.AddTransitionWaitObject(LoadWaitObject);
			EnableArmorDisplay(true);
		});
	}
	
	/// <summary>
	/// Refills the same dictionary in place, leaving out characters PlayerInventory reports as
	/// hidden. Keys are character definition ids.
	/// </summary>
	public void UpdateVisibleCharacters()
	{
		if ( visibleCharacters == null )
		{
			visibleCharacters = new Dictionary<int, Character>();
		}
		else
		{
			visibleCharacters.Clear();
		}
		
		foreach( KeyValuePair<int, Character> data in Singleton<DataModelManager>.Instance.DataModel.Characters)
		{
			if ( !PlayerInventory.IsCharacterHidden(data.Key) )
			{
				visibleCharacters.Add(data.Key, data.Value);
			}
		}
	}
	
	/// <summary>
	/// Needs currentCharacter to be set. If the model has no CharacterTurntableHolder, for example
	/// because its asset is not loaded yet, the method only hides gear.
	/// </summary>
	public void WeaponRefreshOnCharacter()
	{
		CharacterTurntableHolder holder = currentCharacter.GetComponentInChildren<CharacterTurntableHolder>();
		if(holder != null)
		{
			int rangedWeaponDefId;
			int meleeWeaponDefId;
		
			// A locked character has no equipped gear of its own, so the data model's default
			// weapons are used. Otherwise the profile's current character instance supplies them.
			if(PlayerInventory.IsCharacterLocked(currCharacterObj))
			{
				rangedWeaponDefId = Singleton<DataModelManager>.Instance.DataModel.GetDefaultRangedWeaponForCharacterId(currCharacterObj.CharacterId).WeaponId;
				meleeWeaponDefId = Singleton<DataModelManager>.Instance.DataModel.GetDefaultMeleeWeaponForCharacterId(currCharacterObj.CharacterId).WeaponId;
			}
			else
			{
				rangedWeaponDefId = PlayerInventory.GetRangedWeaponDefIdForCharacterId(CurrentCharacterInstanceId);
				meleeWeaponDefId = PlayerInventory.GetMeleeWeaponDefIdForCharacterId(CurrentCharacterInstanceId);
			}
		
			WeaponRefreshOnPlacementManager(holder.weaponPlacementManager, rangedWeaponDefId, meleeWeaponDefId, true, true);
		}
		else
		{
			HideAllGear();
		}
	}
	
	public void EnableArmorDisplay(bool enable)
	{
		armorController.gameObject.SetActive(enable);
	}
	
	/// <summary>
	/// LoadArmor puts armorDefId at the front of the cache window, so the loadedArmor lookup below
	/// cannot hit an evicted entry.
	/// </summary>
	public void ShowArmor(int armorDefId)
	{
		HideAllGear();
		LoadArmor(armorDefId);
		
		// The Armor dictionary indexer throws for an unknown id.
		armorController.SetRarity( Singleton<DataModelManager>.Instance.DataModel.Armor[armorDefId].Rarity );
		
		currentArmor = loadedArmor[armorDefId].GetComponent<HolographicPrefabProxy>();
		currentArmor.IsCurrentlyShowing = true;
		
		UpdateArmorPositions();
	}
	
	/// <summary>
	/// For the gear detail view, both weapons are loaded but only melee is shown, using the
	/// placement manager on this object rather than the character's. The rarity controller is
	/// re-enabled here because WeaponRefreshOnPlacementManager disables both.
	/// </summary>
	public void MeleeWeaponRefreshOnGearDetail(int meleeWeaponDefId)
	{
		int rangedWeaponDefId = PlayerInventory.GetRangedWeaponDefIdForCharacterId(CurrentCharacterInstanceId);
		WeaponRefreshOnPlacementManager(GetComponent<CharacterWeaponPlacementManager>(), rangedWeaponDefId, meleeWeaponDefId, false, true);
		
		meleeController.gameObject.SetActive(true);
		meleeController.SetRarity( Singleton<DataModelManager>.Instance.DataModel.WeaponsMelee[meleeWeaponDefId].Rarity );
	}
	
	public void RangedWeaponRefreshOnGearDetail(int rangedWeaponDefId)
	{
		int meleeWeaponDefId = PlayerInventory.GetMeleeWeaponDefIdForCharacterId(CurrentCharacterInstanceId);
		WeaponRefreshOnPlacementManager(GetComponent<CharacterWeaponPlacementManager>(), rangedWeaponDefId, meleeWeaponDefId, true, false);
		
		rangedController.gameObject.SetActive(true);
		rangedController.SetRarity( Singleton<DataModelManager>.Instance.DataModel.WeaponsRanged[rangedWeaponDefId].Rarity );
	}
	
	/// <summary>
	/// charId is a definition id. For an unlocked character, the owned instance with that
	/// definition is made the selected character before it is displayed, so later lookups by
	/// CurrentCharacterInstanceId match it.
	/// </summary>
	public void LoadNextModel(int charId)
	{
		if ( !PlayerInventory.IsCharacterLocked(visibleCharacters[charId]))
		{
			Dictionary<string, ThriftProtocol.Character> characterCollection = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.CharacterMap;
			ThriftProtocol.Character unlockedCharacter = characterCollection.Values.ToList().Find(c => {
				return c.DefinitionId == charId;
			});
			
			SessionManager.Inventory.SelectCharacter(unlockedCharacter.InstanceId);
		}
		
		DisplayCharacter(charId);
	}
	
	/// <summary>
	/// Steps run in this order: hide old gear, load (possibly asynchronously), switch the current
	/// proxies, let the placement manager take both parents, reset positions, then apply materials.
	/// ShowMaterials does nothing until an asset is loaded; AfterMeleeLoaded and AfterRangedLoaded
	/// apply the materials later.
	/// </summary>
	private void WeaponRefreshOnPlacementManager(CharacterWeaponPlacementManager weaponPlacementManager, int rangedWeaponDefId, int meleeWeaponDefId, bool showRanged, bool showMelee)
	{
		HideAllGear();
		LoadMelee(meleeWeaponDefId);
		LoadRanged(rangedWeaponDefId);
		
		currentMelee = loadedMelee[meleeWeaponDefId].GetComponent<HolographicPrefabProxy>();
		currentRanged = loadedRanged[rangedWeaponDefId].GetComponent<HolographicPrefabProxy>();
		currentRanged.IsCurrentlyShowing = showRanged;
		currentMelee.IsCurrentlyShowing = showMelee;
		
		weaponPlacementManager.Initialize(meleeParent.gameObject, rangedParent.gameObject);
		weaponPlacementManager.ShowAllWeapons();
		UpdateWeaponPositions();
		
		rangedController.gameObject.SetActive(false);
		meleeController.gameObject.SetActive(false);
		
		ShowMaterials(currentMelee, true);
		ShowMaterials(currentRanged, true);
		
	}
	
	/// <summary>
	/// Snaps the armor controller to the gear detail anchor and the current armor to the
	/// controller's origin.
	/// </summary>
	private void UpdateArmorPositions()
	{
		armorController.transform.parent = gearDetailArmorPosition;
		
		armorController.transform.localPosition = currentArmor.transform.localPosition = Vector3.zero;
		armorController.transform.localRotation = currentArmor.transform.localRotation = Quaternion.identity;
	}
	
	/// <summary>
	/// With placement off, a melee mesh whose bounds centre is (0, 0.5, 0) gets localPosition (0,
	/// -0.5, 0), so the mesh sits centred on meleeParent.
	/// </summary>
	private void UpdateWeaponPositions()
	{
		rangedParent.transform.localPosition = meleeParent.transform.localPosition = Vector3.zero;
		rangedParent.transform.localRotation = meleeParent.transform.localRotation = Quaternion.identity;
		
		if (currentMelee != null)
		{
			Vector3 vec = Vector3.zero;
			if(!placeWeaponsOnCharacter)
			{
				vec = -currentMelee.displayedModel.GetComponent<MeshFilter>().mesh.bounds.center;
			}
			
			currentMelee.transform.localPosition = vec;
			currentMelee.transform.localRotation = Quaternion.identity;
		}
		
		if (currentRanged != null)
		{
			Vector3 vec = Vector3.zero;
			if(!placeWeaponsOnCharacter)
			{
				vec = -currentRanged.displayedModel.GetComponent<MeshFilter>().mesh.bounds.center;
			}
			
			currentRanged.transform.localPosition = vec;
			currentRanged.transform.localRotation = Quaternion.identity;
		}
	}
	
	public void PlayEquipAnimations()
	{
		if(playLeftHandAnim)
		{
			playLeftHandAnim = false;
			PlayTurntableAnimation("LHandEquip");
		}
		
		if(playRightHandAnim)
		{
			playRightHandAnim = false;
			PlayTurntableAnimation("RHandEquip");
		}
	}
	
	/// <summary>
	/// Does nothing if no character is displayed or its model has no holder yet.
	/// </summary>
	public void PlayTurntableAnimation(string animationString, float disableInteractionTime = 0)
	{
		if(currentCharacter != null)
		{
			CharacterTurntableHolder holder = currentCharacter.GetComponentInChildren<CharacterTurntableHolder>();
			if(holder != null)
			{
				holder.PlayRobotAnimation(animationString, disableInteractionTime);
			}
		}
	}
	
	/// <summary>
	/// Returns the wait object from LoadModel, which is null for a cached character. The lookup on
	/// the data model's Characters indexer throws for an unknown defId.
	/// </summary>
	private WaitObject DisplayCharacter(int defId)
	{
		// The character already shown is left showing: hiding it would stop its holder's animation coroutines.
		if (currentCharacter != null && currentCharacterDefId != defId)
		{
			currentCharacter.IsCurrentlyShowing = false;
		}
		WaitObject waitObject = LoadModel(defId);
		currentCharacterDefId = defId;
		// Safe because LoadModel always leaves defId in loadedCharacters, at the front of the
		// cache window.
		currentCharacter = loadedCharacters[defId].GetComponent<HolographicPrefabProxy>();
		currentCharacter.IsCurrentlyShowing = true;
		currCharacterObj = Singleton<DataModelManager>.Instance.DataModel.Characters[defId];

		RefreshCam();
		// Has effect only if the asset is already loaded; otherwise AfterModelLoaded applies the
		// materials.
		ShowMaterials(currentCharacter, false);
		WeaponRefreshOnCharacter();
		
		return waitObject;
	}
	
	/// <summary>
	/// Resets the holder of every cached character, not only the displayed one.
	/// </summary>
	public void ResetAllModelRotations()
	{
		foreach (var characterModel in loadedCharacters.Values)
		{
			HolographicPrefabProxy holoProxy = characterModel.GetComponent<HolographicPrefabProxy>();
			
			if(holoProxy.Prefab != null)
			{
				CharacterTurntableHolder holder = holoProxy.Prefab.GetComponent<CharacterTurntableHolder>();
				
				if(holder != null)
				{
					holder.ResetInteractions();
				}
			}
			
		}
	}
	
	/// <summary>
	/// With a threshold of 0.5, input (3, 4) normalizes to x = 0.6 and rotates by -3 times the
	/// multiplier. Input (1, 4) normalizes to x ≈ 0.24 and is ignored.
	/// </summary>
	public void InteractWithTurntableModel(Vector2 input)
	{
		if (currentCharacter != null)
		{
			if(currentCharacter.Prefab != null)
			{
				CharacterTurntableHolder holder = currentCharacter.Prefab.GetComponent<CharacterTurntableHolder>();
				
				if(holder != null)
				{
					if(Mathf.Abs(input.normalized.x) > interactionRotationThreshold)
					{
						holder.RotateModel(-input.x * interactionRotationMultiplier);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the holder's transform clip only when an audio controller is assigned.
	/// </summary>
	public void TransformTransformer(bool carMode)
	{
		if (currentCharacter != null)
		{
			if(currentCharacter.Prefab != null)
			{
				CharacterTurntableHolder holder = currentCharacter.Prefab.GetComponent<CharacterTurntableHolder>();
				
				if(holder != null)
				{
					if(carMode)
					{
						holder.SwitchToCar();
					}
					else
					{
						holder.SwitchToRobot();
					}
					
					if(audioController != null)
					{
						audioController.PlayOneShot(holder.transformAudioClip);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns false whenever no holder is reachable, so callers cannot tell "idle" apart from "not
	/// loaded".
	/// </summary>
	public bool IsTransformerAnimating()
	{
		if (currentCharacter != null)
		{
			if(currentCharacter.Prefab != null)
			{
				CharacterTurntableHolder holder = currentCharacter.Prefab.GetComponent<CharacterTurntableHolder>();
				
				if(holder != null)
				{
					return holder.IsCurrentlyAnimating;
					
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// The camera moves only when the current model contains a CharacterTurntableInstance. The
	/// boolean from MoveCameraTo is not acted on.
	/// </summary>
	private void RefreshCam()
	{
		CharacterTurntableInstance instance = currentCharacter.GetComponentInChildren<CharacterTurntableInstance>();
		if ((instance != null) && !instance.MoveCameraTo(turntableCamera, cameraLocationId, characterScreenLoc))
		{
		}
	}
	
	/// <summary>
	/// Clones the template only on first use. The cache window is touched on every call so this id
	/// becomes the most recent.
	/// </summary>
	private void LoadArmor(int armorDefId)
	{
		Armor armor = Singleton<DataModelManager>.Instance.DataModel.ArmorDefinitionForId(armorDefId);
		
		if (!loadedArmor.ContainsKey(armorDefId))
		{
			GameObject gObject = (GameObject)Instantiate(armorShadow.gameObject);
			loadedArmor.Add(armorDefId, gObject);
			LoadPrefabProxy(gObject, armor.Asset, Singleton<DataModelManager>.Instance.DataModel.GetArmorBundleId(armor), null, AfterArmorLoaded, armorController.transform);
		}
		
		TruncateCache(armorsToCache, armorCacheWindow, armorDefId, loadedArmor);
	}
	
	private void LoadMelee(int weaponDefId)
	{
		WeaponMelee melee = Singleton<DataModelManager>.Instance.DataModel.MeleeWeaponDefinitionForId(weaponDefId);
		
		if (!loadedMelee.ContainsKey(weaponDefId))
		{
			GameObject gObject = (GameObject)Instantiate(meleeWeaponShadow.gameObject);
			loadedMelee.Add(weaponDefId, gObject);
			LoadPrefabProxy(gObject, melee.Asset, Singleton<DataModelManager>.Instance.DataModel.GetMeleeWeaponBundleId(melee), null, AfterMeleeLoaded, meleeParent.transform);
		}
		
		TruncateCache(meleesToCache, meleeCacheWindow, weaponDefId, loadedMelee);
	}
	
	private void LoadRanged(int weaponDefId)
	{
		WeaponRanged ranged = Singleton<DataModelManager>.Instance.DataModel.RangedWeaponDefinitionForId(weaponDefId);

		if (!loadedRanged.ContainsKey(weaponDefId))
		{
			GameObject gObject = (GameObject)Instantiate(rangedWeaponShadow.gameObject);
			loadedRanged.Add(weaponDefId, gObject);
			LoadPrefabProxy(gObject, ranged.Asset, Singleton<DataModelManager>.Instance.DataModel.GetRangedWeaponBundleId(ranged), null, AfterRangedLoaded, rangedParent.transform);
		}
		
		TruncateCache(rangedsToCache, rangedCacheWindow, weaponDefId, loadedRanged);
	}
	
	/// <summary>
	/// Character loads always pass forceAsync. In debug mode, the local object named like
	/// TurntableAsset in debugTransformers is passed to the proxy loader.
	/// </summary>
	private WaitObject LoadModel(int defId)
	{
		Character characterData = Singleton<DataModelManager>.Instance.DataModel.Characters[defId];
		WaitObject waitObject = null;
		
		if (!loadedCharacters.ContainsKey(defId))
		{
			GameObject characterShadow = (GameObject)Instantiate(transformerShadow.gameObject);
			loadedCharacters.Add(defId, characterShadow);
			waitObject = LoadPrefabProxy(characterShadow, characterData.TurntableAsset, Singleton<DataModelManager>.Instance.DataModel.GetCharacterBundleId(characterData), useDebug? Array.Find(debugTransformers, (x) => x.name == characterData.TurntableAsset).transform : null, AfterModelLoaded, characterShadow.transform, true);
		}
			
		// Re-homes the weapon parents on every call, including cached ones, and restores their
		// unit scale.
		rangedParent.transform.parent = meleeParent.transform.parent = armorController.transform.parent; 
		rangedParent.transform.localScale = meleeParent.transform.localScale = Vector3.one;
		
		TruncateCache(charactersToCache, characterCacheWindow, defId, loadedCharacters);
		return waitObject;
	}

	/// <summary>
	/// On resume (pauseStatus false), the character, melee and ranged caches are emptied; armor is
	/// kept. The current character is then displayed again, which reloads it.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(!pauseStatus && currentCharacter != null)
		{
			Log.Warning("Clearing cache for characters");
			currentCharacter.gameObject.SetChildrenActiveRecursively(false);
			rangedParent.transform.parent = meleeParent.transform.parent = armorController.transform.parent; 
			rangedParent.transform.localScale = meleeParent.transform.localScale = Vector3.one;
			
			ClearCache(characterCacheWindow, loadedCharacters);
			ClearCache(meleeCacheWindow, loadedMelee);
			ClearCache(rangedCacheWindow, loadedRanged);
			
			DisplayCharacter(currentCharacterDefId);
		}
	}
	
	/// <summary>
	/// Evicts from oldest to newest until the window is empty. Each eviction drops the evicted
	/// object's materialsMap entries before cleaning the object and its dictionary entry.
	/// </summary>
	private void ClearCache(LinkedList<int> cacheWindow, Dictionary<int, GameObject> cache)
	{
		while (cacheWindow.Count > 0)
		{
			LinkedListNode<int> oldDefId = cacheWindow.Last;
			LinkedList<string> keysToDelete = new LinkedList<string>();
			foreach (KeyValuePair<string, Material> matPair in materialsMap)
			{
				if (matPair.Key.Split(':')[0] == cache[oldDefId.Value].GetInstanceID().ToString())
				{
					keysToDelete.AddLast(matPair.Key);
				}
			}
			foreach (string key in keysToDelete)
			{
				materialsMap.Remove(key);
			}

			TF2Memory.CleanGameObject(cache[oldDefId.Value]);
			cache.Remove(oldDefId.Value);
			cacheWindow.RemoveLast();
		}
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// The window keeps the most recent id first. With a limit of 2 and window [5, 3], loading 7
	/// gives [7, 5, 3] and then evicts 3. Loading 5 again just reorders to [5, 7].
	/// </summary>
	private void TruncateCache(int cacheLimit, LinkedList<int> cacheWindow, int defId, Dictionary<int, GameObject> cache)
	{
		if (cacheWindow.Contains(defId))
		{
			cacheWindow.Remove(defId);
			cacheWindow.AddFirst(defId);
		}
		else
		{
			cacheWindow.AddFirst(defId);

			while (cacheWindow.Count > cacheLimit)
			{
				LinkedListNode<int> oldDefId = cacheWindow.Last;
				LinkedList<string> keysToDelete = new LinkedList<string>();
				foreach (KeyValuePair<string, Material> matPair in materialsMap)
				{
					if (matPair.Key.Split(':')[0] == cache[oldDefId.Value].GetInstanceID().ToString())
					{
						keysToDelete.AddLast(matPair.Key);
					}
				}
				foreach (string key in keysToDelete)
				{
					materialsMap.Remove(key);
				}

				TF2Memory.CleanGameObject(cache[oldDefId.Value]);
				cache.Remove(oldDefId.Value);
				cacheWindow.RemoveLast();
			}
		} 

		// Runs on every call, even when nothing was evicted.
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// For characters only the holder's robotModel is scanned. An existing key is never
	/// overwritten, so the first materials recorded for a renderer are kept.
	/// </summary>
	private void SaveMaterials(HolographicPrefabProxy holoProxy, bool isWeapon, bool showAfterSave)
	{
		holoProxy.IsCurrentlyShowing = true;
		GameObject prefab = holoProxy.displayedModel;
		
		GameObject toLookThrough = null;
		if(isWeapon)
		{
			toLookThrough = prefab;
		}
		else
		{
			toLookThrough = prefab.GetComponent<CharacterTurntableHolder>().robotModel;
		}
		
		Renderer[] renderers = toLookThrough.GetComponentsInChildren<Renderer>();

		foreach (Renderer renderer in renderers)
		{
			if (renderer.materials.GetLength(0) > 1)
			{
				int length = renderer.materials.GetLength(0);
				for (int i = 0; i < length; i++)
				{
					if (!materialsMap.ContainsKey(holoProxy.gameObject.GetInstanceID().ToString() + ":" + renderer.GetInstanceID().ToString() + i.ToString()))
					{
						materialsMap.Add(holoProxy.gameObject.GetInstanceID().ToString() + ":" + renderer.GetInstanceID().ToString() + i.ToString(), renderer.materials[i]);
					}
				}
			}
			else
			{
				if (!materialsMap.ContainsKey(holoProxy.gameObject.GetInstanceID().ToString() + ":" + renderer.GetInstanceID().ToString()))
				{
					materialsMap.Add(holoProxy.gameObject.GetInstanceID().ToString() + ":" + renderer.GetInstanceID().ToString(), renderer.material);
				}
			}
		}
		
		// Leaves the proxy showing or hidden as the caller asked, since the save forced it
		// visible.
		holoProxy.IsCurrentlyShowing = showAfterSave;
	}
	
	/// <summary>
	/// The locked check uses the displayed character even for weapons, so a locked character's
	/// weapons also get matForLockedCharacter.
	/// </summary>
	private void ShowMaterials(HolographicPrefabProxy holoProxy, bool isWeapon)
	{
		if(!holoProxy.AssetLoaded)
		{
			return;
		}
		
		GameObject prefab = holoProxy.displayedModel;
		
		bool locked = PlayerInventory.IsCharacterLocked(currCharacterObj);
		
		if(!isWeapon)
		{
			prefab = holoProxy.displayedModel.GetComponent<CharacterTurntableHolder>().robotModel;
		}
		
		Renderer[] renderers = prefab.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers)
		{
			if (renderer.materials.GetLength(0) > 1)
			{
				int length = renderer.materials.GetLength(0);
				// Slots without a saved entry stay null in the new array when the character is
				// unlocked.
				Material[] newMats = new Material[length];
				for (int i = 0; i < newMats.Length; i++)
				{
					if(locked)
					{
						newMats[i] = matForLockedCharacter;
					}
					else if (materialsMap.ContainsKey(holoProxy.gameObject.GetInstanceID().ToString() + ":" + renderer.GetInstanceID().ToString() + i.ToString()))
					{
						newMats[i] = materialsMap[holoProxy.gameObject.GetInstanceID().ToString() + ":" + renderer.GetInstanceID().ToString() + i.ToString()];
					}
				}
				renderer.materials = newMats;
			}
			else
			{
				if(locked)
				{
					renderer.material = matForLockedCharacter;
				}
				else if (materialsMap.ContainsKey(holoProxy.gameObject.GetInstanceID().ToString() + ":" + renderer.GetInstanceID().ToString()))
				{
					renderer.material = materialsMap[holoProxy.gameObject.GetInstanceID().ToString() +  ":" + renderer.GetInstanceID().ToString()];
				}
			}
		}
	}

	/// <summary>
	/// Limits for each kind's cache window. A limit of 2 keeps the current and the previous
	/// definition.
	/// </summary>
	private int charactersToCache = 2;
	private int meleesToCache = 2;
	private int rangedsToCache = 2;
	private int armorsToCache = 2;
	private LinkedList<int> characterCacheWindow = new LinkedList<int>();
	private LinkedList<int> meleeCacheWindow = new LinkedList<int>();
	private LinkedList<int> armorCacheWindow = new LinkedList<int>();
	private LinkedList<int> rangedCacheWindow = new LinkedList<int>();
	
	/// <summary>
	/// Hides the proxy, parents it to this controller and its displayed model to shadowParent at
	/// local origin, then starts the load. The callback receives the proxy when the load completes.
	/// </summary>
	private WaitObject LoadPrefabProxy(GameObject proxyObject, string asset, int bundleId, Transform debug, Action<HolographicPrefabProxy> callback, Transform shadowParent, bool forceAsync = false)
	{	
		HolographicPrefabProxy proxy = proxyObject.GetComponent<HolographicPrefabProxy>();
		proxy.IsCurrentlyShowing = false;
		proxy.deactiveAllAtInstantiation = false;
		proxy.transform.parent = transform;
		proxy.displayedModel.transform.parent = shadowParent;
		proxy.displayedModel.transform.localPosition = Vector3.zero;
		proxy.displayedModel.transform.localRotation = Quaternion.identity;
		return proxy.LoadAssetAsync(asset, bundleId, callback, debug, forceAsync);
	}
	
	/// <summary>
	/// Hides gear only; the character proxy is left as it is.
	/// </summary>
	private void HideAllGear()
	{
		if (currentArmor != null)
		{
			currentArmor.IsCurrentlyShowing = false;
		}
		
		if (currentMelee != null)
		{
			currentMelee.IsCurrentlyShowing = false;
		}
		
		if (currentRanged != null)
		{
			currentRanged.IsCurrentlyShowing = false;
		}
	}
	
	/// <summary>
	/// Registers a GearDetail camera location on the loaded instance. If the prefab or instance is
	/// missing, only an error is logged and the rest still runs.
	/// </summary>
	private void AfterModelLoaded(HolographicPrefabProxy holoProxy)
	{
		if (holoProxy.Prefab == null || holoProxy.Prefab.GetComponent<CharacterTurntableInstance>() == null)
		{
			Debug.LogError("PrefabProxy failed on character");
		}
		else
		{
			TurntableCameraLocation loc = new TurntableCameraLocation();
			loc.locationId = TurntableCameraLocationId.GearDetail;
			loc.locationObject = gearDetailCamPosition.gameObject;
			holoProxy.Prefab.GetComponent<CharacterTurntableInstance>().cameraLocations.Add(loc);
		}
		
		SaveMaterials(holoProxy, false, holoProxy.IsCurrentlyShowing);
		if(holoProxy.IsCurrentlyShowing)
		{
			ShowMaterials(holoProxy, false);
		}
		// RefreshCam and the weapon refresh act on currentCharacter, which may differ from
		// holoProxy if another character was displayed while this one loaded.
		RefreshCam();
		
		if(placeWeaponsOnCharacter)
		{
			WeaponRefreshOnCharacter();
		}
		
		holoProxy.transform.parent = transform;
		UpdateWeaponPositions();
	}

	/// <summary>
	/// Saves materials before stripping scripts. The weapon is then kept under meleeParent at unit
	/// scale.
	/// </summary>
	private void AfterMeleeLoaded(HolographicPrefabProxy holoProxy)
	{
		if (holoProxy.Prefab == null)
		{
			Debug.LogError("PrefabProxy failed on melee weapon");
			return;
		}
		
		SaveMaterials(holoProxy, true, holoProxy.IsCurrentlyShowing);
		if(holoProxy.IsCurrentlyShowing)
		{
			ShowMaterials(holoProxy, true);
		}
		holoProxy.transform.parent = meleeParent.transform;
		holoProxy.transform.localScale = Vector3.one;
		DestroyAllScripts(holoProxy.Prefab);
		UpdateWeaponPositions();
	}
	
	/// <summary>
	/// Armor does not record materials, so ShowMaterials is never applied to it.
	/// </summary>
	private void AfterArmorLoaded(HolographicPrefabProxy holoProxy)
	{
		if (holoProxy.Prefab == null)
		{
			Debug.LogError("PrefabProxy failed on armor");
			return;
		}
		
		holoProxy.transform.parent = armorController.transform;
		DestroyAllScripts(holoProxy.Prefab);
		UpdateArmorPositions();
	}

	private void AfterRangedLoaded(HolographicPrefabProxy holoProxy)
	{
		if (holoProxy.Prefab == null)
		{
			Debug.LogError("PrefabProxy failed on ranged weapon");
			return;
		}
		
		SaveMaterials(holoProxy, true, holoProxy.IsCurrentlyShowing);
		if(holoProxy.IsCurrentlyShowing)
		{
			ShowMaterials(holoProxy, true);
		}
		holoProxy.transform.parent = rangedParent.transform;
		holoProxy.transform.localScale = Vector3.one;
		DestroyAllScripts(holoProxy.Prefab);
		UpdateWeaponPositions();
	}
	
	/// <summary>
	/// Every MonoBehaviour under the prefab, at any depth, is removed so the copy is display-only.
	/// Unity's Destroy takes effect at the end of the frame.
	/// </summary>
	private void DestroyAllScripts(GameObject prefab)
	{
		MonoBehaviour[] monoBehaviours = prefab.GetComponentsInChildren<MonoBehaviour>();
		foreach (MonoBehaviour monoBeh in monoBehaviours)
		{
			Destroy(monoBeh);
		}
	}
	
	
	/// <summary>
	/// Takes effect at the next RefreshCam, which runs on display or character load.
	/// </summary>
	public void SetCameraLocationId(TurntableCameraLocationId id)
	{
		cameraLocationId = id;
	}
	
	public void SetCharacterScreenLoc(Vector3 screenLoc)
	{
		characterScreenLoc = screenLoc;
	}
	
	/// <summary>
	/// length must be positive, or the modulo divides by zero. C# remainder keeps the dividend's
	/// sign, so (0, -6, 5) gives offset -1, index -1, then 4. (4, 7, 5) gives offset 2, index 6,
	/// then 1.
	/// </summary>
	public static int NextCircularIndex(int currIndex, int offset, int length)
	{
		offset = offset % length;
		currIndex += offset;

		if (currIndex < 0)
		{
			currIndex += length;
		}
		
		return currIndex % length;
	}
}
