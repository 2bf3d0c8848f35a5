/// <summary>
/// Four tween methods selected by name; Linear, at zero, is an unset field's value.
/// </summary>
public enum TweenMethod
{
    Linear,
    Immediate,
    Impulse,
    EaseInOut
}
