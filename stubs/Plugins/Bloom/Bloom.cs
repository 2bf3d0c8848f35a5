// Stand-in for the Bloom image effect (Unity image-effects package): rendering is inert, so it
// only keeps the intensity that scene transitions animate.
using UnityEngine;

public class Bloom : MonoBehaviour
{
	public float bloomIntensity;
}
