// Stand-in for the game engine, which can't be had here: saved ints, scene loading, the platform,
// the log, layers, and an immediate-mode GUI that draws nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>Ints kept in a file: the environment variable PLAYERPREFS_FILE names it, else
	/// playerprefs.txt in the working folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string file;

		/// <summary>The file in use; setting it reads that file.</summary>
		public static string Path
		{
			get { return file ?? (file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"); }
			set
			{
				file = value;
				values = null;
			}
		}

		static Dictionary<string, int> all
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(Path))
					{
						foreach (string line in File.ReadAllLines(Path))
						{
							int split = line.LastIndexOf('=');
							if (split > 0 && int.TryParse(line.Substring(split + 1), out int v))
							{
								values[line.Substring(0, split)] = v;
							}
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return all.TryGetValue(key, out int v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			all[key] = value;
		}

		public static bool HasKey(string key)
		{
			return all.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			all.Clear();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in all)
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(Path, lines);
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		/// <summary>The scene is swapped at the end of the frame; the persistent objects stay.</summary>
		public static void LoadLevel(string name)
		{
			Scene.pendingLoad = name;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			EngineHost.Log(message == null ? "Null" : message.ToString());
		}
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			switch (layerName)
			{
				case "Default": return 0;
				case "GUI": return 8;
				default: return -1;
			}
		}
	}

	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	/// <summary>Draws nothing; the names of the textures drawn in the last frame are kept so the
	/// host can tell what would be on the screen.</summary>
	public static class GUI
	{
		static readonly List<string> drawn = new List<string>();
		static int drawnFrame;

		public static Color color;

		public static void DrawTexture(Rect position, Texture image)
		{
			if (drawnFrame != Time.frameCount)
			{
				drawn.Clear();
				drawnFrame = Time.frameCount;
			}
			if (image != null && !drawn.Contains(image.name))
			{
				drawn.Add(image.name);
			}
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
			DrawTexture(position, image);
		}

		/// <summary>The textures drawn in the last frame.</summary>
		public static List<string> DrawnLastFrame()
		{
			return drawnFrame == Time.frameCount ? new List<string>(drawn) : new List<string>();
		}
	}
}
