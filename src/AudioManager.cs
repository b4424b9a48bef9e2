using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays the music and the sound effects. Clips are loaded by name from Resources/Audio.
/// The preferences SoundFXEnabled and MusicEnabled (1 = on, -1 = off, as the other *Enabled
/// preferences) turn each channel on or off; MuteFX/MuteMusic silence a channel for a while
/// (e.g. during an ad) until the matching UnMute call.
/// </summary>
public class AudioManager : SingletonBase<AudioManager>
{
	public const string SoundFXPref = "SoundFXEnabled";
	public const string MusicPref = "MusicEnabled";

	public AudioClip basicMusicFile;
	public AudioMixer audioMixer;

	AudioSource _musicSource;
	AudioSource _fxSource;
	bool _fxMuted;
	bool _musicMuted;
	Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();

	/// <summary>
	/// An unset preference (0) becomes 1, so sound and music start on; AdsHelper restores a channel
	/// after an ad only when its preference is 1.
	/// </summary>
	protected override void OnAwake()
	{
		if (PlayerPrefs.GetInt(SoundFXPref) == 0)
			PlayerPrefs.SetInt(SoundFXPref, 1);
		if (PlayerPrefs.GetInt(MusicPref) == 0)
			PlayerPrefs.SetInt(MusicPref, 1);

		_musicSource = gameObject.AddComponent<AudioSource>();
		_musicSource.loop = true;
		_musicSource.playOnAwake = false;
		_fxSource = gameObject.AddComponent<AudioSource>();
		_fxSource.loop = false;
		_fxSource.playOnAwake = false;

		if (basicMusicFile == null)
			basicMusicFile = GetAudioClip("BasicMusic");
		if (audioMixer == null)
			audioMixer = Resources.Load<AudioMixer>("Audio/MainMixer");

		ApplyMuteStates();
	}

	/// <summary>
	/// Preferences can change at any time (settings, the host), so the channels follow them every frame.
	/// </summary>
	void Update()
	{
		ApplyMuteStates();
	}

	bool FXOn
	{
		get { return !_fxMuted && PlayerPrefs.GetInt(SoundFXPref) == 1; }
	}

	bool MusicOn
	{
		get { return !_musicMuted && PlayerPrefs.GetInt(MusicPref) == 1; }
	}

	void ApplyMuteStates()
	{
		_fxSource.mute = !FXOn;
		_musicSource.mute = !MusicOn;
	}

	public AudioClip GetAudioClip(string name)
	{
		AudioClip clip;
		if (_clips.TryGetValue(name, out clip) && clip != null)
			return clip;
		clip = Resources.Load<AudioClip>("Audio/" + name);
		if (clip == null)
			Debug.LogError("Audio clip not found: Audio/" + name);
		else
			_clips[name] = clip;
		return clip;
	}

	/// <summary>
	/// Plays the clip once over whatever else is playing. A delay waits that many seconds first,
	/// counted in real time when realtimeDelay is set (so a paused or slowed game does not hold the
	/// sound back), in game time otherwise. Nothing plays while sound effects are off or muted.
	/// </summary>
	public void FXPlayOneShot(string clip, float volume = 1f, float pitch = 1f, float delay = 0f, bool realtimeDelay = true)
	{
		if (!FXOn)
			return;
		AudioClip audioClip = GetAudioClip(clip);
		if (audioClip == null)
			return;
		if (delay > 0f)
			StartCoroutine(PlayDelayed(audioClip, volume, pitch, delay, realtimeDelay));
		else
			PlayFX(audioClip, volume, pitch);
	}

	IEnumerator PlayDelayed(AudioClip clip, float volume, float pitch, float delay, bool realtimeDelay)
	{
		if (realtimeDelay)
			yield return new WaitForSecondsRealtime(delay);
		else
			yield return new WaitForSeconds(delay);
		// The channel may have been turned off during the wait.
		if (FXOn)
			PlayFX(clip, volume, pitch);
	}

	void PlayFX(AudioClip clip, float volume, float pitch)
	{
		_fxSource.pitch = pitch;
		_fxSource.PlayOneShot(clip, volume);
	}

	/// <summary>
	/// Plays one of the clips, chosen at random.
	/// </summary>
	public void PlayRandomFXOneShot(string[] clipNames)
	{
		if (clipNames == null || clipNames.Length == 0)
			return;
		FXPlayOneShot(clipNames[Random.Range(0, clipNames.Length)]);
	}

	/// <summary>
	/// Switches the looping music to this clip; the same clip already playing goes on undisturbed.
	/// Music keeps playing while off or muted, silently, so turning it on resumes it.
	/// </summary>
	public void ChangeMusic(AudioClip music)
	{
		if (_musicSource.clip == music && _musicSource.isPlaying)
			return;
		_musicSource.Stop();
		_musicSource.clip = music;
		ApplyMuteStates();
		if (music != null)
			_musicSource.Play();
	}

	public void MuteFX()
	{
		_fxMuted = true;
		ApplyMuteStates();
	}

	public void UnMuteFX()
	{
		_fxMuted = false;
		ApplyMuteStates();
	}

	public void MuteMusic()
	{
		_musicMuted = true;
		ApplyMuteStates();
	}

	public void UnMuteMusic()
	{
		_musicMuted = false;
		ApplyMuteStates();
	}
}
