/*
 * Maps a rarity value to a color through two parallel arrays, using the first matching index and
 * falling back to white.
 */
using UnityEngine;

public class RarityColorHolder : MonoBehaviour {
    public int[] rarityValues;
    public Color[] rarityColors;

    public Color GetColorForRarity(int rarity) {
        for (int i = 0; i < rarityValues.Length; ++i) {
            if (rarity == rarityValues[i])
                return rarityColors[i];
        }
        return Color.white;
    }
}
