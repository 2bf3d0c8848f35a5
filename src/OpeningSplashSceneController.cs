/*
 * Forces landscape orientation, switches to auto-rotation after half a second, and pushes the
 * preload scene after timeToNextScene seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ThriftDataModel;

public class OpeningSplashSceneController : GameSceneController<OpeningSplashSceneModel> {
	public float timeToNextScene;
	
	private IEnumerator Start() {
		Screen.orientation = ScreenOrientation.Landscape;
		// Called by name through Invoke, so renaming setToAutoRotate silently breaks this delayed
		// call.
		Invoke("setToAutoRotate",0.5f);
		yield return new WaitForSeconds(timeToNextScene);
		OpeningPreLoadSceneModel model = new OpeningPreLoadSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.OpeningPreLoad, model, false);
	}
	
	void setToAutoRotate(){
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
}
