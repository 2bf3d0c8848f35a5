using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the music and sound-effect volumes (saved in PlayerPrefs, full by default) and hands them to every
/// registered listener, at once on registering and again whenever they change. A temporary mute silences the
/// listeners without changing the saved volumes.
/// </summary>
public class VolumeController : Singleton<VolumeController>
{
	public delegate void SetVolumeDelegate(float sfxVolume, float musicVolume);

	public enum VolumeType
	{
		Music,
		Sfx
	}

	private List<SetVolumeDelegate> listeners = new List<SetVolumeDelegate>();
	private bool allMuted;
	private bool sfxMuted;

	public void RegisterVolumeController(SetVolumeDelegate listener)
	{
		listeners.Add(listener);
		listener(CurrentSfxVolume(), CurrentMusicVolume());
	}

	/// <summary>
	/// Delegates are compared by target and method, so a new delegate for the same method removes the listener.
	/// </summary>
	public void RemoveVolumeController(SetVolumeDelegate listener)
	{
		listeners.Remove(listener);
	}

	public float GetVolume(VolumeType type)
	{
		return PlayerPrefs.GetFloat(Key(type), 1f);
	}

	public void SetVolume(VolumeType type, float volume)
	{
		PlayerPrefs.SetFloat(Key(type), volume);
		PlayerPrefs.Save();
		Notify();
	}

	public void MuteAllTemporary()
	{
		allMuted = true;
		Notify();
	}

	public void ResumeAllTemporary()
	{
		allMuted = false;
		Notify();
	}

	public void MuteSFXTemporary()
	{
		sfxMuted = true;
		Notify();
	}

	public void ResumeSFXTemporary()
	{
		sfxMuted = false;
		Notify();
	}

	private static string Key(VolumeType type)
	{
		return type == VolumeType.Music ? Constants.PlayerPrefKeys.MusicVolume : Constants.PlayerPrefKeys.SfxVolume;
	}

	private float CurrentSfxVolume()
	{
		return allMuted || sfxMuted ? 0f : GetVolume(VolumeType.Sfx);
	}

	private float CurrentMusicVolume()
	{
		return allMuted ? 0f : GetVolume(VolumeType.Music);
	}

	private void Notify()
	{
		float sfx = CurrentSfxVolume();
		float music = CurrentMusicVolume();
		// A listener may register or remove another while it is told.
		foreach (SetVolumeDelegate listener in listeners.ToArray())
		{
			listener(sfx, music);
		}
	}
}
