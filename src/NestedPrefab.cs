using UnityEngine;

// This component instantiates a child prefab when all other scene initialization
// is done.  It is useful for instantiating single instance objects which need 
// to persist for back reference to reset the object in the prefab and for some
// infoview design assets
[ExecuteInEditMode()]
public class NestedPrefab : MonoBehaviour {

	public Transform prefab;
	
	public GameObject callbackTarget;
	public string callbackFunction;
	
	void Awake() {
		if( prefab == null ) {
			return;
		}
		
		Transform child = Instantiate( prefab ) as Transform;
		child.parent = transform;
		// The local transform is copied from the prefab, so the child keeps its authored placement
		// under this parent.
		child.localPosition = prefab.localPosition;
		child.localScale = prefab.localScale;
		child.localRotation = prefab.localRotation;
		
		if( callbackTarget != null ) {
			// The callback is given this object. DontRequireReceiver means a missing method does
			// not cause an error.
			callbackTarget.gameObject.SendMessage( callbackFunction, 
				gameObject, SendMessageOptions.DontRequireReceiver );
		}
	}
}
