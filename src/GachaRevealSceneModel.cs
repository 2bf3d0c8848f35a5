using ThriftDataModel;
using ThriftProtocol;
using System.Collections.Generic;


/**
 * Model for the GachaRevealScene.
 * This also stores the list of bonus items to be shown at the end of the animation.
 **/ 
public class GachaRevealSceneModel : SceneModel
{
	// Shader param string for the pedestal
	public const string SHADER_GLOW_PARAM_PEDESTAL = "_Glow";
	
	// List of IDs for all 3 columns of items to display
	public List<string> rangedIds;
	/// <summary>
	/// Each list holds the ids for one of the three display columns.
	/// </summary>
	public List<string> meleeIds;
	public List<string> techIds;
	
	// List of bonus items, must be passed from gacha to reveal 
	public List<GachaExtraItem> bonusItems;
}
