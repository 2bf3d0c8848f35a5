/*
 * Plays one-shot success or defeat clips and keeps the source's volume in step with sfx volume
 * through a VolumeController callback.
 */
using UnityEngine;

public class PlayerStateAudioController : MonoBehaviour
{
	public AudioSource generalAudio;
	public AudioClip successClip;
	public AudioClip defeatClip;
	
	void Awake()
	{
		if(generalAudio != null)
		{
			// Registers only when a source is assigned, so SetVolume isn't invoked on a missing
			// one.
			Singleton<VolumeController>.Instance.RegisterVolumeController(SetVolume);
		}
	}

	public void SetVolume(float sfxVolume, float musicVolume)
	{
		generalAudio.volume = sfxVolume;
	}

	void OnDestroy()
	{
		Singleton<VolumeController>.Instance.RemoveVolumeController(SetVolume);
	}

	public void OnDefeated()
	{
		if(defeatClip != null)
		{
			generalAudio.PlayOneShot(defeatClip);
		}
	}
	
	public void OnAchieved()
	{
		if(successClip != null)
		{
			generalAudio.PlayOneShot(successClip);
		}
	}
}
