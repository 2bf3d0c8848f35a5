/*
 * Chains intro animations through nextObject links. PrepareAnimation walks the whole chain first.
 * StartAnimating then runs each link in turn, and each one starts the next when it finishes. This
 * base version has no animation and passes control on at once.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class AnimateIn : MonoBehaviour {

	public GameObject nextObject;

	public virtual void PrepareAnimation() {
		if (nextObject) {
			// The linked object must carry an AnimateIn component, because the call is made on
			// what GetComponent returns.
			nextObject.GetComponent<AnimateIn>().PrepareAnimation();
		}
	}

    public virtual void StartAnimating() {

        DoneAnimating();
    }

    protected virtual void DoneAnimating() {
        if (nextObject) {
            nextObject.GetComponent<AnimateIn>().StartAnimating();
        }
    }

}
