using UnityEngine;

/// <summary>
/// The scene's mission alert object. GameManager only hands it to MissionManager; done missions
/// are shown by MissionCompleteNotification, the mission end screen and the pause screen.
/// </summary>
public class MissionAlert : MonoBehaviour
{
}
