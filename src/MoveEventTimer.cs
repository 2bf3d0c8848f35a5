using UnityEngine;

/// <summary>
/// Holds once time seconds have passed since the event was armed.
/// </summary>
public class MoveEventTimer : MoveEvent
{
    public float time;

    public override bool Check(Mover mover)
    {
        return Time.time - armedTime >= time;
    }
}
