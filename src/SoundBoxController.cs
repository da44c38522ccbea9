using static Mahjong.GameModels;
using UnityEngine;

/// <summary>
/// Controls Background Music and Sound Effects
/// </summary>
public class SoundBoxController : MonoBehaviourPersistentSingleton<SoundBoxController>
{	
	/// <summary>
	/// cache audio sources to avoid multiple lookups
	/// </summary>
	private AudioSource[] _audioSources;

	private static string VERSION = "1.1.0";

	/// <summary>
	/// Initializes sources by getting audio sources
	/// </summary>
	protected override void Awake ()
	{

		// Only the first instance caches its sources. Duplicates are discarded by
		// base.Awake, so the lookup is skipped for them.
		if(_instance == null)
		{
			Debug.Log("[UNITY PLUGIN] [SOUNDBOX] ver.:"+VERSION);
			_audioSources = gameObject.GetComponents<AudioSource>();
		}
		
		base.Awake ();

	}

	void Start ()
	{
		if(PlayerInfo.musicOn)
		{
			// The GameObject needs at least three AudioSource components: index 0 for music, 1 and
			// 2 for effects.
			BackgroundSource().Play();	
		} else {
			BackgroundSource().Pause();
		}
	}
	
	
	/// <summary>
	/// First audioSource is for background
	/// </summary>
	public AudioSource BackgroundSource() 
	{
		return _audioSources[0];
	}

	
	/// <summary>
	/// We have 3 audioSources for Soundboard.
	/// One for background musics only and two for FXSource that alternates between them.
	/// That way we will never have to cut a FX in the middle of the execution, avoiding ugly sound cuts.
	/// </summary>
	public AudioSource FXSource() 
	{
		// When both effect sources are playing, source 2 is the one that gets cut off.
		if(_audioSources[1].isPlaying)
		   return _audioSources[2];
		   
		return _audioSources[1];
	}
	
	
	
	/// <summary>
	/// Plays music.
	/// </summary>
	/// <param name="audioClip">Audio clip to be played.</param>
	/// <param name="volume">Volume.</param>
	/// <param name="loopSound">Determines if the sound should be played in loop.</param>
	public void PlayBackground(AudioClip audioClip, float volume = 1.0f, bool loopSound = true)
	{	
		// The music volume is scaled to 40% and effects to 60%, so a passed value of 1 gives 0.4
		// for music.
		Play(BackgroundSource(), audioClip, volume * 0.4f, loopSound, PlayerInfo.musicOn);
	}

	
	/// <summary>
	/// Plays sound.
	/// </summary>
	/// <param name="audioClip">Audio clip to be played.</param>
	/// <param name="volume">Volume.</param>
	public void PlayFX(AudioClip audioClip, float volume = 1.0f)
	{
		Play(FXSource(), audioClip, volume * 0.6f, false, PlayerInfo.soundOn);
	}
	
	
	/// <summary>
	/// Stops the background music.
	/// </summary>
	public void StopMusic()
	{
		BackgroundSource().Stop();
		BackgroundSource().clip = null;
	}
	
	
	/// <summary>
	/// The clip, loop and volume are assigned even when play is false. Turning the setting on later
	/// can then play the last requested clip.
	/// </summary>
	private void Play(AudioSource source, AudioClip clip, float volume = 1.0f, bool loop = false, bool play = true)
	{
		source.clip = clip;
		source.loop = loop;
		source.volume = volume;
		
		if(play)
			source.Play();
		
	}
}
