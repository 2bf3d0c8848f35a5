/*
 * Fades a UIPanel's alpha between from and to as t moves from 0 to 1. The panel is looked up
 * lazily on the first prepare or update.
 */
using UnityEngine;

[AddComponentMenu("SceneTransitions/SmoothUIPanelAlpha")]
public class SceneTransitionUIPanelAlpha : SceneTransition
{
    public float from = 0.0f;
    public float to = 1.0f;

    private UIPanel panel;

    void Awake()
    {
    }

    void FindPanel()
    {
        panel = GetComponent<UIPanel>();
    }

    public override void PrepareTransition()
    {
        if (panel == null)
        {
            FindPanel();
        }
        base.PrepareTransition();
    }

    public override void UpdateTransition(float t)
    {
        if (panel == null)
        {
            FindPanel();
        }

        if (panel)
        {
            // Linear interpolation; for example, from 0 and to 1 at t = 0.25 give an alpha of
            // 0.25.
            panel.alpha = from * (1.0f - t) + to * t;
        }
    }
}
