using Facebook.Unity;
using UnityEngine;

public class FacebookController : MonoBehaviourPersistentSingleton<FacebookController> 
{
	/// <summary>
	/// Init is asynchronous, so ActivateApp for a fresh start runs in OnInitComplete. If the SDK is
	/// already initialized, activation happens directly here.
	/// </summary>
	private void Awake()
	{
		if(!FB.IsInitialized) 
		{
			Debug.Log("Awake - FB INIT CALLED");
			FB.Init(OnInitComplete);
		}else
		{
			Debug.Log("Awake - FB ActivateApp()");
			FB.ActivateApp();
		}
	}
	
	private void OnInitComplete()
	{
		Debug.Log("FACEBOOK - OnInitComplete()");
		FB.ActivateApp();							
		Debug.Log("Activate app called!!!");
	}
	
	//called when the app is paused or resumed.
	//IsInitialized property checks if the SDK has been already initialized
	void OnApplicationPause(bool pause)
	{
		 // Only resume is reported. A resume before Init completes is skipped because
		 // OnInitComplete activates anyway.
		 if (!pause) 
		 {
			 // App resume.
			 if (FB.IsInitialized) 
			 {
				 Debug.Log("OnApplicationPause - FB.ActivateApp() called");
				 FB.ActivateApp ();
			 } 
		 }
	}
}
