/*
 * Runs a state machine from its starting state; once no state is current, it pushes the main menu
 * scene.
 */
using UnityEngine;

public class OpeningCinematicSceneController : GameSceneController<OpeningCinematicSceneModel> {
	public FSM.StateMachine stateMachine;
	public FSM.State startingState;
	
	bool transitioning = false;
	
	public override void Awake() {
		base.Awake();
	}
	
	public void Start() {
		stateMachine.StartAtState(startingState);
	}
	
	public void Update() {
		if( !transitioning && stateMachine.currentState == null) {
			// Set first so that later frames do not push the scene again.
			transitioning = true;
			MainMenuSceneModel model = new MainMenuSceneModel();
			SceneTransitionManager.PushToScene(SceneRegistry.Scene.MainMenu, model, false);
		}	
	}
}
