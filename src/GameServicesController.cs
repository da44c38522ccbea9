/*
 * Shows leaderboards and reports scores through one of two paths: the Social API backed by Google
 * Play Games, or Java methods on the current Android activity. Start asks the activity which path
 * to use and stores the answer in useGooglePlayGames, and every later call branches on it.
 */
using UnityEngine;

/// <summary>
/// Controller for the Game Services Plugin created for Mahjong
/// </summary>
public class GameServicesController : MonoBehaviourPersistentSingleton<GameServicesController>
{
	/// <summary>
	/// Log tag of this game services controller
	/// </summary>
	private static string TAG = "GameServicesController";

	
	/// <summary>
	/// Plugin version
	/// </summary>
	private static string VERSION = "1.1.0";
	
	/// <summary>
	/// Shared by all ReportScore calls; it counts consecutive failed reports and only a success
	/// resets it.
	/// </summary>
	private int _currentRetries = 0;
	private static int MAX_RETRIES = 3;
	
	bool useGooglePlayGames = true;

	
	void Start ()
	{
		Debug.Log("[UNITY PLUGIN] [GAME SERVICES] ver.:"+VERSION);
		
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity= unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		
		// Until Start runs, the field keeps its default of true.
		useGooglePlayGames = currentActivity.Call<bool>("useGooglePlayGames");
		
		
		
		if(useGooglePlayGames){
			GLog.d(TAG, "Using Google Play Games");
			GooglePlayGames.PlayGamesPlatform.Activate ();
			
		}else{
			GLog.d(TAG, "Not using Google Play Games");
		}
		
	}
	
	
	
	
	public void ShowLeaderboards()
	{
		if(useGooglePlayGames){
			if(UserIsAuthenticated()){						    
			    Social.ShowLeaderboardUI();
			} else {
				// A successful sign-in calls ShowLeaderboards again, so the board opens
				// afterwards; a failed sign-in shows nothing.
				AuthenticateUser ();
			}
		}else{
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity= unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("showLeaderboards");
		}
	}
	
	
	public void ReportScore(string leaderboardId,long score)
	{
		
		if(useGooglePlayGames){
			// If the user is not authenticated, the score is not reported and no sign-in is
			// started.
			if(UserIsAuthenticated()){						    
			    Social.ReportScore(score, leaderboardId, (bool success) => {
			        if(success){
						_currentRetries = 0;
					}
					else{
						// Retries up to three times. Once the counter reaches MAX_RETRIES, later
						// failures are not retried until a success resets it.
						if(_currentRetries!=MAX_RETRIES){
							_currentRetries++;
							ReportScore(leaderboardId,score);
						}
					}
			    });
			}
		}else{
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity= unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("reportGameScore", leaderboardId, score);
		}
	}
	
	bool UserIsAuthenticated()
	{
		return Social.localUser.authenticated;
	}
	
	void AuthenticateUser()
	{
		Social.localUser.Authenticate((bool success) => {
	        if(success){
				ShowLeaderboards();
			}
	    });
	}
	
}
