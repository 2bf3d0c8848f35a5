/*
 * Holds a single public Texture2D reference on a GameObject.
 */
using UnityEngine;

public class ThumbnailHolder : MonoBehaviour 
{
	public Texture2D thumbnail;
}
