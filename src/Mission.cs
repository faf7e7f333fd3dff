using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A mission: a name (its key in the save), the text shown to the player, an icon, a level (1 to
/// 9, the order missions are offered in) and its components. It completes when all its
/// components hold in the same update. ShowHintText is cleared for missions whose progress hint
/// would mislead.
/// </summary>
public class Mission
{
	private string name;
	private string description;
	private MissionIcon icon;
	private int level;
	private bool showHintText = true;
	private bool complete;
	private List<MissionComponent> components = new List<MissionComponent>();

	public Mission(string _name, string _description, MissionIcon _icon, int _level)
	{
		name = _name;
		description = _description;
		icon = _icon;
		level = _level;
	}

	public void addComponent(MissionComponent component)
	{
		components.Add(component);
	}

	/// <summary>
	/// Updates every component, then returns whether all of them hold.
	/// </summary>
	public bool update(GameManager gm)
	{
		bool allHold = true;
		foreach (MissionComponent component in components)
		{
			allHold = component.update(gm) && allHold;
		}
		return allHold;
	}

	public void reset()
	{
		foreach (MissionComponent component in components)
		{
			component.reset();
		}
	}

	/// <summary>
	/// The run's progress on the first component with a min, as "measured/min".
	/// </summary>
	public string HintText
	{
		get
		{
			foreach (MissionComponent component in components)
			{
				if (component.HintText != "")
				{
					return component.HintText;
				}
			}
			return "";
		}
	}

	public string Name { get { return name; } }
	public string Description { get { return description; } }
	public MissionIcon Icon { get { return icon; } }
	public int Level { get { return level; } }
	public bool ShowHintText { get { return showHintText; } set { showHintText = value; } }
	public bool Complete { get { return complete; } set { complete = value; } }
}
