//A list of the missile's possible phases

public enum MissilePhase
{
	/// <summary>
	/// These are the missile phases, in order.
	/// </summary>
	Drop,
	Fire
}
