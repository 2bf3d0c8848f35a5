/*
 * Blinks the mesh material's "_Damage_Color" between a health level's color and the original color
 * while a level is selected. TriggerNewHealthLevel picks the level. A coroutine started on enable
 * does the blinking, and disabling stops it and restores the original color.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Gives the ability to flash, regarding the specified health level.
/// </summary>
public class HealthFlasher : MonoBehaviour {
	
	[System.Serializable]
	public class HealthLevel {
		public float HealthPercentage;
		public Color ColorToFlash;
		public float flashFrequency;
	}
	
	/// <summary>
	/// The mesh renderer to overriden with the flash effect.
	/// </summary>
	public SkinnedMeshRenderer meshToOverride;

	/// <summary>
	/// A set of health levels with the color to flash and its frequency.
	/// </summary>
	public HealthLevel[] healthLevels;
	
	private HealthLevel currentHealthLevel;
	
	private Color originalColor;
	
	private void Awake() {
		
		currentHealthLevel = null;
		
		if (meshToOverride != null) {
			Material material = meshToOverride.material;
			
			// The starting color is captured once; the flash loop and OnDisable both restore it.
			originalColor = material.GetColor("_Damage_Color");
		}
		else {
			originalColor = Color.white;
		}
	}
	private void OnEnable() {
		// The coroutine is started by name so that StopCoroutine("UpdateCurrentFlash") in
		// OnDisable can stop it.
		StartCoroutine("UpdateCurrentFlash");
	}
	
	private void OnDisable() {
		StopCoroutine("UpdateCurrentFlash");
		
		if (meshToOverride != null) {
			Material material = meshToOverride.material;
			
			if (material != null) {
				material.SetColor("_Damage_Color", originalColor);
			}
		}
	}
	
	private IEnumerator UpdateCurrentFlash() {
		
		while(true) {
			
			if (currentHealthLevel != null && meshToOverride != null) {
				
				Material materialToOverride = meshToOverride.material;
				if (materialToOverride != null) {
					
					materialToOverride.SetColor("_Damage_Color" , currentHealthLevel.ColorToFlash);
					// flashFrequency is used as seconds per half-cycle; 0.25 gives 0.25 s of color
					// then 0.25 s of original.
					yield return new WaitForSeconds(currentHealthLevel.flashFrequency);
					
					materialToOverride.SetColor("_Damage_Color" , originalColor);
					
					// This is rechecked because the level may have been cleared to null during the
					// wait above.
					if (currentHealthLevel != null) {
						yield return new WaitForSeconds(currentHealthLevel.flashFrequency);
					}
				}
			}
			else {
				// Yielding one frame keeps the endless loop from spinning without a level or mesh.
				yield return null;
			}
		}
	}

	/// <summary>
	/// Picks the level with the smallest HealthPercentage that is at least the given value, up to
	/// 1.0. With levels 0.5 and 0.25, health 0.3 picks 0.5 and health 0.2 picks 0.25. Health 0.6
	/// matches none, which sets null and stops flashing. On a tie, the later entry wins.
	/// </summary>
	public void TriggerNewHealthLevel(float healthPercentage) {
		
		HealthLevel candidateHealthLevel = null;
		float minPercentage = 1.0f;
		
		foreach ( var healthLevel in healthLevels ) {
			
			if (healthLevel.HealthPercentage >= healthPercentage && healthLevel.HealthPercentage <= minPercentage ) {
				candidateHealthLevel = healthLevel;
				minPercentage = candidateHealthLevel.HealthPercentage;
			}
		}
		
		currentHealthLevel = candidateHealthLevel;
	}
}
