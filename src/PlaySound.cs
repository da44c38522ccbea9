using UnityEngine;

/// <summary>
/// Play sound.
/// </summary>
/// <description>
/// 	This script plays a sound effect or background music on start or on click.
/// </description>
public class PlaySound : MonoBehaviour
{
	/// <summary>
	/// The sound clip.
	/// </summary>
	public AudioClip sound;

	/// <summary>
	/// The timing for playing the sound effect.
	/// </summary>
	public Timing timing;
	
	/// <summary>
	/// Determines whether this is a background music.
	/// </summary>
	public bool isBackgroundMusic;

	/// <summary>
	/// Determines whether this a looping sound effect.
	/// </summary>
	public bool loopSound;

	/// <summary>
	/// The volume.
	/// </summary>
	public float volume = 1f;

	/// <summary>
	/// Timing enum to trigger the sound effects.
	/// </summary>
	public enum Timing {START, ON_CLICK}

	void Start()
	{
		// The timing setting picks Start or OnClick. Each instance plays only on one trigger.
		if (timing.Equals(Timing.START)) {
			// Background music goes to the single music source and may loop. Effects never loop
			// and use whichever effect source is free.
			if(isBackgroundMusic)
			{
				SoundBoxController.Instance.PlayBackground(sound, volume, loopSound);
			}else
			{
				SoundBoxController.Instance.PlayFX(sound, volume);
			}
		}
	}


	void OnClick()
	{
		if (timing.Equals(Timing.ON_CLICK)) {
			if(isBackgroundMusic)
			{
				SoundBoxController.Instance.PlayBackground(sound, volume, loopSound);
			}else
			{
				SoundBoxController.Instance.PlayFX(sound, volume);
			}
		}
	}
}
