using UnityEngine;

/// <summary>
/// Sounds a character plays in place of the player's defaults. PlayerTransformer keeps one per character prefab;
/// nothing is read from it.
/// </summary>
public class PlayerAudioOverrides : MonoBehaviour
{
}
