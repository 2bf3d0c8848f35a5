/// <summary>
/// Popup data that carries a CharacterDetailSceneModel, so a character's stats travel with the
/// popup.
/// </summary>
public class CharacterUpgradeStatsModel : StandardPopupDataModel
{
	public CharacterDetailSceneModel charDetailSceneModel;
}
