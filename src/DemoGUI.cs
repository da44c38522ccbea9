/*
 * Immediate-mode test buttons that drive the sound controller's music and effect playback.
 */
using UnityEngine;

public class DemoGUI : MonoBehaviour {

	public AudioClip backgroundAudio;
	public AudioClip fxAudio;

	void OnGUI () {
	        
	        if (GUI.Button (new Rect (20, 20, 300, 100), "PlayBackground")) { 
				// Volume 1 with looping; the sound controller scales this to 0.4 before playing.
				SoundBoxController.Instance.PlayBackground(backgroundAudio, 1, true);
			}
	        
	        if (GUI.Button (new Rect (20, 400, 300, 100), "PlayFX")) { 
				SoundBoxController.Instance.PlayFX(fxAudio, 1);
			}
	    }
}
