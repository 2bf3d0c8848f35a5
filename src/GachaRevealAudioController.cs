/*
 * Plays reveal sounds through one AudioSource, whose volume follows the sfx setting from
 * VolumeController; the handler is registered in Awake and removed in OnDestroy. A rarity number
 * is matched to a clip from the inspector-set rarityAudioClips array.
 */
using UnityEngine;
using System;

public class GachaRevealAudioController : MonoBehaviour 
{
    [Serializable]
    public class RarityAudioClip
    {
        public enum RarityAudioType
        {
            Others = 0,
            Rare = 3,
            Epic = 4,
            Legendary = 5
        }

        public RarityAudioType audioType;
        public AudioClip sfxClip;
    }

    public AudioSource generalAudio;
    public AudioClip revealLoopClip;
    public AudioClip revealOpenClip;

    /// <summary>
    /// This value persists between calls. A rarity other than 0, 3, 4 or 5 leaves it unchanged, so
    /// the lookup reuses the last matched type, or Others before any match.
    /// </summary>
    private RarityAudioClip.RarityAudioType rarityAudioType;
    public RarityAudioClip[] rarityAudioClips;

    void Awake()
    {
        Singleton<VolumeController>.Instance.RegisterVolumeController(SetVolume);
    }

    void OnDestroy()
    {
        Singleton<VolumeController>.Instance.RemoveVolumeController(SetVolume);
    }

    public void SetVolume(float sfxVolume, float musicVolume)
    {
        generalAudio.volume = sfxVolume;
    }

    public AudioClip GetRarityAudioClip(int rarity)
    {
        foreach (RarityAudioClip.RarityAudioType t in Enum.GetValues(typeof(RarityAudioClip.RarityAudioType)))
        {
            if (rarity == (int)t)
            {
                rarityAudioType = t;
                break;
            }
        }
        
        // The first entry with that type wins; if none matches, null is returned and PlayRaritySfx
        // plays nothing.
        foreach(RarityAudioClip raritySfxClip in rarityAudioClips)
        {
            if (raritySfxClip.audioType == rarityAudioType)
                return raritySfxClip.sfxClip;
        }
        return null;
    }

    public void PlayRaritySfx(int rarity)
    {
        AudioClip clip = GetRarityAudioClip(rarity);
        if (clip != null)
        {
            generalAudio.PlayOneShot(clip);
            generalAudio.loop = false;
        }
    }

    public void PlayLoopSfx()
    {
        generalAudio.PlayOneShot(revealLoopClip);
        generalAudio.loop = true;
    }

    public void PlayOpenSfx()
    {
        generalAudio.PlayOneShot(revealOpenClip);
        generalAudio.loop = false;
    }
}
