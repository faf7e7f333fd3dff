using UnityEngine;

/// <summary>
/// Achievements. GameManager hands its reference around, but none is ever made and nothing is
/// called on it.
/// </summary>
public class AchievementManager
{
}
