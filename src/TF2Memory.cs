using UnityEngine;

/// <summary>
/// Frees what loaded art holds once it is no longer shown.
/// </summary>
public static class TF2Memory
{
	/// <summary>
	/// Destroys the object together with the material copies its renderers made, which would otherwise stay in
	/// memory. Callers run Resources.UnloadUnusedAssets afterwards for the textures and meshes nothing uses.
	/// </summary>
	public static void CleanGameObject(GameObject gameObject)
	{
		foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material material in renderer.materials)
			{
				Object.Destroy(material);
			}
		}
		Object.Destroy(gameObject);
	}
}
