/*
 * Lays skid trails under each skid source while the Rigidbody skids: velocity turned more than
 * angleThreshold degrees from its forward, or speed up by more than accelThreshold since last
 * frame, and only while at most 0.1 high. Entering a skid spawns the trails; after minSkidTime
 * without one they are left behind with SelfDestruct on.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkidMarks : MonoBehaviour 
{
    public GameObject skidMarkPrefab;
    public List<GameObject> skidSources;
    public float minSkidTime = 0.25f;
    public float angleThreshold = 3.0f;
    public float accelThreshold = 1.0f;

    private Rigidbody rb;
    private bool skidding;
    [HideInInspector]
    public bool enableSkidMarks;
    private float thisSkidTime;
    private float prevVelocity;

    void Awake()
    {
        // Falls back to the nearest Rigidbody above the parent when this object has none.
        rb = rigidbody;
        if (rb == null) rb = Utilities.GetComponentInParents<Rigidbody>(transform.parent);
    }

    void Start()
    {
        skidding = false;
    }
    void Update()
    {
        bool skidCondition = false;
        bool noSkidRequired = false;
        if (enableSkidMarks)
        {
            if (rb.velocity != Vector3.zero)
            {
                // Degrees between travel direction and facing, 0 to 180; a 5 degree drift beats
                // the default threshold of 3.
                float angle = Quaternion.Angle(Quaternion.LookRotation(rb.velocity), Quaternion.LookRotation(rb.transform.forward));
                if (angle>angleThreshold) skidCondition = true;
            }

            float curVelocity = rb.velocity.magnitude;
            // A per-frame speed change, not per second: 20 to 21.5 gives 1.5, a skid at the
            // default 1.0.
            float velDiff = curVelocity-prevVelocity;
            
            if (velDiff > accelThreshold)
            {
                skidCondition = true;
            }

            prevVelocity = curVelocity;
            
            if (transform.position.y>0.1f) 
            {
                skidCondition = false;
                // Off the ground the trails are dropped at once, not after minSkidTime.
                noSkidRequired = true;
            }
        }

        if (skidCondition)
        {
            // Trails are spawned only on entering a skid, one per source.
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
            // Every skid frame restarts the grace period.
            thisSkidTime = 0.0f;
        }
        else if (skidding)
        {
            if (!enableSkidMarks || noSkidRequired || thisSkidTime>minSkidTime)
            {
                thisSkidTime = 0.0f;
                foreach (GameObject source in skidSources)
                {
                    TrailRenderer trail = source.GetComponentInChildren<TrailRenderer>();
                    if (trail != null)
                    {
                        // The trail stops following the source and stays where it was laid.
                        trail.transform.parent = rb.transform.parent;

                        SelfDestruct selfdestruct = trail.GetComponent<SelfDestruct>();
                        if (selfdestruct) selfdestruct.enabled = true;
                    }

                }
                skidding = skidCondition;
            }
            else
            {
                thisSkidTime += Time.deltaTime;
            }
        }
    }
}
