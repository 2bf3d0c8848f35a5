using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// First phase: shows the swipe hint and, on the first right swipe or the release of a press, hands
/// over to nextPhase.
/// </summary>
public class InitiatePhase : MonoBehaviour
{
    public TweenPosition swipeHint;
    public Transform swipeToPos;
    public MonoBehaviour nextPhase;
    public SwipeGestureController swipeDetect;
    public GameObject cubeParent;

    // Use this for initialization
    void Start()
    {
        this.swipeHint.gameObject.SetActive(true);
        this.cubeParent.SetActive(true);

        swipeHint.from = swipeHint.transform.localPosition;
        swipeHint.enabled = true;

        swipeDetect.pressDelegate = InitialTouch;
        swipeDetect.dragDelegate = InitialDrag;
    }


    /// <summary>
    /// Callback for when we drag the screen.  Starts the transition.
    /// </summary>
    /// <param name="delta">Delta.</param>
    public void InitialDrag(Vector2 delta)
    {
        // Only a rightward drag counts; a drag to the left or no drag at all is ignored.
        if (delta.x > 0.001f)
        {
            StartCoroutine(Transition());
        }
    }

    /// <summary>
    /// Callback for when we press down on the screen.  Starts the transition.
    /// </summary>
    /// <param name="pressed">If set to <c>true</c> pressed.</param>
    public void InitialTouch(bool pressed)
    {
        if (!pressed)
        {
            StartCoroutine(Transition());
        }
    }

    /// <summary>
    /// Updates the end pos of the tweener to the current screen scaled coordinates.
    /// </summary>
    void Update()
    {
        // The target is refreshed every frame so the hint follows swipeToPos when the screen scale
        // changes.
        swipeHint.to = swipeToPos.localPosition;
    }

    /// <summary>
    /// Transition
    /// </summary>
    private IEnumerator Transition()
    {
        // Both delegates are cleared first so a second touch cannot start Transition twice.
        this.swipeDetect.pressDelegate = null;
        this.swipeDetect.dragDelegate = null;

        Destroy(swipeHint.gameObject);
        // Waits one frame so the Destroy takes effect before the next phase turns on.
        yield return null;

        this.enabled = false;
        this.nextPhase.enabled = true;
    }
}
