// Stand-in for the game engine, which can't be had here: time, the input devices as the host
// sets them each frame, and the screen size.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value; }
		}

		internal static void beginFrame(float step)
		{
			frameCount++;
			deltaTime = step * scale;
			time += deltaTime;
		}

		internal static void reset()
		{
			scale = 1f;
			deltaTime = 0;
			time = 0;
			frameCount = 0;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None,
		Return,
		Escape,
		Space,
		Quote,
		Period,
		Slash,
		Semicolon,
		A,
		C,
		D,
		K,
		L,
		M,
		P,
		R,
		S,
		T,
		W,
		Z,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		RightShift,
		LeftShift
	}

	/// <summary>The devices as the host sets them: keys by KeyCode name or "joystick button N",
	/// a stick, mouse button 0 (the host's finger: no touch screen) and the joysticks plugged in.</summary>
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly HashSet<string> down = new HashSet<string>();
		static bool mouseHeld, mouseDown, mouseUp, cleared;
		static readonly Touch[] noTouches = new Touch[0];
		static string[] joysticks = new string[0];

		/// <summary>The stick, each axis in -1..1, positive up.</summary>
		public static Vector2 stick;

		public static Vector3 mousePosition;

		/// <summary>Presses (true) or releases (false) a key; a press counts as down this frame.</summary>
		public static void SetKey(string name, bool isHeld)
		{
			if (isHeld && held.Add(name))
			{
				down.Add(name);
			}
			else if (!isHeld)
			{
				held.Remove(name);
			}
		}

		/// <summary>Presses or releases mouse button 0 at a screen position (origin bottom-left).</summary>
		public static void SetMouse(bool isHeld, Vector2 position)
		{
			mousePosition = new Vector3(position.x, position.y, 0);
			mouseDown |= isHeld && !mouseHeld;
			mouseUp |= !isHeld && mouseHeld;
			mouseHeld = isHeld;
		}

		public static void SetJoystickNames(string[] names)
		{
			joysticks = names;
		}

		internal static void endFrame()
		{
			down.Clear();
			mouseDown = false;
			mouseUp = false;
			cleared = false;
		}

		internal static void reset()
		{
			held.Clear();
			endFrame();
			mouseHeld = false;
			stick = new Vector2();
			joysticks = new string[0];
		}

		public static bool GetKey(KeyCode key)
		{
			return GetKey(key.ToString());
		}

		public static bool GetKey(string name)
		{
			return !cleared && held.Contains(name);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return GetKeyDown(key.ToString());
		}

		public static bool GetKeyDown(string name)
		{
			return !cleared && down.Contains(name);
		}

		static float keys(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2)
		{
			float v = 0;
			if (GetKey(plus) || GetKey(plus2))
			{
				v += 1;
			}
			if (GetKey(minus) || GetKey(minus2))
			{
				v -= 1;
			}
			return v;
		}

		/// <summary>"Horizontal" and "Vertical": arrows or WASD plus the stick, in -1..1.</summary>
		public static float GetAxis(string axis)
		{
			if (cleared)
			{
				return 0;
			}
			float v = axis == "Horizontal"
				? keys(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A) + stick.x
				: keys(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S) + stick.y;
			return Mathf.Clamp(v, -1, 1);
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld && !cleared;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown && !cleared;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		public static Touch[] touches
		{
			get { return noTouches; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static string[] GetJoystickNames()
		{
			return joysticks;
		}

		/// <summary>Keys, buttons and axes read as released for the rest of the frame.</summary>
		public static void ResetInputAxes()
		{
			cleared = true;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}
}
