using UnityEngine;

/// <summary>
/// The box GameManager.spawnMissionNotification puts up when a mission is done during a run. It
/// sits offset from the GUI camera, shows the mission's name and icon for SHOW_TIME seconds, then
/// destroys itself.
/// </summary>
public class MissionCompleteNotification : MonoBehaviour
{
	public tk2dTextMesh nameText;
	public tk2dSprite iconSprite;
	public Vector3 offset;

	private const float SHOW_TIME = 3.0f;
	private float timer;

	public void setup(Mission mission)
	{
		transform.position = GameObject.Find("cameraGUI").transform.position + offset;

		nameText.text = mission.Name;
		nameText.Commit();
		// The icon sprites are named as the MissionIcon values, e.g. MISSION_ICON_GRUBY.
		iconSprite.spriteId = iconSprite.GetSpriteIdByName(mission.Icon.ToString());

		timer = 0;
	}

	void Update()
	{
		timer += Time.deltaTime;
		if (timer >= SHOW_TIME)
		{
			Destroy(gameObject);
		}
	}
}
