using UnityEngine;
using System.Collections.Generic;

namespace TF2Environment
{
	/// <summary>
	/// The root of a loaded environment. Its road sections are laid end to end along z; as the path
	/// advances, each section left more than one section length behind the player is moved to the
	/// front, so the road never runs out. The environment's render settings are applied on request,
	/// and the mission's environment transitions are kept in the order they come.
	/// </summary>
	public class EnvironmentSystem : MonoBehaviour
	{
		[HideInInspector]
		public PathManager path;
		[HideInInspector]
		public Camera gameCam;

		public List<Transform> sections;
		public float sectionLength = Constants.obstacleLength;
		public Color ambientLight = Color.white;

		private List<ThriftDataModel.EnvironmentAssetDataModel> transitions = new List<ThriftDataModel.EnvironmentAssetDataModel>();

		public void LoadCurrentEnvironmentRenderSettings()
		{
			RenderSettings.ambientLight = ambientLight;
		}

		public void SetEnvironmentTransitions(List<ThriftDataModel.EnvironmentAssetDataModel> environmentTransitions)
		{
			transitions = environmentTransitions ?? new List<ThriftDataModel.EnvironmentAssetDataModel>();
		}

		/// <summary>
		/// Called by the path with the distance run so far.
		/// </summary>
		public void Advance(float distance)
		{
			if (sections == null || sections.Count == 0)
			{
				return;
			}
			float roadLength = sectionLength * sections.Count;
			foreach (Transform section in sections)
			{
				if (section != null && distance - section.localPosition.z > sectionLength)
				{
					section.localPosition += new Vector3(0f, 0f, roadLength);
				}
			}
		}
	}
}
