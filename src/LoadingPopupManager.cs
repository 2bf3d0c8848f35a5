/*
 * Counts requests for one shared loading overlay, keyed by the ids Show returns. A request is
 * shown after its delay, never shown if the delay is infinite, or dropped if Hide came first. The
 * overlay scene is loaded additively on the first display and torn down when the last displayed id
 * is hidden. Because the scene loads asynchronously, a hide that arrives before the controller
 * registers is remembered and applied at registration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingPopupManager
{
    private static LoadingPopupController loadingPopupController = null;
    
    private static List<int> displayedPerId = new List<int>();
    /// <summary>
    /// Ids hidden before their delay ran out; the delayed show consumes and skips them.
    /// </summary>
    private static List<int> canceledPerId = new List<int>();
    /// <summary>
    /// Ids with an infinite delay; they never count toward showPopupCount.
    /// </summary>
    private static List<int> neverDisplayPerId = new List<int>();
    private static List<int> knownIds = new List<int>();

    private static bool loadingPopupDisplayed = false;
    private static bool destroyLoadingPopup = false;
    
    private static int loadingPopUpId = 1;
    
    /// <summary>
    /// Counts requests shown or pending and not yet hidden, so ShouldBlockInput is true even while
    /// a delay is still running.
    /// </summary>
    private static int showPopupCount = 0;
    
    public static string TalkingToServer = "Communicating with server";

    public static bool ShouldBlockInput {
        get { return showPopupCount != 0; }
    }

    public static int Show(float delay, string newDescription = "")
    {
        // Ids start at 1 and increase by one per call.
        int id = loadingPopUpId++;
        knownIds.Add( id );
        
        if( delay == float.MaxValue || float.IsInfinity( delay ) ) {
            // Infinitely long delay == Never show the loading popup.
            neverDisplayPerId.Add( id );
            return id;
        }
        
        showPopupCount++;
        
        if ( delay == 0.0f )
            ShowLoadingPopupActual( id );
        else
            Singleton<WorkQueue>.Instance.StartCoroutine(ShowLoadingPopupCoroutine(delay, id));

        return id;
    }
    
    private static IEnumerator ShowLoadingPopupCoroutine(float delay, int id)
    {
        yield return new WaitForSeconds(delay);
        ShowLoadingPopupActual(id);
    }

    private static void ShowLoadingPopupActual(int id)
    {
        // A request hidden before its delay ran out is consumed here and shows nothing.
        if (canceledPerId.Remove(id) == true)
            return;
        
        displayedPerId.Add(id);

        if(!loadingPopupDisplayed)
        {
            loadingPopupDisplayed = true;

            //Block input before starting load so that we dont take any inputs while loading
            UICamera.StartBlockingInput();

            AsyncOperation async = Application.LoadLevelAdditiveAsync(SceneRegistry.Scene.LoadingPopupScene.ToString());

            Singleton<WorkQueue>.Instance.StartCoroutine(WaitForLoadCompletion(async));

        }
        else
        {
            // The overlay is up or still loading: a destroy asked for while it loaded no longer holds.
            destroyLoadingPopup = false;
            Singleton<WorkQueue>.Instance.StartCoroutine(WaitForLoadCompletion(null));
        }
    }

    private static IEnumerator WaitForLoadCompletion( AsyncOperation async )
    {
        if( async != null )
        {
            yield return async;

            UICamera.StopBlockingInput();
        }

        Singleton<WorkQueue>.Instance.StartCoroutine( CheckDownloadsCoroutine( async ) );
    }

    public static void Hide(int id)
    {
        // Unknown or already hidden ids are ignored, so a second Hide for the same id has no
        // further effect.
        if (knownIds.Remove( id ) == false)
            return;
        
        if( neverDisplayPerId.Remove(id) == true )
            return;

        showPopupCount--;

        if(displayedPerId.Remove(id))
        {
            if(displayedPerId.Count == 0 && loadingPopupDisplayed == true)
            {
                DestroyLoadingPopupActual();
            }
        }
        else
        {
            // Not displayed yet, so the pending delayed show is marked to skip itself.
            canceledPerId.Add(id);
        }
    }

    private static void DestroyLoadingPopupActual()
    {
        if(loadingPopupController != null)
        {
            loadingPopupController.Destroy();
            loadingPopupController = null;
            loadingPopupDisplayed = false;
        }
        else
        {
            // The overlay scene is still loading; RegisterLoadingPopupController will destroy the
            // controller when it arrives.
            destroyLoadingPopup = true;
        }
    }

    public static bool RegisterLoadingPopupController(LoadingPopupController controller)
    {
        // Only one controller is kept; a second registration returns false and its own Awake
        // destroys it.
        if(loadingPopupController != null)
        {
            return false;
        }

        if(destroyLoadingPopup == true)
        {
            controller.Destroy();
            destroyLoadingPopup = false;
            loadingPopupDisplayed = false;
        }
        else
        {
            loadingPopupController = controller;
        }
        return true;
    }
    
    public static void RemoveAllLoadingPopups()
    {
        // Walks ids downward from the next unissued id until the count reaches zero; after ids 1
        // to 3 it calls Hide with 4, which is ignored, then 3, 2 and 1.
        int id = loadingPopUpId;

        while( showPopupCount > 0 ) {
            Hide(id);
            id--;
        }
    }

    private static class TutorialState {
        public static bool IsDone = true;
    }
    
    public static void SplashLoadingScreenShowing() {
        loadingPopupDisplayed = true;
    }
    
    private static IEnumerator CheckDownloadsCoroutine( AsyncOperation async )
    {
        if( async != null )
        {
            yield return async;
        }
    }
}
