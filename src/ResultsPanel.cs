/// <summary>
/// Shared base for results panels. Initialize stores the player stats, server response and mission
/// and sets initialized, which subclass Start coroutines poll before reading them. ShouldShow
/// defaults to true, and subclasses narrow it. Subclasses raise lockCounter while help or reward
/// popups are open and lower it when they close.
/// </summary>
public class ResultsPanel : UnityEngine.MonoBehaviour
{
	private PlayerStatTracker _playerStats;
	private ThriftProtocol.Mission.MissionFinishResponse _serverResponse;
	private bool _initialized;
	private ThriftDataModel.Mission _mission;

	[UnityEngine.HideInInspector]
	public int lockCounter;

	public void Initialize(PlayerStatTracker playerStats, ThriftProtocol.Mission.MissionFinishResponse serverResponse, ThriftDataModel.Mission currentMission)
	{
		this._playerStats = playerStats;
		this._serverResponse = serverResponse;
		this._initialized = true;
		this._mission = currentMission;
	}

	public virtual bool ShouldShow(PlayerStatTracker playerStats, ThriftProtocol.Mission.MissionFinishResponse serverResponse)
	{
		return true;
	}

	public ThriftDataModel.Mission mission
	{
		get
		{
			return this._mission;
		}
	}

	public bool initialized
	{
		get
		{
			return this._initialized;
		}
	}

	public PlayerStatTracker playerStats
	{
		get
		{
			return this._playerStats;
		}
	}

	public ThriftProtocol.Mission.MissionFinishResponse serverResponse
	{
		get
		{
			return this._serverResponse;
		}
	}
}
