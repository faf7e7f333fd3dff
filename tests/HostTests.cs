using UnityEngine;
using Xunit;

public class HostTests
{
	/// <summary>The host's own scene data: the game opens behind the welcome picture, Right clears
	/// it, and a run goes on with the HUD's texts up and the player moving.</summary>
	[Fact]
	public void GameSceneOpensBehindTheWelcomePictureAndRightStartsARun()
	{
		TestEngine.Reset();
		// A saved best of 30 rooms: past the tutorial, so the welcome picture shows.
		PlayerPrefs.SetInt("TOTAL_DIST", 30);
		PlayerPrefs.SetInt("BEST_DISTANCE_0", 30);
		Scenes.Register();
		EngineHost.LoadScene("scene");
		for (int i = 0; i < 30; i++)
		{
			EngineHost.RunFrame();
		}
		Assert.Contains("welcomePicWindows", GUI.DrawnLastFrame());
		Assert.Null(GameObject.Find("hudDistanceText"));

		Input.SetKey("RightArrow", true);
		EngineHost.RunFrame();
		Player player = GameObject.Find("gameManager").GetComponent<GameManager>().Player;
		Vector2 start = player.Pos;
		for (int i = 0; i < 60; i++)
		{
			EngineHost.RunFrame();
		}
		Input.SetKey("RightArrow", false);
		Assert.Empty(GUI.DrawnLastFrame());
		Assert.EndsWith(" m.", GameObject.Find("hudDistanceText").GetComponent<tk2dTextMesh>().text);
		Assert.StartsWith("x ", GameObject.Find("hudGrubyText").GetComponent<tk2dTextMesh>().text);
		Assert.NotEqual(start, player.Pos);
	}
}
