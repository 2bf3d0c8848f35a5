using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The enemies' weapon sounds, kept once on the spawner and handed to every enemy it builds.
/// </summary>
public class EnemyAudio : MonoBehaviour
{
    [System.Serializable]
    public class RangedWeaponClip
    {
        /// <summary>
        /// The sound family a ranged weapon uses, chosen on the weapon prefab.
        /// </summary>
        public enum AudioType
        {
        }

        public AudioType audioType;
        public AudioClip fireClip;
    }

    public List<RangedWeaponClip> rangedWeaponClips;

    /// <summary>
    /// Returns null when no clip is set for the type.
    /// </summary>
    public AudioClip GetFireClip(RangedWeaponClip.AudioType audioType)
    {
        foreach (RangedWeaponClip clip in rangedWeaponClips)
        {
            if (clip.audioType == audioType)
            {
                return clip.fireClip;
            }
        }
        return null;
    }
}
