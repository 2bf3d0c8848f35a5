/// <summary>
/// Popup data whose constructor records a mission's energon amount as a float.
/// </summary>
public class EnergonRechargePopupModel : StandardPopupDataModel
{
	public float MissionEnergon;
	
	public EnergonRechargePopupModel(float missionEnergon)
	{
		this.MissionEnergon = missionEnergon;
	}
}
