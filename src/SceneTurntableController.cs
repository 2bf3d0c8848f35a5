/*
 * Points the shared character turntable at this scene's camera location. Refresh fetches the
 * turntable through PersistentSceneObjects and sets its location id. If the turntable has a child
 * camera, Refresh projects characterLocation to screen space through uiCamera and passes that
 * point to the turntable and, when present, to its character instance's camera move.
 */
using UnityEngine;

public class SceneTurntableController : MonoBehaviour 
{
	public TurntableCameraLocationId turntableCameraLocation;
	public GameObject characterLocation;
	public Camera uiCamera;
	
	public void Refresh()
	{
		CharacterTurntableController turntable = GetComponent<PersistentSceneObjects>().GetPersistentObjectComponent<CharacterTurntableController>();
		if(turntable != null)
		{
			turntable.SetCameraLocationId(turntableCameraLocation);	
			
			Camera turntableCamera = turntable.GetComponentInChildren<Camera>();
			if(turntableCamera != null)
			{
				Vector3 characterScreenLoc = uiCamera.WorldToScreenPoint(characterLocation.transform.position);
				turntable.SetCharacterScreenLoc(characterScreenLoc);
				
				CharacterTurntableInstance instance = turntable.GetComponentInChildren<CharacterTurntableInstance>();
				if(instance != null)
				{
					instance.MoveCameraTo(turntableCamera, turntableCameraLocation, characterScreenLoc);
				}
			}
		}
	}
}
