/*
 * Keeps prefab instances alive across scene loads and attaches them to the current scene. On
 * Awake, each listed prefab is matched to an existing object tagged PersistentSceneObject, or else
 * instantiated and marked DontDestroyOnLoad. The instance is then placed under its entry's parent
 * object, keeping its local scale and position and taking the parent's layer. Other components
 * look instances up by component type or by prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class PersistentSceneObjects : MonoBehaviour {

	public List<PersistentSceneObject> persistentObjects;

	public void Awake() {
		InstantiatePersistentObjects();
	}

	private void InstantiatePersistentObjects() {
		foreach(PersistentSceneObject persistentObject in persistentObjects) {
			string prefabHandle = persistentObject.prefab.name;

			GameObject instance = null;

			List<GameObject> persistentObjectList = new List<GameObject>(GameObject.FindGameObjectsWithTag("PersistentSceneObject"));
			foreach(GameObject persistentObjectListItem in persistentObjectList) {
				// Unity names clones "<prefab>(Clone)", so any tagged object whose name contains
				// the prefab's name counts as a match.
				if(persistentObjectListItem.name.Contains(prefabHandle) == true) {
					instance = persistentObjectListItem;
					break;
				}
			}

			if(instance == null) {
				instance = Instantiate(persistentObject.prefab) as GameObject;
				DontDestroyOnLoad(instance);
			}

			persistentObject.SetInstance(instance);

			// Setting transform.parent keeps the world placement, so the local values are saved
			// and restored to keep the prefab's own offsets under the new parent.
			Vector3 originalScale = instance.transform.localScale;
			Vector3 originalPosition = instance.transform.localPosition;

			instance.transform.parent = persistentObject.parentObject.transform;
			instance.transform.localScale = originalScale;
			instance.transform.localPosition = originalPosition;

  			// ensure proper scaling to parent transform
			UIRect[] childrenRects = instance.GetComponentsInChildren<UIRect>();
			// Lets each UI rect under the instance react to its new parent.
			foreach(UIRect childRect in childrenRects) {
				childRect.ParentHasChanged();
			}

			// switch layer to same as parent
			if (instance.transform.parent != null) {
				Transform[] childrenTransforms = instance.GetComponentsInChildren<Transform>();
				foreach (Transform childTransform in childrenTransforms)
					childTransform.gameObject.layer = instance.transform.parent.gameObject.layer;
			}
		}
	}

	/// <summary>
	/// Returns the first instance, in list order, that has a T component, or null if none does.
	/// </summary>
	public T GetPersistentObjectComponent<T> () where T : Component {
		foreach(PersistentSceneObject persistentObject in persistentObjects) {
			GameObject persistentGameObject = persistentObject.GetInstance();
			if(persistentGameObject != null) {
				T component = persistentGameObject.GetComponent<T>();
				if(component != null) {
					return component;
				}
			}
		}

		return null;
	}

	public GameObject GetPersistentObject(GameObject prefab) {
		foreach (PersistentSceneObject persistentObject in persistentObjects) {
			if (persistentObject.prefab == prefab)
				return persistentObject.GetInstance();
		}

		return null;
	}
}
