/*
 * Each frame, runs the inspector-assigned delegate lists when the Escape or Menu key goes down.
 */
using UnityEngine;
using System.Collections.Generic;
public class KeyPressHandler : MonoBehaviour
{		
    public List<EventDelegate> onEscape = new List<EventDelegate>();
    public List<EventDelegate> onMenu = new List<EventDelegate>();
	
	void Update ()
	{
		// Escape takes priority: if both keys go down in the same frame, only onEscape runs.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Execute the onEscape callbacks.
            EventDelegate.Execute(onEscape);
		}
        else if (Input.GetKeyDown (KeyCode.Menu))
		{
			// Execute the onMenu callbacks.
			EventDelegate.Execute(onMenu);
		}   
	}
}
