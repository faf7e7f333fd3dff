// Stand-in for the 2D sprite toolkit, which can't be had here: sprites, sliced sprites, text
// meshes, the toolkit camera and buttons, headless. The art is missing, so a sprite's name is its
// data: every name gets one id, the same on every sprite.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : UnityEngine.Object
{
}

public class tk2dFontData : UnityEngine.Object
{
}

public class tk2dBaseSprite : MonoBehaviour, IRenderedSize
{
	static readonly List<string> names = new List<string>();
	static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

	public int spriteId;
	public Color color = new Color(1, 1, 1, 1);

	/// <summary>The frame's size in native pixels (no art: the host gives it where layout needs it).</summary>
	public Vector2 size;

	public int GetSpriteIdByName(string name)
	{
		if (!ids.TryGetValue(name, out int id))
		{
			id = names.Count;
			names.Add(name);
			ids[name] = id;
		}
		return id;
	}

	/// <summary>The name of the frame shown.</summary>
	public string SpriteName
	{
		get
		{
			return spriteId >= 0 && spriteId < names.Count ? names[spriteId] : "";
		}
	}

	Vector2 IRenderedSize.renderedSize
	{
		get { return size; }
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite, IRenderedSize
{
	public Vector2 dimensions;

	Vector2 IRenderedSize.renderedSize
	{
		get { return dimensions; }
	}
}

public class tk2dTextMesh : MonoBehaviour, IRenderedSize
{
	const float characterWidth = 16f;
	const float lineHeight = 24f;

	public string text = "";
	public Color color = new Color(1, 1, 1, 1);
	public tk2dFontData font;

	/// <summary>Builds the mesh from text, colour and font; with no renderer there is nothing to build.</summary>
	public void Commit()
	{
	}

	Vector2 IRenderedSize.renderedSize
	{
		get
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Mathf.Max(longest, line.Length);
			}
			return new Vector2(longest * characterWidth, lines.Length * lineHeight);
		}
	}
}

public class tk2dCameraSettings
{
	public float fieldOfView = 60f;
}

/// <summary>Shows nativeResolutionHeight world units of height, centred on its position.</summary>
public class tk2dCamera : MonoBehaviour, ICameraView
{
	public int nativeResolutionHeight = 768;
	public float ZoomFactor = 1f;
	readonly tk2dCameraSettings settings = new tk2dCameraSettings();

	public tk2dCameraSettings CameraSettings
	{
		get { return settings; }
	}

	Rect ICameraView.viewRect
	{
		get
		{
			float h = nativeResolutionHeight / ZoomFactor;
			float w = h * Screen.width / Screen.height;
			Vector3 p = transform.position;
			return new Rect(p.x - w / 2, p.y - h / 2, w, h);
		}
	}
}

/// <summary>A button: its state sprites by name or id, and a click that sends messageName to
/// targetObject (both set by the scene data).</summary>
public class tk2dButton : MonoBehaviour
{
	public Camera viewCamera;
	public tk2dBaseSprite sprite;

	public string buttonDownSprite = "";
	public string buttonUpSprite = "";
	public string buttonPressedSprite = "";
	public int buttonDownSpriteId = -1;
	public int buttonUpSpriteId = -1;
	public int buttonPressedSpriteId = -1;

	public GameObject targetObject;
	public string messageName = "";

	bool held;

	void Start()
	{
		sprite = GetComponent<tk2dBaseSprite>();
		resolve();
	}

	void resolve()
	{
		if (sprite == null)
		{
			return;
		}
		buttonDownSpriteId = sprite.GetSpriteIdByName(buttonDownSprite);
		buttonUpSpriteId = sprite.GetSpriteIdByName(buttonUpSprite);
		buttonPressedSpriteId = sprite.GetSpriteIdByName(buttonPressedSprite);
	}

	public bool getButtonDown()
	{
		return held;
	}

	public void refresh()
	{
		resolve();
		if (sprite != null)
		{
			sprite.spriteId = buttonUpSpriteId;
		}
	}

	/// <summary>Holds the button down (true) or lets it go (false); letting it go clicks it.</summary>
	public void Press(bool down)
	{
		bool wasHeld = held;
		held = down;
		if (sprite != null && buttonDownSpriteId >= 0)
		{
			sprite.spriteId = down ? buttonDownSpriteId : buttonUpSpriteId;
		}
		if (wasHeld && !down && targetObject != null && messageName != "")
		{
			targetObject.SendMessage(messageName);
		}
	}
}
