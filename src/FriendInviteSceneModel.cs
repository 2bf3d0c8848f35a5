/// <summary>
/// Scene model for the friend invite scene. It adds no state to SceneModel.
/// </summary>
public class FriendInviteSceneModel : SceneModel
{
    public FriendInviteSceneModel()
    {
    }
}
