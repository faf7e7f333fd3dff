using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the missions. setMissions queues every mission not yet done in NewMissions, level by
/// level. CurMissions are the ones being played for: all the waiting missions of one level, and
/// the next level comes in only once every mission of the current one is done. update checks the
/// current missions each frame of a run; a mission whose components all hold is done: saved by
/// name, kept in CompletedMissionsThisRound for the end screens and shown at once through
/// GameManager.spawnMissionNotification. Done missions leave CurMissions in checkForNewMissions.
/// CompletedMissions holds the names of all done missions, earlier sessions' too: those are read
/// from the save as setMissions asks about each name.
/// </summary>
public class MissionManager
{
	private GameManager gm;

	private List<Mission> curMissions = new List<Mission>();
	private List<Mission> newMissions = new List<Mission>();
	private List<string> completedMissions = new List<string>();
	private List<Mission> completedMissionsThisRound = new List<Mission>();
	private int totalNumMissions;

	public MissionManager(GameManager _gm, MissionAlert missionAlert, int spriteTileSize, SoundManager SM)
	{
		gm = _gm;
	}

	/// <summary>
	/// Done missions are saved as MISSION_ plus the name in capitals, with spaces as underscores.
	/// </summary>
	private static string saveKey(string name)
	{
		return "MISSION_" + name.ToUpper().Replace(' ', '_');
	}

	public bool isMissionComplete(string name)
	{
		if (!completedMissions.Contains(name) && !GameManager.turnOffSaves && PlayerPrefs.GetInt(saveKey(name), 0) == 1)
		{
			completedMissions.Add(name);
		}
		return completedMissions.Contains(name);
	}

	public void addNewMission(Mission mission)
	{
		newMissions.Add(mission);
	}

	public void checkForNewMissions()
	{
		curMissions.RemoveAll(mission => mission.Complete);

		if (curMissions.Count == 0 && newMissions.Count > 0)
		{
			int level = newMissions[0].Level;
			while (newMissions.Count > 0 && newMissions[0].Level == level)
			{
				curMissions.Add(newMissions[0]);
				newMissions.RemoveAt(0);
			}
		}
	}

	public void update()
	{
		foreach (Mission mission in curMissions)
		{
			if (!mission.Complete && mission.update(gm))
			{
				mission.Complete = true;
				completedMissions.Add(mission.Name);
				completedMissionsThisRound.Add(mission);

				if (!GameManager.turnOffSaves)
				{
					PlayerPrefs.SetInt(saveKey(mission.Name), 1);
					PlayerPrefs.Save();
				}

				gm.spawnMissionNotification(mission);
			}
		}
	}

	/// <summary>
	/// Progress is per run: the current missions start over.
	/// </summary>
	public void resetRound()
	{
		completedMissionsThisRound.Clear();
		foreach (Mission mission in curMissions)
		{
			mission.reset();
		}
	}

	/// <summary>
	/// Drops the mission the end screen has just shown.
	/// </summary>
	public void advanceEndScreen()
	{
		completedMissionsThisRound.RemoveAt(0);
	}

	/// <summary>
	/// Forgets every saved completion and empties the lists, so setMissions starts the set over.
	/// </summary>
	public void resetAllMissions()
	{
		if (!GameManager.turnOffSaves)
		{
			foreach (string name in completedMissions)
			{
				PlayerPrefs.SetInt(saveKey(name), 0);
			}
			PlayerPrefs.Save();
		}

		completedMissions.Clear();
		curMissions.Clear();
		newMissions.Clear();
		completedMissionsThisRound.Clear();
	}

	public List<Mission> CurMissions { get { return curMissions; } }
	public List<Mission> NewMissions { get { return newMissions; } }
	public List<string> CompletedMissions { get { return completedMissions; } }
	public List<Mission> CompletedMissionsThisRound { get { return completedMissionsThisRound; } }
	public int TotalNumMissions { get { return totalNumMissions; } set { totalNumMissions = value; } }
}
