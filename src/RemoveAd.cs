using UnityEngine;

/// <summary>
/// The remove-ads option. MainScene reaches it through MonoBehaviourPersistentSingleton&lt;RemoveAd&gt;
/// and turns it on only for screens whose sceneHasRemoveAd is set.
/// </summary>
public class RemoveAd : MonoBehaviour {

	/// <summary>
	/// Shows or hides the option's own object.
	/// </summary>
	public bool RemoveAdsEnabled {
		set {
			NGUITools.SetActive(gameObject, value);
		}
	}
}
