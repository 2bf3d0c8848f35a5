/*
 * Typed scene controller that keeps the incoming model as T in the model field. When no model, or
 * only the default transition model, is given, it swaps in MakeDefaultModel's result if that
 * result is not null.
 */
using UnityEngine;
using BridaFen;

public class SceneController<T> : SceneControllerBase where T : SceneModel {
    protected T model;

    protected virtual T MakeDefaultModel() {
        return default(T);
    }

    protected override void SetOriginalModel(SceneModel sceneModel) {
        T m = sceneModel as T;
        // A model of some other type fails the assertion, yet it still falls back to the default
        // model.
        if (m == null || sceneModel == null || sceneModel.GetType() == typeof(SceneTransitionManager.DefaultSceneModel)) {
            Assert.True(sceneModel == null || sceneModel.GetType() == typeof(SceneTransitionManager.DefaultSceneModel),
                    "We were given the wrong kind of model " + (sceneModel != null ? (object)sceneModel.GetType() : "null") + ", expecting " + typeof(T).Name);
            m = MakeDefaultModel();
            if ( m != null ) {
                sceneModel = m;
                ReplaceModel(m);
            }
        }
        base.SetOriginalModel(sceneModel);
    }

    protected override void SetModel(SceneModel sceneModel) {
        base.SetModel(sceneModel);
        model = sceneModel as T;
    }
}
