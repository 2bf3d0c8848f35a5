using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;


/// <summary>
/// This class holds instance-specific info and objects for one turntable prefab on a screen.
/// </summary>
public class CharacterTurntableInstance : MonoBehaviour
{
    /// <summary>
    /// Default camera locations when the turntable is instantiated.
    /// </summary>
    public List<TurntableCameraLocation> cameraLocations;
    /// <summary>
    /// Indicates if we found a camera location during move camera request.
    ///                 If not, we float spawned characters in space
    /// </summary>
    private bool foundCameraLocation = false;

    /// <summary>
    /// Moves the rig's camera to the provided location.
    /// </summary>
    /// <param name="turntableCamera">Rig's camera to move (e.g.</param>
    /// <param name="id">Camera location to go to</param>
    /// <returns></returns>
    public bool MoveCameraTo(Camera turntableCamera, TurntableCameraLocationId id, Vector3 screenLoc)
    {
        // we want to tween the camera from its current position
        // so right now, determine what that position and rotation is w.r.t. objects.
        // and our target position and rotation.

        //If we don't find our curr or target location, float characters in space at camera location 0
        Vector3 targetPosition = new Vector3(0,2.74f,-9.81f);
        // These are the fallback target, used when no location matches the id.
        Quaternion targetRotation = Quaternion.identity;
        Vector3 currPosition = turntableCamera.transform.position;
        Quaternion currRotation = turntableCamera.transform.rotation;
        foundCameraLocation = false;

        //attempt to find our target camera location
        foreach (TurntableCameraLocation location in cameraLocations)
        {
            // The first matching entry wins, so a duplicate id after it is never used.
            if (location.locationId == id)
            {
                targetPosition = location.locationObject.transform.position;
                targetRotation = location.locationObject.transform.rotation;
                foundCameraLocation = true;
                break;
            }
        }
        // The camera is placed at the target for a moment so that the ScreenToWorldPoint calls
        // below project from the target view instead of the current one.
        turntableCamera.transform.position = targetPosition;
        turntableCamera.transform.rotation = targetRotation;

        //we've just changed the camera : target position and back, so we have the target state.
        //offset the target by a bit to account for the mouse position
        Vector3 screenCenter =
            new Vector3(turntableCamera.pixelWidth * 0.5f, turntableCamera.pixelHeight * 0.5f, targetPosition.magnitude);
        // The depth is the distance of the target from the world origin, so the plane used for the
        // offset passes roughly through the models.
        Vector3 originalWorldPos = turntableCamera.ScreenToWorldPoint(screenCenter);
        // screenLoc is a copy, so overwriting its depth does not change the caller's value.
        screenLoc.z = screenCenter.z;

        // where we actually want to point the target camera
        Vector3 mousePoint = turntableCamera.ScreenToWorldPoint(screenLoc);

        // calculate the offset.
        targetPosition += (originalWorldPos - mousePoint);

        //set the camera back
        turntableCamera.transform.position = currPosition;
        // The original pose is restored so that the tween starts from where the camera really was.
        turntableCamera.transform.rotation = currRotation;

        // tween the target object
        HOTween.To(turntableCamera.transform, 0.5f, "position", targetPosition);
        // Both tweens run for 0.5 s, so position and rotation arrive together.
        HOTween.To(turntableCamera.transform, 0.5f, "rotation", targetRotation);


        //true means we found our location, false means we can't find it,
        //and characters are floating at location 0.
        return foundCameraLocation;
    }
    
}
