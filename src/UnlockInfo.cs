using UnityEngine;

/// <summary>
/// One unlock: the texts and sprite its display shows, the total distance that unlocks it, and
/// whether it is unlocked yet.
/// </summary>
public class UnlockInfo
{
	public string name;
	public string updateType;
	public string intro;
	public string info;
	public string spriteName;
	public int requiredDist;
	public bool unlocked = false;
}
