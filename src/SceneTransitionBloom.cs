/*
 * Raises a camera Bloom effect during a scene transition. Awake caches the Bloom found on
 * cameraObject, and PrepareTransition records its current intensity and enables it.
 * UpdateTransition then sets the intensity to the recorded value plus intensity * t; for example,
 * 1 + 10 * 0.5 = 6.
 */
using UnityEngine;

[AddComponentMenu("SceneTransitions/SmoothBloom")]
public class SceneTransitionBloom : SceneTransition
{
    public GameObject cameraObject;
    public float intensity = 10.0f;

    private Bloom bloom;
    private float intensityOrig;

    void Awake()
    {
        if (cameraObject != null)
        {
            bloom = cameraObject.GetComponent<Bloom>();
        }
    }

    public override void PrepareTransition()
    {
        if (bloom)
        {
            intensityOrig = bloom.bloomIntensity;
            bloom.enabled = true;
        }
        base.PrepareTransition();
    }

    public override void UpdateTransition(float t)
    {
        if (bloom)
        {
            bloom.bloomIntensity = intensityOrig + intensity * t;
        }
    }
}
