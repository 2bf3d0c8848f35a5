/*
 * Draws a mission path segment as an AnimateIn link, growing it by dashLength every stepDelay
 * seconds. NextDash and the sequence completion call each other until the segment is full, and
 * only then is the next link started.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class AnimateInPath : AnimateIn {

	public MissionPathSegment segment;
	public int dashLength;
	public float stepDelay;

	public override void PrepareAnimation() {
		base.PrepareAnimation();
		gameObject.SetActive(false);
	}

    public override void StartAnimating() {
		gameObject.SetActive(true);

		// The segment is reset to zero length so the path always draws from its start.
		segment.SetSegmentLength(0);

		NextDash();
    }

	public void NextDash() {

		// If one more dash would reach or pass the end, the segment is set to its exact total and
		// the chain moves on. For a total of 10 and a dash of 3, the length goes 0, 3, 6, 9, and
		// then jumps straight to 10.
		if (segment.CurrentSegmentLength() + dashLength >= segment.TotalSegmentLength()) {
			segment.SetSegmentLength(segment.TotalSegmentLength());
			DoneAnimating();
		} else {
	        Sequence s = new Sequence(new SequenceParms()
	                                      .OnComplete(NextDash));

			// Each step waits stepDelay and then extends the line. When the sequence completes,
			// NextDash runs again.
			s.AppendInterval(stepDelay);

			s.AppendCallback(ExtendLine);

	        s.Play();
		}

	}

	private void ExtendLine() {
		segment.SetSegmentLength(segment.CurrentSegmentLength() + dashLength);
	}
}
