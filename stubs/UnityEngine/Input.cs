// Stand-in for Unity's UnityEngine.Input: the host sets held states; Down/Up edges come from the change since the previous Engine.Frame();
// an axis the host has not set answers as Unity's default input settings: "Horizontal" from the arrow keys.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>();
		static HashSet<string> now = new HashSet<string>(), before = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static bool touchSupported;
		public static string[] joystickNames = new string[0];
		public static Touch[] touches = new Touch[0];

		public static void SetMouseButton(int button, bool isHeld) { Set("mouse" + button, isHeld); }
		public static void SetKey(KeyCode key, bool isHeld) { Set("key" + key, isHeld); }
		public static void SetButton(string name, bool isHeld) { Set("button" + name, isHeld); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetTouches(params Touch[] t) { touches = t; }
		static void Set(string k, bool isHeld) { if (isHeld) held.Add(k); else held.Remove(k); }

		internal static void NextFrame()
		{
			before = now;
			now = new HashSet<string>(held);
		}
		internal static void Reset()
		{
			held.Clear();
			now.Clear();
			before.Clear();
			axes.Clear();
			mousePosition = acceleration = Vector3.zero;
			touchSupported = false;
			joystickNames = new string[0];
			touches = new Touch[0];
		}
		static bool Down(string k) { return now.Contains(k) && !before.Contains(k); }
		static bool Up(string k) { return !now.Contains(k) && before.Contains(k); }

		public static bool GetMouseButton(int button) { return now.Contains("mouse" + button); }
		public static bool GetMouseButtonDown(int button) { return Down("mouse" + button); }
		public static bool GetMouseButtonUp(int button) { return Up("mouse" + button); }
		public static bool GetKey(KeyCode key) { return now.Contains("key" + key); }
		public static bool GetKeyDown(KeyCode key) { return Down("key" + key); }
		public static bool GetKeyUp(KeyCode key) { return Up("key" + key); }
		/// <summary>
		/// An unset button name reads as not held here, where Unity throws an ArgumentException for
		/// a button missing from its input settings.
		/// </summary>
		public static bool GetButton(string name) { return now.Contains("button" + name); }
		public static bool GetButtonDown(string name) { return Down("button" + name); }
		public static bool GetButtonUp(string name) { return Up("button" + name); }
		public static float GetAxis(string name)
		{
			if (axes.TryGetValue(name, out float v)) return v;
			// Unlike Unity, "Horizontal" jumps straight to -1, 0 or 1 from the arrow keys alone,
			// with no smoothing, and any other unset axis gives 0 instead of throwing.
			return name == "Horizontal" ? (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0) : 0f;
		}
		public static string[] GetJoystickNames() { return joystickNames; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}
}
