// Stand-in for the game engine, which can't be had here: the engine's objects, scene graph and
// script messages, headless (no renderer). Only the members the game scripts call, plus what the
// host needs to build scenes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool isNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			if (isNull(a) || isNull(b))
			{
				return isNull(a) && isNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : (other == null && destroyed);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here: passing a component fails the cast and throws,
			// whereas Unity clones the component's object and returns the copied component.
			return Scene.clone((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			if (!isNull(obj))
			{
				// Destroying a Transform takes its whole object down in this stub, unlike Unity,
				// which refuses to destroy a transform and logs an error.
				Scene.destroyAtEndOfFrame(obj is Transform t ? t.gameObject : obj);
			}
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : (GameObject)obj;
			// A child object marks its root persistent here, whereas Unity honours this call only
			// for root objects or components on them.
			go.transform.root.gameObject.persistent = true;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public Renderer renderer
		{
			get { return owner.renderer; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() where T : class
		{
			return owner.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

		// Finds a message method by name whatever its access, as the engine does.
		internal static MethodInfo findMessage(Type type, string method, int argCount)
		{
			if (!messages.TryGetValue((type, method, argCount), out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == method && m.GetParameters().Length == argCount)
						{
							found = m;
							break;
						}
					}
				}
				messages[(type, method, argCount)] = found;
			}
			return found;
		}

		internal bool call(string method)
		{
			MethodInfo m = findMessage(GetType(), method, 0);
			if (m == null)
			{
				return false;
			}
			invoke(m, this);
			return true;
		}

		internal static void invoke(MethodInfo m, Component target, params object[] args)
		{
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				// The script's own exception reaches the caller here, unlike Unity, which logs an
				// exception thrown by a message method and carries on.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	public class Camera : Behaviour
	{
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly List<GameObject> children = new List<GameObject>();
		internal bool persistent;
		internal bool inScene;
		bool selfActive = true;
		readonly Transform ownTransform;

		public int layer;
		public string tag = "Untagged";

		// A new object joins the loaded scene, as in the engine.
		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool joinScene)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			if (joinScene)
			{
				Scene.add(this);
			}
		}

		// A prefab: an object outside the scene that only Instantiate copies.
		public static GameObject CreatePrefab(string name)
		{
			return new GameObject(name, false);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public Renderer renderer
		{
			get
			{
				foreach (Component c in components)
				{
					if (c is IRenderedSize)
					{
						// A new Renderer is made on each read, so two reads give different
						// objects, unlike Unity, where the renderer is one component.
						return new Renderer(this, (IRenderedSize)c);
					}
				}
				return null;
			}
		}

		public bool activeSelf
		{
			get { return selfActive; }
		}

		// The old engine's active: active through the parents too.
		public bool active
		{
			get { return activeInHierarchy; }
		}

		internal bool activeInHierarchy
		{
			get
			{
				for (Transform t = ownTransform; t != null; t = t.parent)
				{
					if (!t.gameObject.selfActive)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			selfActive = value;
			if (value && inScene && !Scene.building && activeInHierarchy)
			{
				Scene.awaken(this);
			}
		}

		// Adds a component; the host builds its scenes with this.
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			attach(c);
			return c;
		}

		internal void attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			if (inScene && !Scene.building && activeInHierarchy)
			{
				Scene.awaken(this);
			}
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
			{
				if (c is T found)
				{
					return found;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == type)
					{
						return c;
					}
				}
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			send(methodName, Array.Empty<object>());
		}

		public void SendMessage(string methodName, object value)
		{
			send(methodName, new object[] { value });
		}

		void send(string methodName, object[] args)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c is MonoBehaviour ? MonoBehaviour.findMessage(c.GetType(), methodName, args.Length) : null;
				if (m != null)
				{
					MonoBehaviour.invoke(m, c, args);
					received = true;
				}
			}
			if (!received)
			{
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Scene.objects)
			{
				if (!go.destroyed && go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Scene.objects)
			{
				// A tag that no object carries gives an empty array in this stub, with no check of
				// a tag list, unlike Unity, which throws for a tag that is not defined.
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}

	/// <summary>
	/// Position, z rotation and scale relative to the parent; world values are composed through
	/// the parents.
	/// </summary>
	public sealed class Transform : Component
	{
		Transform parentTransform;
		Vector3 local;
		float localAngle;
		Vector3 scale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// The world position, rotation and scale are kept, as in the engine.
				Vector3 world = position;
				float angle = worldAngle;
				Vector3 lossy = lossyScale;
				if (parentTransform != null)
				{
					parentTransform.gameObject.children.Remove(gameObject);
				}
				parentTransform = value;
				if (value != null)
				{
					value.gameObject.children.Add(gameObject);
				}
				position = world;
				worldAngle = angle;
				Vector3 parentScale = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
				scale = new Vector3(div(lossy.x, parentScale.x), div(lossy.y, parentScale.y), div(lossy.z, parentScale.z));
			}
		}

		static float div(float a, float b)
		{
			return b == 0 ? a : a / b;
		}

		internal void setParentKeepingLocal(Transform p)
		{
			parentTransform = p;
			p.gameObject.children.Add(gameObject);
		}

		internal Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 p = parentTransform == null ? new Vector3(1, 1, 1) : parentTransform.lossyScale;
				return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
			}
		}

		float worldAngle
		{
			get { return localAngle + (parentTransform == null ? 0 : parentTransform.worldAngle); }
			set { localAngle = value - (parentTransform == null ? 0 : parentTransform.worldAngle); }
		}

		public Vector3 position
		{
			get
			{
				if (parentTransform == null)
				{
					return local;
				}
				Vector3 s = parentTransform.lossyScale;
				Vector2 turned = rotate(new Vector2(local.x * s.x, local.y * s.y), parentTransform.worldAngle);
				Vector3 p = parentTransform.position;
				return new Vector3(p.x + turned.x, p.y + turned.y, p.z + local.z * s.z);
			}
			set
			{
				if (parentTransform == null)
				{
					local = value;
					return;
				}
				Vector3 p = parentTransform.position;
				Vector3 s = parentTransform.lossyScale;
				Vector2 turned = rotate(new Vector2(value.x - p.x, value.y - p.y), -parentTransform.worldAngle);
				local = new Vector3(div(turned.x, s.x), div(turned.y, s.y), div(value.z - p.z, s.z));
			}
		}

		static Vector2 rotate(Vector2 v, float degrees)
		{
			if (degrees == 0)
			{
				return v;
			}
			double r = degrees * Math.PI / 180.0;
			float c = (float)Math.Cos(r);
			float s = (float)Math.Sin(r);
			return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
		}

		public Vector3 localPosition
		{
			get { return local; }
			set { local = value; }
		}

		static float normalised(float degrees)
		{
			degrees %= 360f;
			return degrees < 0 ? degrees + 360f : degrees;
		}

		public Vector3 eulerAngles
		{
			get { return new Vector3(0, 0, normalised(worldAngle)); }
			set { worldAngle = value.z; }
		}

		public Vector3 localEulerAngles
		{
			get { return new Vector3(0, 0, normalised(localAngle)); }
			set { localAngle = value.z; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.fromAngle(worldAngle); }
			set { worldAngle = value.angle; }
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { scale = value; }
		}
	}

	/// <summary>What a renderer's bounds are measured from: a sprite's or a text's own size.</summary>
	internal interface IRenderedSize
	{
		Vector2 renderedSize { get; }
	}

	/// <summary>No renderer is rebuilt: bounds come from the size and scale, and the object is
	/// visible while its bounds overlap a camera's view.</summary>
	public class Renderer : Component
	{
		readonly IRenderedSize source;

		internal Renderer(GameObject go, IRenderedSize source)
		{
			owner = go;
			this.source = source;
		}

		public Bounds bounds
		{
			get
			{
				Vector2 size = source.renderedSize;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}

		public bool isVisible
		{
			get
			{
				if (!gameObject.activeInHierarchy)
				{
					return false;
				}
				Bounds b = bounds;
				foreach (Rect view in Scene.cameraViews())
				{
					if (b.center.x + b.size.x / 2 >= view.x && b.center.x - b.size.x / 2 <= view.x + view.width
						&& b.center.y + b.size.y / 2 >= view.y && b.center.y - b.size.y / 2 <= view.y + view.height)
					{
						return true;
					}
				}
				return false;
			}
		}
	}
}
