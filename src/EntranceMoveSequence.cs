using System;

/// <summary>
/// The sequence an enemy plays as it enters at a spawn point. Its name is the entrance and the
/// starting form, for example "Front_Car".
/// </summary>
[Serializable]
public class EntranceMoveSequence : MoveSequence
{
}
