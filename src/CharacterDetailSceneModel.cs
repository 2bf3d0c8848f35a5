/// <summary>
/// Holds a character's name, which starts as "-", and its HP, ranged damage, melee damage and max
/// level, each paired with an increase value.
/// </summary>
public class CharacterDetailSceneModel : SceneModel
{
	public string characterName = "-";
	public int hp;
	public int hpInc;
	public int rangedDmg;
	public int rangedDmgInc;
	public int meleeDmg;
	public int meleeDmgInc;
	public int maxLevel;
	public int maxLevelInc;
}
