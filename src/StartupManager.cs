/*
 * Runs the app's startup sequence as a coroutine and queues work until it completes. Start sets
 * the frame rate, creates the quality manager and stores the data paths. It then hooks logging of
 * unhandled exceptions, loads translations, initialises an SDK and creates the queue and notifier
 * singletons. Next it waits while lockStartupConnection is true, connects the session and preloads
 * owned assets. After that, queued callbacks run in order, and later Callback calls run at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartupManager : Singleton<StartupManager>
{
	/// <summary>
	/// These are static copies set in Start, and they stay null until then.
	/// </summary>
	public static string persistentDataPath;
	public static string streamingAssetsPath;

	bool finished = false;
	List<Action>callbacks = new List<Action>();

	public bool lockStartupConnection;

    private int targetFrameRate = 60;

    public void Callback(Action action)
    {
        if (finished)
        {
            action();
        }
        else
        {
            callbacks.Add(action);
        }
    }

    IEnumerator Start()
    {
        Log.Info("TF2 startup. Enjoy your stay!");
        Log.Info("Version: {0} Date: {1} Hash: {2} Spec: {3}", AppConfig.clientVersion, AppConfig.buildDate, AppConfig.buildHash, AppConfig.specName);

		Application.targetFrameRate = targetFrameRate;
		
		Singleton<QualitySettingsManager>.Instantiate();
		
		persistentDataPath = Application.persistentDataPath;
		streamingAssetsPath = Application.streamingAssetsPath;

        // Setup global exception handling
        AppDomain.CurrentDomain.UnhandledException += (object sender, UnhandledExceptionEventArgs e) =>
        {
            Log.Error("Unhandled exception thrown from: {0}, Error: {1}", sender.GetType().Name, e.ExceptionObject.ToString());
        };

		I18N.init();
		
        // Setup Mobage and SDK
        Ixdalor.Mobage.initializeMobageWithStandardParameters(
            AppConfig.mobageEnvironment,
            AppConfig.appId,
            AppConfig.clientVersion,
            AppConfig.oauthKey,
            AppConfig.oauthKeySecret
        );

		Singleton<WorkQueue>.Instantiate();
		Singleton<NetworkQueue>.Instantiate();
        Singleton<SyncGameData>.Instantiate();
        Singleton<AssetBundleDownloadError>.Instantiate();
        Singleton<LocalNotifier>.Instantiate();
		
		// The flag is checked once per frame. GameSceneController sets it in its Awake, so a scene
		// can hold startup before it connects.
		while (lockStartupConnection)
            yield return null;
        
        yield return StartCoroutine(Singleton<SessionManager>.Instance.Connect());
        
        yield return StartCoroutine(Singleton<TF2AssetBundlePreLoader>.Instance.PreloadOwnedAssets());

        finished = true;

        callbacks.ForEach((Action a) => 
        {
            a();
        });
        
        // Once finished is true, Callback no longer adds to the list, so the list is not needed
        // after the flush.
        callbacks = null;

        Singleton<BasicProfiler>.Instance.SetAllParams(AppConfig.enableFPS);
	}

    IEnumerator ConnectToServer()
    {
        yield return StartCoroutine(Singleton<SessionManager>.Instance.Connect());
    }

    /// <summary>
    /// Restart only reconnects the session; it does not rerun Start or the queued callbacks.
    /// </summary>
    public void Restart()
    {
        StartCoroutine(ConnectToServer());
    }
}
