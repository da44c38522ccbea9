/*
 * Holds static layout constants for the board and the playable rectangle worked out from the
 * screen size. Setting screenBounds rebuilds gameArea as a Vector4 of left, bottom, right and top
 * edges, so gameArea stays a zero vector until screenBounds is first assigned. tileWidth and
 * tileHeight start at -1 and are public for other code to fill in. ToString joins every value into
 * one line.
 */
using UnityEngine;
using Renvarix;

public static class BoardConfig {

	public const float marginX = 10;
	public const float marginY = 10;

	private static Vector3 _screenBounds;
	/// <summary>
	/// Tamanho da tela
	/// </summary>
	/// <value>The screen bounds.</value>
	public static Vector3 screenBounds {
		get {
			return _screenBounds;
		}
		set {
			_screenBounds = value;
			// Example: screenBounds (400, 300, 0) gives gameArea (-310, -190, 390, 290), with the
			// left edge inset by timerBarMargin 90, the bottom by bottomMargin 110, and the right
			// and top by 10.
			_gameArea = new Vector4();
			_gameArea.x = -_screenBounds.x + timerBarMargin;
			_gameArea.y = -_screenBounds.y + bottomMargin;
			_gameArea.z = _screenBounds.x - marginX;
			_gameArea.w = _screenBounds.y - marginY;
		}
	}

	public const float timerBarMargin = 90;
	public const float bottomMargin = 110;
	
	public const float piecesOffsetX = 12;
	public const float piecesOffsetY = 12;
	/// <summary>
	/// These are the negated margins, -10 each, so they follow any change to marginX or marginY.
	/// </summary>
	public const float piecesDistanceX = -marginX;
	public const float piecesDistanceY = -marginY;

	public static float tileWidth = -1;
	public static float tileHeight = -1;
	
	private static Vector4 _gameArea;
	public static Vector4 gameArea { get { return _gameArea; } }

	// Retorna as informações de configuração atuais
	public static string ToString () {
		return 
			"[BoardConfig(" + 
			"marginX: " + marginX + ", " +
			"marginY: " + marginY + ", " +
			"timerBarMargin: " + timerBarMargin + ", " +
			"bottomMargin: " + bottomMargin + ", " +
			"piecesOffsetX: " + piecesOffsetX + ", " +
			"piecesOffsetY: " + piecesOffsetY + ", " +
			"piecesDistanceX: " + piecesDistanceX + ", " +
			"piecesDistanceY: " + piecesDistanceY + ", " +
			"tileWidth: " + tileWidth + ", " +
			"tileHeight: " + tileHeight + ", " +
			"screenBounds: " + _screenBounds + ", " +
			"gameArea: " + _gameArea;
	}
}
