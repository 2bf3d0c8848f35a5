/*
 * Runs the inherited rotate transition only when destinationScene equals
 * SceneTransitionManagerHelper.otherScene. Otherwise PrepareTransition sets skip, and both prepare
 * and update return early.
 */
using UnityEngine;

public class SceneTransitionRotateSpecific : SceneTransitionRotate
{
	public SceneRegistry.Scene destinationScene;
    private bool skip = false;

    public override void PrepareTransition()
    {
    	skip = false;
    	
        if (destinationScene != SceneTransitionManagerHelper.otherScene)
        {
        	skip = true;
        }
        if (skip == true)
		{
			return;
		}
        
        base.PrepareTransition();
    }

    public override void UpdateTransition(float t)
    {
		if (skip == true)
		{
			return;
		}
		
        base.UpdateTransition(t);
    }
}
