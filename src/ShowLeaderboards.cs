/*
 * When a click message arrives, opens leaderboards through the shared game services controller.
 */
using UnityEngine;

public class ShowLeaderboards : MonoBehaviour
{
	void OnClick()
	{
		GameServicesController.Instance.ShowLeaderboards();
	}
}
