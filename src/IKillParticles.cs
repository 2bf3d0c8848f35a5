/// <summary>
/// callback that shuts particles off instantly
/// </summary>
public delegate void KillParticlesDelegate();

/// <summary>
/// provides an instant particle shutoff because destroy object has a 2 frame delay
/// </summary>
public interface IKillParticles
{
    /// <summary>
    /// Register and unregister calls should be paired, so a delegate is not left in place after its
    /// owner is gone.
    /// </summary>
    void KillParticlesRegister( KillParticlesDelegate func );
    void KillParticlesUnregister( KillParticlesDelegate func );
}
