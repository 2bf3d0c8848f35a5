using UnityEngine;

public class InitializationManager : Singleton<InitializationManager> {
	
	// Use awake to initialize manager classes so they can handle event callbacks ahead of others.
	public void Awake()
	{	
		// Creating StartupManager here starts the whole startup sequence.
		Singleton<StartupManager>.Instantiate();
	}
}
