/// <summary>
/// An empty StandardPopupDataModel subtype, filled and shown by
/// SceneTransitionManagerHelper.LowCreditsPopup.
/// </summary>
public class LowCreditsSceneModel : StandardPopupDataModel
{
}
