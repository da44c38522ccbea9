/*
 * Enumerates two ways of sending data: reliable or unreliable delivery.
 */
using UnityEngine;

public enum GameCenterDataSendType
{
	RELIABLE,
	UNRELIABLE
}
