/// <summary>
/// Scene model whose only addition is a heading string defaulting to "STORE".
/// </summary>
public class StoreRechargbleSceneModel : SceneModel
{
    public string headingString = "STORE";
}
