/// <summary>
/// An empty StandardPopupDataModel subtype; only the type distinguishes it from others.
/// </summary>
public class LowStarsSceneModel : StandardPopupDataModel
{
}
