/*
 * Draws one test button that opens leaderboards through the shared game services controller.
 */
using UnityEngine;

public class GameServicesDemoGUI : MonoBehaviour
{
	void OnGUI () {
	        
	        if (GUI.Button (new Rect (20, 20, 200, 200), "Show Leaderboards")) { 
				GameServicesController.Instance.ShowLeaderboards();
			}
	    }
}
