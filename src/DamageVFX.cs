/*
 * Plays a randomly chosen set of particle effects when a character takes a given damage type.
 * Every DamageGroup matching the type picks one VFXGroup index and records it in lastTriggered. It
 * then spawns each particle system in that group through ParticleFactory, attached at its node.
 * When a group has more than two options, the previous pick is excluded so the same effect never
 * plays twice in a row.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// Handles the managent of VFX for damaging a character.
/// </summary>
public class DamageVFX : MonoBehaviour {

	[System.Serializable]
	public class VFX {
		public Transform attachNode;
		
		public ParticleSystem vfx;
	}
	
	[System.Serializable]
	public class VFXGroup {
		public VFX[] vfxList;
		
	}
	
	[System.Serializable]
	public class DamageGroup {
		public DamageType damageType;
		
		public VFXGroup[] vfxGroups;
		
		[HideInInspector]
		public int lastTriggered = -1;
	}

	public DamageGroup[] damageGroups;

	public void TriggerDamageType(DamageType damageType) {
		foreach( DamageGroup damageGroup in damageGroups ) {
			if (damageGroup.damageType == damageType) {

				if (damageGroup.vfxGroups.Length == 0) {
					continue;
				}

				// create a random list, with one spot removed
				var allIndices = Enumerable.Range(0, damageGroup.vfxGroups.Length);

				var choices = new System.Collections.Generic.List<int>();
				if(damageGroup.lastTriggered < 0) {
					choices.AddRange(allIndices);
				} else if (damageGroup.vfxGroups.Length <= 2) {
					choices.AddRange(allIndices);
				} else {
					choices.AddRange(System.Linq.Enumerable.Range(0, damageGroup.lastTriggered));
					// This builds the two ranges on either side of the last pick. For example,
					// with 4 groups and lastTriggered 1, it yields 0, then 2 and 3 (start 2, count
					// 4-1-1 = 2).
					choices.AddRange(System.Linq.Enumerable.Range(damageGroup.lastTriggered+1, damageGroup.vfxGroups.Length-damageGroup.lastTriggered-1));
				}


				// The integer Random.Range excludes its maximum, so the index stays within
				// choices.
				int chosen = choices[UnityEngine.Random.Range(0, choices.Count())];
				
				damageGroup.lastTriggered = chosen;
				
				// instantiate the particle systems
				VFXGroup vfxGroup = damageGroup.vfxGroups[chosen];
				foreach( VFX vfx in vfxGroup.vfxList) {
					GameObject ps = Singleton<ParticleFactory>.Instance.GetParticleSystem(vfx.vfx.gameObject);
					// The spawned system is parented to the node with zero local offset and unit
					// scale; its rotation is not reset.
					ps.transform.parent = vfx.attachNode;
					ps.transform.localPosition = Vector3.zero;					
					ps.transform.localScale = Vector3.one;					
				}	
			} 
		}
	}
}
