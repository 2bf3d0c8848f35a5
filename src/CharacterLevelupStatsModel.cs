/// <summary>
/// Carries a character's start and end level, melee damage, ranged damage and HP, plus an asset
/// name and bundle id, for the CharacterLevelupStats scene. The constructor selects that scene and
/// starts the name empty.
/// </summary>
public class CharacterLevelupStatsModel : PopupController.Model
{
	public string charName;
	public int startLevel;
	public int endLevel;
	public int startMeleeDmg;
	public int endMeleeDmg;
	public int startRangedDmg;
	public int endRangedDmg;
	public int startHp;
	public int endHp;
	public string assetName;
	public int bundleId;

	public CharacterLevelupStatsModel()
	{
		scene = SceneRegistry.Scene.CharacterLevelupStats;
		
		charName = string.Empty;
	}
}
