/*
 * Opens a store search page through Application.OpenURL; holds no state.
 */
using UnityEngine;

public class MoreGames {

	public static void Show()
	{
		Application.OpenURL("market://search?q=pub:Lanlador.com");
	}
}
