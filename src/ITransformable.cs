/// <summary>
/// Implementers change to a CharacterForm and report which form they currently hold.
/// </summary>
public interface ITransformable
{
    void TransformTo( CharacterForm form );
    CharacterForm CurrentForm();
}
