using System;
using System.Collections.Generic;

/// <summary>
/// A named list of move actions that a Mover plays in order. The sequences on the spawner are
/// shared by every enemy, so each enemy gets its own copy through DeepCopy before anything in it is
/// changed.
/// </summary>
[Serializable]
public class MoveSequence
{
    public string name;
    public List<MoveAction> moveActions = new List<MoveAction>();

    public static MoveSequence DeepCopy(MoveSequence source)
    {
        MoveSequence copy = new MoveSequence();
        copy.name = source.name;
        foreach (MoveAction action in source.moveActions)
        {
            copy.moveActions.Add(action.Copy());
        }
        return copy;
    }
}

/// <summary>
/// One step of a sequence: where the mover heads on x and z and how long it takes to get there. An
/// axis whose value is Unused keeps its current position.
/// </summary>
[Serializable]
public class MoveAction
{
    public MoveValue xPosition = new MoveValue();
    public MoveValue zPosition = new MoveValue();
    public float duration;
    public TweenMethod tween = TweenMethod.Linear;

    public MoveAction Copy()
    {
        MoveAction copy = new MoveAction();
        copy.xPosition = xPosition.Copy();
        copy.zPosition = zPosition.Copy();
        copy.duration = duration;
        copy.tween = tween;
        return copy;
    }
}

/// <summary>
/// A position on one axis, read according to what it is relative to (see Mover.Goal).
/// </summary>
[Serializable]
public class MoveValue
{
    public float value;
    public Relation relativeTo = Relation.Unused;

    public MoveValue Copy()
    {
        MoveValue copy = new MoveValue();
        copy.value = value;
        copy.relativeTo = relativeTo;
        return copy;
    }
}
