/*
 * Plays a one-shot clip on an AudioSource and keeps its volume matched to the global effects
 * volume. The VolumeController registration is made in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class ParticleEffectAudioController : MonoBehaviour {

	public AudioClip sfxClip;
	public AudioSource generalAudio;
	
	void Awake () {
		if ( generalAudio != null ) {
			Singleton<VolumeController>.Instance.RegisterVolumeController( SetVolume );
		}
	}
	
	void OnDestroy() {
		Singleton<VolumeController>.Instance.RemoveVolumeController( SetVolume );
	}
	
	public void SetVolume(float sfxVolume, float musicVolume) {
		// Only the effects volume is applied; musicVolume is ignored.
		generalAudio.volume = sfxVolume;
	}
	
	public void PlaySfx () {
	
		if ( generalAudio!=null && sfxClip!=null) {
			generalAudio.PlayOneShot( sfxClip );
		}
	}
}
