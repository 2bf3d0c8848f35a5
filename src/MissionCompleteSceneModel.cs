/// <summary>
/// Carries mission-end results to a scene: stats, server finish response, level-up data, XP gained,
/// boss flag, and success (true by default).
/// </summary>
public class MissionCompleteSceneModel : SceneModel
{
	
	public PlayerStatTracker playerStats;
	
	public ThriftProtocol.Mission.MissionFinishResponse serverResponse;
    public CharacterLevelupStatsModel levelUpData;
	
	public ThriftDataModel.Mission mission;
	public bool characterLevelUp;
	public int xpGained;
	public bool hasBoss;
	public bool missionSuccessful = true;

}
