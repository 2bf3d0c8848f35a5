/*
 * Drives a particle system by scrubbing its playback time from an intensity value on each physics
 * step, and can push its intensity and color down to nested controllers.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    public float intensity;   
	public bool applyIntensityToSubControllers;
    public Color color;

    private ParticleController[] subControllers;

    void Start()
    {
        // GetComponentsInChildren also returns this component itself, so the list includes this
        // controller.
        subControllers = GetComponentsInChildren<ParticleController>();

        CopyCurrentIntensityToChildren();
    }

    public void CopyCurrentIntensityToChildren()
    {
        foreach (ParticleController control in subControllers)
        {
            control.intensity = intensity;
            control.color = color;
        }
    }

    /// <summary>
    /// Stops the all particles.
    /// </summary>
    public void StopAllParticles()
    {
        // Disabling stops FixedUpdate, which would otherwise call Play again on the next step.
        this.enabled = false;
        this.particleSystem.Stop();

        foreach (ParticleController controller in subControllers)
        {
            controller.enabled = false;
            controller.particleSystem.Stop();
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void FixedUpdate()
    {
        // Intensity is used as the playback time in seconds, so it is kept between 0.0001 and
        // 0.99.
        intensity = Mathf.Clamp(intensity, 0.0001f, 0.99f);

        this.particleSystem.time = intensity;
        this.particleSystem.startColor = color;

        if(applyIntensityToSubControllers)
        {
            CopyCurrentIntensityToChildren();
        }

        if (!this.particleSystem.isPlaying)
        {
            this.particleSystem.Play();
        }
    }
}
