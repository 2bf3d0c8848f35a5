using UnityEngine;

/// <summary>
/// This class delays update and lateupdate calls until [Init] has been called.
/// </summary>
public abstract class LateLoadedBehavior : MonoBehaviour {
	bool initialized = false;
	
	protected void Init() {
		this.initialized = true;
	}
	
	protected virtual void RealUpdate() {
		
	}
	
	/// <summary>
	/// Subclasses override RealUpdate and RealLateUpdate. Nothing runs until Init has been called.
	/// </summary>
	public void Update() {
		if (this.initialized) {
			RealUpdate();
		}
	}
	
	protected virtual void RealLateUpdate() {
		
	}
	public void LateUpdate() {
		if (this.initialized) {
			RealLateUpdate();
		}
	}
	
}
