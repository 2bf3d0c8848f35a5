/*
 * Lays skid trails like SkidMarks, but measures motion from this transform's position change each
 * frame instead of a Rigidbody: sideways speed over sideThreshold, or forward acceleration over
 * accelThreshold per second squared, marks a skid unless higher than 0.1. Trails left behind are
 * unparented and given two seconds to live.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkidMarksPlayer : MonoBehaviour 
{
    public GameObject skidMarkPrefab;
    public List<GameObject> skidSources;
    public float minSkidTime = 0.25f;
    public float sideThreshold = 3.0f;
    public float accelThreshold = 1.0f;

    private bool skidding;
    [HideInInspector]
    public bool enableSkidMarks;
    private float thisSkidTime;
    private Vector3 prevPosition;
    private float prevVelocity;

    void Start()
    {
        skidding = false;
        prevPosition = transform.position;
    }
    void Update()
    {
        bool skidCondition = false;
        bool noSkidRequired = false;

        foreach (GameObject source in skidSources)
        {
            // While any source is inactive the whole update is skipped, position tracking
            // included.
            if (!source.activeInHierarchy) return;
        }

        if (enableSkidMarks)
        {
            Vector3 posDif = transform.position - prevPosition;
            // Forward speed in units per second: 0.5 along z in 0.02 s gives 25.
            float curVelocity = posDif.z / Time.deltaTime;
            // Acceleration per second: 25 to 25.01 over 0.02 s gives 0.5, under the default 1.0.
            float velDiff = (curVelocity - prevVelocity)/Time.deltaTime;
            float curSide = posDif.x/Time.deltaTime;
            
            prevPosition = transform.position;
            prevVelocity = curVelocity;

            // Either direction counts; a lateral speed of 4 exceeds the default 3.
            if (Mathf.Abs(curSide) > sideThreshold)
            {
                skidCondition = true;
            }

            if (velDiff > accelThreshold)
            {
                skidCondition = true;
            }
            
            if (transform.position.y>0.1f) 
            {
                skidCondition = false;
                noSkidRequired = true;
            }
        }
        else
        {
            // Followed while marks are off, so the first frame they are on measures one frame's motion.
            prevVelocity = (transform.position.z - prevPosition.z) / Time.deltaTime;
            prevPosition = transform.position;
        }

        if (skidCondition)
        {
            // Trails spawn once per skid, on its first frame.
            if (!skidding)
                foreach (GameObject source in skidSources)
                {
                    GameObject trail = GameObject.Instantiate(skidMarkPrefab) as GameObject;
                    trail.transform.parent = source.transform;
                    trail.transform.localPosition=Vector3.zero;
                    trail.transform.rotation=Quaternion.identity;

                    SelfDestruct selfdestruct = trail.GetComponent<SelfDestruct>();
                    if (selfdestruct) selfdestruct.enabled = false;
                }

            skidding = skidCondition;
            // Each skid frame restarts the grace period, so trails persist minSkidTime past the
            // last one.
            thisSkidTime = 0.0f;
        }
        else if (skidding)
        {
            // Marks turned off or leaving the ground end the skid at once.
            if (!enableSkidMarks || noSkidRequired || thisSkidTime>minSkidTime)
            {
                thisSkidTime = 0.0f;
                
                DetachSkidMarks();

                skidding = skidCondition;
            }
            else
            {
                thisSkidTime += Time.deltaTime;
            }
        }
    }

    void DetachSkidMarks()
    {
        foreach (GameObject source in skidSources)
        {
            TrailRenderer trail = source.GetComponentInChildren<TrailRenderer>();
            if (trail != null)
            {
                // Moved to the scene root so it stays where laid instead of following the source.
                trail.transform.parent = null;

                SelfDestruct selfdestruct = trail.GetComponent<SelfDestruct>();
                if (selfdestruct)
                {
                    selfdestruct.enabled = true;
                    // Each detached trail is destroyed two seconds later.
                    selfdestruct.life = 2f;
                }
            }

        }
    }
}
