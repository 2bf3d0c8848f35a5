using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneTransitionWait : SceneTransition
{
	/// <summary>
	/// Limit in real seconds on how long all wait objects may take, counted from the start of
	/// DoWait.
	/// </summary>
	private const int MAX_WAIT_TIME = 35;
	
    private bool waitComplete = false;
    private bool fastForwarded = false;
    List<WaitObject> waitObjects;
    private bool doWait = true;

    void Awake()
    {
    }

    public override void PrepareTransition()
    {
        base.PrepareTransition();
    }

    public override void BeginTransition()
    {
        base.BeginTransition();
        if (doWait)
        {
            StartCoroutine(DoWait());
        }
    }

    public override void UpdateTransition(float t)
    {
		
    }

    public override void Pump()
    {
        if (doWait)
        {
            // Holds the base Pump back until every wait object has finished or the time limit has
            // passed.
            if (waitComplete)
            {
                //this is sort of a hack, but we want to be sure we always 
                //fast forward by the same amount, and the wait might
                //complete at varying times depending on whether or not
                //this object is being skipped and fast forwarded
                if (!fastForwarded)
                {
                    FastForwardToEnd(3.0f);
                    fastForwarded = true;
                }
                base.Pump();
            }
        }
        else
        {
            base.Pump();
        }
    }

    IEnumerator DoWait()
    {
        float startTime = Time.realtimeSinceStartup;
        // Waits for the manager to publish a non-empty wait list. If none ever appears, this loops
        // forever because the time limit is not checked here.
        while (SceneTransitionManager.GetTransitionWaitObjects() == null)
        {
            yield return null;
        }
        while (SceneTransitionManager.GetTransitionWaitObjects().Count <= 0)
		{
            yield return null;
        }
        waitObjects = SceneTransitionManager.GetTransitionWaitObjects();
        for (int i = 0; i < waitObjects.Count; i++ )
        {
		
            while (waitObjects[i].Complete == false)
			{
                if ((Time.realtimeSinceStartup - startTime) >= MAX_WAIT_TIME)
                {
                    // Stops waiting on this object only. Once the time limit is past, each
                    // remaining object is passed over straight away.
                    break;
                }
                yield return null;
            }
        }
        waitComplete = true;
        yield break;
    }
}
