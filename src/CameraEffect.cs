using UnityEngine;

//camera effects that can be triggered
public enum CameraEffect
{
    /// <summary>
    /// These are the effects a camera can trigger.
    /// </summary>
    Shake
}

//structure for the position and fov
public struct CameraState
{
    /// <summary>
    /// The velocity fields go with each value, which suits damped smoothing.
    /// </summary>
    public Vector3 position;
    public Vector3 positionVelocity;
    public Vector3 lookAt;
    public Vector3 lookAtVelocity;
    public float fov;
    public float fovVelocity;
}

//interface for a camera effect
public interface CameraEffectInterface
{
    /// <summary>
    /// Reports whether the effect is still running.
    /// </summary>
    bool IsEffectActive();
    void OnEnter( float intensity );
    /// <summary>
    /// This is applied in LateUpdate, after the objects it follows have moved.
    /// </summary>
    void EffectLateUpdate();
}
