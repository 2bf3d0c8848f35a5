/*
 * Plays UI sounds picked by name from a list set in the inspector, through one AudioSource added
 * at wake-up. The component registers for volume changes while it exists, and the sound effects
 * volume is applied to its source and to NGUI.
 */
using UnityEngine;

[System.Serializable]
public class AudioData {
	public AudioClip clip;
	/// <summary>
	/// The name that GetClip matches against.
	/// </summary>
	public string name;
}

public class UISceneAudioController : MonoBehaviour {

	public AudioData[] AudioDatas;

	public AudioSource GeneralAudio;
	
	// Use this for initialization
	void Awake () {
		// The source is created at runtime, so the component works without one set up in the
		// scene.
		GeneralAudio = gameObject.AddComponent<AudioSource>();
		// Registration here is paired with removal in OnDestroy, so the volume controller keeps no
		// callback to a destroyed component.
		Singleton<VolumeController>.Instance.RegisterVolumeController(SetVolume);
	}

	void OnDestroy() {
		Singleton<VolumeController>.Instance.RemoveVolumeController(SetVolume);
	}
	
	public void SetVolume(float sfxVolume, float musicVolume) {
		GeneralAudio.volume = sfxVolume;
		// NGUI's own UI sounds follow the same effects volume.
		NGUITools.soundVolume = sfxVolume;
	}

    public AudioClip GetClip(string name) {
        // A linear search that returns the first entry with the name, or null when none matches.
        foreach (AudioData d in AudioDatas) {
            if (d.name == name) {
                return d.clip;
            }
        }

        return null;
    }

    public void PlayOneShot(AudioClip clip) {
        // A null clip, such as a missed lookup, is ignored.
        if (clip != null) {
            // Looping is turned off before a one-shot, since PlayLoop may have turned it on.
            GeneralAudio.loop = false;
            GeneralAudio.PlayOneShot(clip);
        }
    }

    public void PlayLoop(AudioClip clip) {
        if (clip != null) {
            GeneralAudio.loop = true;
            // A looping clip replaces the source's current clip, and Stop ends it.
            GeneralAudio.clip = clip;
            GeneralAudio.Play();
        }
    }

    public void Stop() {
        GeneralAudio.Stop();
    }
}
