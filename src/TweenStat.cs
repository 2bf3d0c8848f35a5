using UnityEngine;

// based off of TWeenColor but sets ints, not colors
/// <summary>
/// Tween the label's values.
/// </summary>
public class TweenStat : TweenColor
{
	//starting label value
	public int startVal;
	//ending label value
	public int endVal;
	//label to assign stat values to
	public UILabel label = null;

	//factor of the previous update
	private float prevFactor;

	/// <summary>
	/// The label falls back to the UILabel on the same object.
	/// </summary>
	protected override void Start ()
	{
		if( label == null )
		{
			label = GetComponent<UILabel> ();
		}
		
		// The base Start runs after the label is resolved.
		base.Start ();
	}
	
	
	/// <summary>
	/// Counts a label's number from startVal to endVal. The base color tween still runs alongside
	/// it.
	/// </summary>
	protected override void OnUpdate (float factor, bool isFinished)
	{
		base.OnUpdate (factor, isFinished);
		
		// Assign the interpolated value
		if (label != null)
		{
			// While the factor rises, the value is interpolated and truncated. Example: 10 to 20
			// at 0.55 gives 15. When the factor does not rise, as at the end or on a reverse, the
			// label shows endVal.
			if( prevFactor < factor )
			{
				//tween
				label.text = ((int)(startVal * (1f - factor) + endVal * factor)).ToString ();
			}			
			else
			{
				//final tween value
				label.text = endVal.ToString ();
			}
		}	
		
		prevFactor = factor;
	}

	public override void SetEndToCurrentValue ()
	{	
		base.SetEndToCurrentValue ();
		// Setting this to -1 makes the next update count as rising, so it interpolates.
		prevFactor = -1f;
	}

	public override void SetStartToCurrentValue ()
	{
		base.SetStartToCurrentValue ();
		prevFactor = -1f;
	}
}
