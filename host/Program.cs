using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads "scene" and turns lines of text, one command a line,
/// into the input devices' state and fixed-step frames. Arguments: --debug turns on the game's
/// debug keys; a file name reads the commands from that file instead of standard input.
/// </summary>
public static class Program
{
	const string Help = "commands: run N | press KEY | hold KEY N | swipe up|down|left|right|upleft|upright|downleft|downright"
		+ " | tap | click BUTTON [Nth] | stick X Y | joysticks [NAME,NAME...] | screen | quit";

	static int Main(string[] args)
	{
		TextReader input = Console.In;
		foreach (string arg in args)
		{
			if (arg == "--debug")
			{
				Scenes.AllowDebugCommands = true;
			}
			else
			{
				input = new StreamReader(arg);
			}
		}
		Scenes.Register();
		EngineHost.LoadScene("scene");
		Console.WriteLine(Help);
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "" || line.StartsWith("#"))
			{
				continue;
			}
			if (line == "quit")
			{
				break;
			}
			if (!Do(line))
			{
				Console.WriteLine("? " + line + "   (" + Help + ")");
			}
		}
		return 0;
	}

	/// <summary>Carries out one command line; false if it isn't one.</summary>
	public static bool Do(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
		{
			return false;
		}
		string rest = string.Join(" ", w, 1, w.Length - 1);
		int n;
		switch (w[0])
		{
			case "run":
				if (w.Length != 2 || !int.TryParse(w[1], out n))
				{
					return false;
				}
				frames(n);
				return true;
			case "press":
				return hold(key(rest), 1);
			case "hold":
				return w.Length > 2 && int.TryParse(w[w.Length - 1], out n) && hold(key(string.Join(" ", w, 1, w.Length - 2)), n);
			case "swipe":
				return swipe(rest);
			case "tap":
				if (w.Length != 1)
				{
					return false;
				}
				Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
				Input.SetMouse(true, centre);
				EngineHost.RunFrame();
				Input.SetMouse(false, centre);
				EngineHost.RunFrame();
				return true;
			case "click":
				n = 1;
				if (w.Length > 2 && int.TryParse(w[w.Length - 1], out n))
				{
					rest = string.Join(" ", w, 1, w.Length - 2);
				}
				click(rest, n);
				return true;
			case "stick":
				float x, y;
				if (w.Length != 3 || !float.TryParse(w[1], out x) || !float.TryParse(w[2], out y))
				{
					return false;
				}
				Input.stick = new Vector2(x, y);
				return true;
			case "joysticks":
				Input.SetJoystickNames(rest == "" ? new string[0] : rest.Split(','));
				return true;
			case "screen":
				Console.Write(ScreenText());
				return true;
		}
		return false;
	}

	static void frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			EngineHost.RunFrame();
		}
	}

	/// <summary>A KeyCode name (Right is taken as RightArrow) or "joystick button N"; null if neither.</summary>
	static string key(string name)
	{
		if (name.StartsWith("joystick button "))
		{
			return name;
		}
		KeyCode k;
		if (name != "" && !char.IsDigit(name[0]) && (Enum.TryParse(name, true, out k) || Enum.TryParse(name + "Arrow", true, out k)))
		{
			return k.ToString();
		}
		return null;
	}

	static bool hold(string name, int n)
	{
		if (name == null || n < 1)
		{
			return false;
		}
		Input.SetKey(name, true);
		frames(n);
		Input.SetKey(name, false);
		return true;
	}

	/// <summary>Mouse button down at the screen's centre, 40 pixels in the direction the next frame, up the frame after.</summary>
	static bool swipe(string direction)
	{
		Vector2 d = new Vector2(0, 0);
		d.y = direction.StartsWith("up") ? 1 : direction.StartsWith("down") ? -1 : 0;
		d.x = direction.EndsWith("left") ? -1 : direction.EndsWith("right") ? 1 : 0;
		if (d.x == 0 && d.y == 0 || direction != direction.ToLower())
		{
			return false;
		}
		Vector2 from = new Vector2(Screen.width / 2, Screen.height / 2);
		Vector2 to = new Vector2(from.x + d.x * 40, from.y + d.y * 40);
		Input.SetMouse(true, from);
		EngineHost.RunFrame();
		Input.SetMouse(true, to);
		EngineHost.RunFrame();
		Input.SetMouse(false, to);
		EngineHost.RunFrame();
		return true;
	}

	/// <summary>Presses the nth active button of that name for a frame; letting it go clicks it.</summary>
	static void click(string name, int nth)
	{
		foreach (GameObject go in EngineHost.ActiveObjects())
		{
			tk2dButton b = go.name == name ? go.GetComponent<tk2dButton>() : null;
			if (b != null && --nth == 0)
			{
				b.Press(true);
				EngineHost.RunFrame();
				b.Press(false);
				EngineHost.RunFrame();
				return;
			}
		}
		Console.WriteLine("no active button named " + name);
	}

	/// <summary>In place of a screen: the scene, the pictures GUI drew, the active texts a camera
	/// sees (the others counted), the death caption and the active buttons with the frame each shows.</summary>
	public static string ScreenText()
	{
		System.Text.StringBuilder shown = new System.Text.StringBuilder();
		shown.AppendLine("scene: " + EngineHost.LoadedScene);
		List<string> drawn = GUI.DrawnLastFrame();
		if (drawn.Count > 0)
		{
			shown.AppendLine("pictures: " + string.Join(", ", drawn));
		}
		List<string> buttons = new List<string>();
		int unseen = 0;
		foreach (GameObject go in EngineHost.ActiveObjects())
		{
			tk2dTextMesh t = go.GetComponent<tk2dTextMesh>();
			if (t != null && t.text != "" && go.renderer.isVisible)
			{
				shown.AppendLine("text " + go.name + ": " + t.text.Replace("\n", " / "));
			}
			else if (t != null && t.text != "")
			{
				unseen++;
			}
			DeathText death = go.GetComponent<DeathText>();
			if (death != null)
			{
				shown.AppendLine("caption: " + death.sprite.SpriteName);
			}
			if (go.GetComponent<tk2dButton>() != null)
			{
				tk2dBaseSprite s = go.GetComponent<tk2dBaseSprite>();
				buttons.Add(go.name + (s != null && s.SpriteName != "" ? " (" + s.SpriteName + ")" : ""));
			}
		}
		if (unseen > 0)
		{
			shown.AppendLine("(" + unseen + " more texts out of view)");
		}
		if (buttons.Count > 0)
		{
			shown.AppendLine("buttons: " + string.Join(", ", buttons));
		}
		return shown.ToString();
	}
}
