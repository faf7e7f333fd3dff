// Stand-in for the game engine, which can't be had here: the loaded scene, the script driver
// (Awake, Start, Update, LateUpdate, OnGUI), end-of-frame destruction, scene loading and
// Instantiate's copy. EngineHost is the part the host program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What the host drives: scene builders, scene loads and frames.</summary>
	public static class EngineHost
	{
		/// <summary>Seconds of one frame before Time.timeScale.</summary>
		public static float FrameStep = 1f / 60f;

		/// <summary>Where Debug.Log lines go.</summary>
		public static Action<string> Log = Console.WriteLine;

		/// <summary>Registers the code that builds the scene of that name.</summary>
		public static void RegisterScene(string name, Action build)
		{
			Scene.builders[name] = build;
		}

		/// <summary>Loads a scene at once, keeping the persistent objects.</summary>
		public static void LoadScene(string name)
		{
			Scene.load(name);
		}

		public static string LoadedScene
		{
			get { return Scene.loadedName; }
		}

		/// <summary>Runs one frame: Start for new scripts, Update, LateUpdate, OnGUI, then the
		/// end-of-frame destruction and a scene load asked for during the frame.</summary>
		public static void RunFrame()
		{
			Time.beginFrame(FrameStep);
			Scene.runFrame();
			Input.endFrame();
		}

		/// <summary>The objects active in the loaded scene, in creation order.</summary>
		public static List<GameObject> ActiveObjects()
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Scene.objects)
			{
				if (!go.destroyed && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found;
		}

		/// <summary>Forgets every object, persistent ones too, and the time and input: a new start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Scene.objects.ToArray())
			{
				Scene.kill(go);
			}
			Scene.objects.Clear();
			Scene.pendingDestroy.Clear();
			Scene.pendingLoad = null;
			Scene.loadedName = null;
			Scene.camerasFrame = -1;
			Time.reset();
			Input.reset();
		}
	}

	internal static class Scene
	{
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static string pendingLoad;
		internal static string loadedName;
		internal static bool building;

		internal static void add(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
		}

		internal static void awaken(GameObject go)
		{
			if (!go.activeSelf || go.destroyed)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b && !b.awoken)
				{
					b.awoken = true;
					b.call("Awake");
				}
			}
			foreach (GameObject child in go.children.ToArray())
			{
				awaken(child);
			}
		}

		internal static void destroyAtEndOfFrame(Object obj)
		{
			pendingDestroy.Add(obj);
		}

		internal static void kill(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
			}
			foreach (GameObject child in go.children.ToArray())
			{
				kill(child);
			}
			objects.Remove(go);
		}

		static void destroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				Transform parent = go.transform.parent;
				if (parent != null)
				{
					parent.gameObject.children.Remove(go);
				}
				kill(go);
			}
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		internal static void load(string name)
		{
			if (!builders.TryGetValue(name, out Action build))
			{
				throw new ArgumentException("No scene is registered under the name " + name);
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.transform.root.gameObject.persistent)
				{
					kill(go);
				}
			}
			loadedName = name;
			camerasFrame = -1;
			int first = objects.Count;
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			// The scene's fields are all set before any Awake, as when the engine loads a scene.
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
			{
				if (go.transform.parent == null && go.activeInHierarchy)
				{
					awaken(go);
				}
			}
		}

		internal static void runFrame()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour b)
					{
						scripts.Add(b);
					}
				}
			}
			foreach (MonoBehaviour b in scripts)
			{
				if (running(b) && !b.started)
				{
					b.started = true;
					b.call("Start");
				}
			}
			send(scripts, "Update");
			send(scripts, "LateUpdate");
			// The engine calls OnGUI for the layout event and again for the repaint.
			send(scripts, "OnGUI");
			send(scripts, "OnGUI");
			foreach (Object obj in pendingDestroy.ToArray())
			{
				destroyNow(obj);
			}
			pendingDestroy.Clear();
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				load(name);
			}
		}

		static bool running(MonoBehaviour b)
		{
			return !b.destroyed && b.awoken && b.gameObject.inScene && b.gameObject.activeInHierarchy;
		}

		static void send(List<MonoBehaviour> scripts, string message)
		{
			foreach (MonoBehaviour b in scripts)
			{
				if (running(b) && b.started)
				{
					b.call(message);
				}
			}
		}

		static readonly List<Component> cameras = new List<Component>();
		internal static int camerasFrame = -1;

		// The cameras are looked for once a frame (a scene load starts a new search).
		internal static IEnumerable<Rect> cameraViews()
		{
			if (camerasFrame != Time.frameCount)
			{
				camerasFrame = Time.frameCount;
				cameras.Clear();
				foreach (GameObject go in objects)
				{
					foreach (Component c in go.components)
					{
						if (c is ICameraView)
						{
							cameras.Add(c);
						}
					}
				}
			}
			foreach (Component c in cameras)
			{
				if (!c.destroyed && c.gameObject.activeInHierarchy)
				{
					yield return ((ICameraView)c).viewRect;
				}
			}
		}

		// ---- Instantiate ----

		internal static GameObject clone(GameObject source, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = copyTree(source, null, map, made);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position;
			root.transform.localEulerAngles = new Vector3(0, 0, rotation.angle);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					copyFields(from, (Component)pair.Value, map);
				}
			}
			foreach (GameObject go in made)
			{
				add(go);
			}
			if (root.activeInHierarchy)
			{
				awaken(root);
			}
			return root;
		}

		static GameObject copyTree(GameObject source, GameObject parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject copy = new GameObject(source.name, false);
			made.Add(copy);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (!source.activeSelf)
			{
				copy.SetActive(false);
			}
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null)
			{
				copy.transform.setParentKeepingLocal(parent.transform);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component made2 = (Component)Activator.CreateInstance(c.GetType(), true);
				made2.owner = copy;
				copy.components.Add(made2);
				map[c] = made2;
			}
			foreach (GameObject child in source.children)
			{
				copyTree(child, copy, map, made);
			}
			return copy;
		}

		// The engine copies a script's serialised fields (the public ones not marked NonSerialized);
		// the engine's and toolkit's own components are copied whole.
		static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool whole = t.Namespace == "UnityEngine" || t.Name.StartsWith("tk2d");
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (whole || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) && serialisable(f.FieldType)))
					{
						f.SetValue(to, remap(f.GetValue(from), map));
					}
				}
			}
		}

		static bool serialisable(Type t)
		{
			if (t.IsArray)
			{
				return serialisable(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return serialisable(t.GetGenericArguments()[0]);
			}
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(remap(item, map));
				}
				return copy;
			}
			return value;
		}
	}

	/// <summary>A camera's view in world units, for Renderer.isVisible.</summary>
	internal interface ICameraView
	{
		Rect viewRect { get; }
	}
}
