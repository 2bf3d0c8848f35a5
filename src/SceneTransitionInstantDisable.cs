/*
 * Deactivates its own GameObject on the first transition update, whatever the value of t.
 */
using UnityEngine;

public class SceneTransitionInstantDisable : SceneTransition
{
    public override void UpdateTransition(float t)
    {
        gameObject.SetActive(false);
    }
}
