//A list of the player's bossDefeat states


public enum BossDefeatState
{
	/// <summary>
	/// These are the stages of a boss defeat, in order.
	/// </summary>
	WaitForDefeat,
	Defeat,
	Done
}
