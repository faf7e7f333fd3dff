using UnityEngine;
using Xunit;

public class HostTests
{
	/// <summary>The host's own scene data: the game opens behind the welcome picture, Right clears
	/// it, and a run goes on with the HUD's texts up and the player moving.</summary>
	[Fact]
	public void GameSceneOpensBehindTheWelcomePictureAndRightStartsARun()
	{
		GameManager gm = TestEngine.StartGame(30);
		TestEngine.Do("run 30");
		Assert.Contains("pictures: welcomePicWindows", Program.ScreenText());
		Assert.Null(GameObject.Find("hudDistanceText"));

		Vector2 start = gm.Player.Pos;
		TestEngine.Do("hold Right 60");
		string screen = Program.ScreenText();
		Assert.DoesNotContain("pictures:", screen);
		Assert.Matches("text hudDistanceText: \\d+ m\\.", screen);
		Assert.Matches("text hudGrubyText: x \\d+", screen);
		Assert.NotEqual(start, gm.Player.Pos);
	}
}
