/*
 * Copies the inspector's lockStartupConnection flag onto the startup manager before the base scene
 * controller wakes.
 */
using UnityEngine;

public class GameSceneController<T> : SceneController<T> where T : SceneModel 
{
	public bool lockStartupConnection;

	public override void Awake ()
	{
		Singleton<StartupManager>.Instance.lockStartupConnection = lockStartupConnection;
		
		base.Awake();
	}
}
