/// <summary>
/// Scene model for character preparation. Its missionId stays -1 until it is assigned.
/// </summary>
public class CharacterPrepSceneModel : SceneModel
{
	public int missionId = -1;
}
