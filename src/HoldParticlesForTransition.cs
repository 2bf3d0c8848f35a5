using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps child particle systems switched off during the transition-in, then turns them back on when
/// it starts.
/// </summary>
public class HoldParticlesForTransition : MonoBehaviour
{
    private ParticleSystem[] systems;

    void OnPrepareTransitionIn()
    {
        StartCoroutine(HoldParticles());
    }

    IEnumerator HoldParticles()
    {
        //We need to wait 1 frame so the Start() gets called in the ParticleSystems first.
        yield return 0;
        
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach ( ParticleSystem p in systems ){
            p.gameObject.SetActive(false);
        }
    }

    void OnBeginTransitionIn()
    {
        // Null when transition-in begins before the coroutine has run.
        if (systems == null) return;
        
        foreach ( ParticleSystem p in systems ){
            p.gameObject.SetActive(true);
        }
    }
}
