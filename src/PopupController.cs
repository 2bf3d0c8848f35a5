using UnityEngine;

// A base for popup controllers. New popup controllers should inherit from
// this class.
public class PopupController : MonoBehaviour
{
    public class Model {
        public int id;

        public SceneRegistry.Scene scene = SceneRegistry.Scene._NULL;

        public bool _destroy;
    }

    public Model sceneModel;

    public virtual void Awake()
    {
        // The popup takes the model on top of PopupManager's stack as it wakes, so the model must
        // be pushed before the scene loads.
        sceneModel = PopupManager.CurrentPopupDM;

        if (sceneModel == null) {
            Log.Warning("PopupController.Awake: No Model on the stack");
            return;
        }

        AdjustCameraAndPosition();
        PopupManager.RegisterPopupController(this);
    }

    // Only adjusts position and depth if a camera is found on the object that
    // this script is attached to, otherwise it does nothing.
    protected virtual void AdjustCameraAndPosition()
    {
        Camera cam = GetComponent<Camera>();

        if (cam == null) {
            return;
        }

        // Objects should be unique with regard to 'depth' because PopupManager
        // uses depth to figure out which popup is the topmost popup in the
        // stack.
        cam.depth = sceneModel.id + 10;

        // Shift the child down the z axis so that popups appear to be "behind"
        // one another.
        transform.AddLocalPosition(new Vector3(0, 0, -sceneModel.id));
    }

    public virtual void Close()
    {
        PopupManager.Hide(sceneModel);
    }

    public virtual void Dispose()
    {
        GameObject.Destroy(this.gameObject);
        // The destroy happens before the manager is told the popup was disposed.
        PopupManager.RegisterPopupDisposed();
    }
}
