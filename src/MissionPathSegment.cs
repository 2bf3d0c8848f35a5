/*
 * Sizes a dashed path segment. Update copies the current length into the dash sprite's width every
 * frame and offsets the sprite along x by half that width. SetTotalSegmentLength with trackTotal
 * set also updates the current length.
 */
using UnityEngine;

public class MissionPathSegment : MonoBehaviour
{
    private int segmentLength = 0;
    private int currentLength = 0;

    public UISprite dashObject;

    public int dashLength = 0;

    public int TotalSegmentLength()
    {
        return segmentLength;
    }

    public int CurrentSegmentLength()
    {
        return dashObject.width;
    }

    public void SetTotalSegmentLength(int length, bool trackTotal)
    {
        segmentLength = length;
        if (trackTotal)
        {
            SetSegmentLength(length);
        }
    }

    void Update()
    {
        dashObject.width = currentLength;
        dashObject.transform.localPosition = new Vector3( dashObject.width * 0.5f, 0.0f, 0.0f);
    }

    public void SetSegmentLength(int length)
    {
        currentLength = length;
    }
}
