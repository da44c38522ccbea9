// Stand-in for Unity's engine Input and immediate-mode GUI: the host queues mouse buttons, touches,
// keys and GUI button presses for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape = 27, Menu = 319 }

	public struct Touch
	{
		readonly Vector2 touchPosition;
		readonly Vector2 touchDelta;
		readonly TouchPhase touchPhase;

		public Touch(Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			touchPosition = position;
			touchDelta = deltaPosition;
			touchPhase = phase;
		}

		public Vector2 position { get { return touchPosition; } }
		public Vector2 deltaPosition { get { return touchDelta; } }
		public TouchPhase phase { get { return touchPhase; } }
	}

	public sealed class Input
	{
		static readonly HashSet<int> downQueued = new HashSet<int>(), upQueued = new HashSet<int>();
		static readonly HashSet<int> downNow = new HashSet<int>(), upNow = new HashSet<int>();
		static readonly HashSet<KeyCode> keysQueued = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();
		static Touch[] touchesQueued = new Touch[0], touchesNow = new Touch[0];
		static Vector3 mouseQueued, mouseNow;
		static bool mouseMoved;

		// Next frame: GetMouseButtonDown(button) (down) or GetMouseButtonUp(button) (!down) is true and
		// mousePosition = position (it stays until changed).
		public static void QueueMouse(int button, bool down, Vector3 position)
		{
			(down ? downQueued : upQueued).Add(button);
			mouseQueued = position;
			mouseMoved = true;
		}

		// touchCount and GetTouch for the next frame only; without a queued mouse event the first touch
		// also sets mousePosition.
		public static void QueueTouches(params Touch[] touches) { touchesQueued = touches ?? new Touch[0]; }

		public static void QueueKey(KeyCode key) { keysQueued.Add(key); }

		internal static void BeginFrame()
		{
			Move(downQueued, downNow);
			Move(upQueued, upNow);
			Move(keysQueued, keysNow);
			touchesNow = touchesQueued;
			touchesQueued = new Touch[0];
			// As on a phone, the first touch moves the mouse position too (a queued mouse event wins).
			if (mouseMoved) mouseNow = mouseQueued;
			else if (touchesNow.Length > 0) mouseNow = touchesNow[0].position;
			mouseMoved = false;
		}

		internal static void EndFrame()
		{
			downNow.Clear();
			upNow.Clear();
			keysNow.Clear();
			touchesNow = new Touch[0];
		}

		static void Move<T>(HashSet<T> from, HashSet<T> to)
		{
			to.UnionWith(from);
			from.Clear();
		}

		public static bool GetMouseButtonDown(int button) { return downNow.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return upNow.Contains(button); }
		public static Vector3 mousePosition { get { return mouseNow; } }
		public static int touchCount { get { return touchesNow.Length; } }
		public static Touch GetTouch(int index) { return touchesNow[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysNow.Contains(key); }
	}

	public class GUI
	{
		static readonly HashSet<string> queued = new HashSet<string>(), pressed = new HashSet<string>();

		// GUI.Button(rect, label) returns true during the next frame's OnGUI.
		public static void Press(string label) { queued.Add(label); }

		internal static void BeginFrame()
		{
			pressed.UnionWith(queued);
			queued.Clear();
		}

		internal static void EndFrame() { pressed.Clear(); }

		public static bool Button(Rect position, string text) { return pressed.Contains(text); }
	}
}
