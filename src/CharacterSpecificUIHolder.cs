using UnityEngine;

public class CharacterSpecificUIHolder : MonoBehaviour
{
	//this structure holds the UI artifacts for the Mission Detail Panel for a specific Mission (mission board level)
	public Texture2D characterSetIcon = null;
}
