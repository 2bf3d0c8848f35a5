/*
 * On click, pushes the chosen scene through SceneTransitionManager.
 */
using UnityEngine;

public class GotoSceneButtonController : MonoBehaviour {
    public SceneRegistry.Scene scene;

    void OnClick() {
        SceneTransitionManager.PushToScene(scene, null, true);
    }
}
