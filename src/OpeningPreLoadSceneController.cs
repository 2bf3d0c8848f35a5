/*
 * Shows asset preload progress until startup finishes, then moves to the opening cinematic. One
 * coroutine steps through the preloader's statuses in a fixed order and updates the label for
 * each. Separately, the startup callback triggers the scene change, so the change can happen
 * before every status has been reached.
 */
using UnityEngine;
using System.Collections;

public class OpeningPreLoadSceneController : GameSceneController<OpeningPreLoadSceneModel> {
	public UILabel downloadLabel;
	
	public override void Awake() {
		base.Awake();
		
		//do not start downloading assets yet, until we know this device has web connection
		StartCoroutine(PollPreloader());
		
		StartupManager.Instance.Callback( () => {
			// Unity's overloaded equality makes this true once the controller is destroyed, so a
			// late callback does not push a scene from a dead object.
			if( this == null ) return;
			
			OpeningCinematicSceneModel model = new OpeningCinematicSceneModel();
			SceneTransitionManager.PushToScene(SceneRegistry.Scene.OpeningCinematic, model, false);
		});
	}
	
	IEnumerator PollPreloader() {
		yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.Started, I18N.text("Connecting...")));
		yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneCharacters, I18N.text("Transporting Characters")));
		yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneMelee, I18N.text("Transporting Melee Weapons")));
		yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneRanged, I18N.text("Transporting Ranged Weapons")));
		yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneTech, I18N.text("Transporting Tech")));
		yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneDefaultGear, I18N.text("Transporting Gear")));
		yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneMission, I18N.text("Acquiring Objectives")));
		
		downloadLabel.text = I18N.text("Done!");
	}
	
	IEnumerator WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus status, string stringToDisplay)
	{
		downloadLabel.text = stringToDisplay;
		// Polls once per frame until the preloader reports this status; a status that never
		// arrives leaves the coroutine waiting indefinitely.
		while(!TF2AssetBundlePreLoader.Instance.IsAssetPreLoaded(status)) {
			yield return null;
		}	
	}
}
