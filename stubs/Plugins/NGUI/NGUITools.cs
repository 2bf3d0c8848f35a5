// Stand-in for NGUI's NGUITools and RealTime (NGUI plug-in): AddChild clones a prefab under a
// parent (list rows); sound is inert, as the engine's audio is.
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	public static AudioSource PlaySound(AudioClip clip) { return null; }

	// No camera renders, so no layer has one.
	public static Camera FindCameraForLayer(int layer) { return null; }
}

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
}
