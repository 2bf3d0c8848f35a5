using Mobage.GlobalPlatform;
using UnityEngine;
using ThriftDataModel;

/// <summary>
/// A custom controller for the mission button
/// </summary>
public class MissionButtonController : ButtonController {
	//Unity Inspector exposed attributes
	public int missionId;
	public UILabel label;
	
	//Unity callbacks -------------------------------------------------------------

	/// <summary>
	/// Tap this instance.
	/// </summary>
	public void Tap () {
		// Starts character prep for this mission. The final argument is passed to PushToScene as
		// true.
		CharacterPrepSceneModel sceneModel = new CharacterPrepSceneModel();
		sceneModel.missionId = missionId;
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.CharacterPrep, sceneModel, true);
	}
}
