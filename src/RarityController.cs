/*
 * Shows the frames whose rarity value matches and hides all others, using rarityValues and
 * rarityFrames as parallel arrays.
 */
using UnityEngine;

public class RarityController : MonoBehaviour {

  public int[] rarityValues;
  public GameObject[] rarityFrames;

  private int currentRarityIndex = -1;

  public GameObject CurrentRarityObject {
    get {
      if(currentRarityIndex < 0 || currentRarityIndex >= rarityFrames.Length)
        return null;

      return rarityFrames[currentRarityIndex];
    }
  }

  void Start() {
    // If nothing set a rarity before Start, rarity value 0 is applied. That is a value to match,
    // not an array index.
    if(currentRarityIndex < 0)
      SetRarity(0);
  }
  
  /// <summary>
  /// With no match every frame is hidden, but currentRarityIndex keeps its previous value. If
  /// values repeat, the last match becomes current.
  /// </summary>
  public void SetRarity(int rarity) {
    for(int i = 0; i < rarityValues.Length; ++i) {
      if(rarity == rarityValues[i]) {
        rarityFrames[i].SetActive(true);
        currentRarityIndex = i;
      }
      else {
        rarityFrames[i].SetActive(false);
      }
    }
  }
}
