/*
 * Drives Coin, Bomb, SpriteTileScript and WormSpriteControl directly, on GameObjects built by hand
 * with tk2dSprite components. Time passes through explicit steps given to update calls or through
 * EngineHost frames, and the tests check positions, sprite names and ids, and the flags that end
 * an object's life.
 */
using UnityEngine;
using Xunit;

public class WorldObjectsTests
{
	static T spriteObject<T>(string name) where T : Component, new()
	{
		GameObject go = new GameObject(name);
		// The sprite is added before T, so it is already on the object when T is added.
		go.AddComponent<tk2dSprite>();
		return go.AddComponent<T>();
	}

	static void runFor(float seconds, System.Action eachFrame)
	{
		// Frames step by EngineHost.FrameStep until the total reaches the given seconds, so the
		// last frame can go slightly past it.
		for (float t = 0; t < seconds; t += EngineHost.FrameStep)
		{
			EngineHost.RunFrame();
			eachFrame();
		}
	}

	[Fact]
	public void BurstCoinIgnoresItsTargetThenHomesInAndIsCollectedThere()
	{
		TestEngine.Reset();
		Coin coin = new Coin { SpriteObject = new GameObject("coin") };
		tk2dSprite sprite = coin.SpriteObject.AddComponent<tk2dSprite>();
		coin.setup(0, 0, (int)Coin.CoinType.GOLD, false, 24);
		// At 996 per second over 0.2 s the coin moves 996 × 0.2 = 199.2, the x asserted below.
		coin.setVel(996, 0);
		coin.ignorePlayerTimer = 0.3f;

		// Sitting on its target, it still flies off while the timer runs.
		coin.update(new Vector2(0, 0), 0.2f);
		Assert.False(coin.collectMe);
		Assert.Equal(199.2f, coin.SpriteObject.transform.position.x, 1);
		Assert.Equal("COIN_0", sprite.SpriteName);

		// Up to 300 frames of 1/60 s, five seconds in all, give it time to turn back and reach the
		// target.
		for (int i = 0; i < 300 && !coin.collectMe; i++)
		{
			coin.update(new Vector2(0, 0), 1 / 60f);
		}
		Assert.True(coin.collectMe);
		Assert.Equal(0f, coin.SpriteObject.transform.position.x);
	}

	[Fact]
	public void CoinSetUpAgainStartsStillUncollectedAndSteersAtOnce()
	{
		TestEngine.Reset();
		Coin coin = new Coin { SpriteObject = new GameObject("coin") };
		tk2dSprite sprite = coin.SpriteObject.AddComponent<tk2dSprite>();
		coin.setup(0, 0, (int)Coin.CoinType.GOLD, false, 24);
		coin.setVel(996, 0);
		// With no ignore timer, a coin already on its target is collected on the first step.
		coin.update(new Vector2(0, 0), 0.01f);
		Assert.True(coin.collectMe);
		coin.ignorePlayerTimer = 5;

		// Setting up again clears collectMe, and type 2 gives the blue sprite.
		coin.setup(50, 60, 2, true, 24);
		Assert.False(coin.collectMe);
		Assert.Equal("COIN_BLUE_0", sprite.SpriteName);
		coin.update(new Vector2(50, 600), 1 / 60f);
		Vector3 p = coin.SpriteObject.transform.position;
		Assert.Equal(50f, p.x);
		// After one 1/60 s step toward a target straight above, x stays at 50 and y has moved only
		// a little, so it steers from rest.
		Assert.InRange(p.y, 60.5f, 65f);
		Assert.Equal(-10f, p.z);
	}

	[Fact]
	public void BombFollowsTheScrollThenExpiresAndRemovesItsSprite()
	{
		TestEngine.Reset();
		GameSprite gameSprite = spriteObject<GameSprite>("bomb");
		gameSprite.sprite = gameSprite.GetComponent<tk2dSprite>();
		GameObject go = gameSprite.gameObject;
		Bomb bomb = new Bomb();
		bomb.setup(300, 200, 24, go);
		// setup creates exactly one object tagged "bomb".
		Assert.Single(GameObject.FindGameObjectsWithTag("bomb"));

		bomb.scroll(-1, 0);
		Vector2 scroll = new Vector2(10 - 288, 20);
		runFor(7.9f, () => bomb.update(null, scroll));
		// After 7.9 s of frames the bomb is still live.
		Assert.False(bomb.killMe);
		Assert.Equal(new Vector3(290, -180, -1).ToString(), go.transform.position.ToString());

		runFor(0.2f, () => bomb.update(null, scroll));
		// The fuse runs out within the next 0.2 s.
		Assert.True(bomb.killMe);
		// Unity's overloaded == treats the destroyed GameObject as null.
		Assert.True(go == null);
	}

	[Fact]
	public void CrumblingTilePlaysOnceThenReportsDoneWhileOtherAnimationsLoop()
	{
		TestEngine.Reset();
		SpriteTileScript crumble = spriteObject<SpriteTileScript>("crumble");
		SpriteTileScript lava = spriteObject<SpriteTileScript>("lava");
		int[] ids = { 11, 12, 13, 14 };
		// Frames run first so the animations start with the engine clock already past zero.
		runFor(0.42f, () => { });
		crumble.reset();
		crumble.setAnimatedSprite(ids, 0.05f, -20);
		crumble.setCrumble();
		lava.reset();
		lava.setAnimatedSprite(ids, 0.05f, 50);

		runFor(0.18f, () => { });
		// Four frames at 0.05 s each make 0.2 s, so 0.18 s is short of the end.
		Assert.False(crumble.IsDoneCrumbling);
		runFor(0.1f, () => { });
		Assert.True(crumble.IsCrumble && crumble.IsDoneCrumbling);
		// The crumble animation holds its last id, 14, while the looping lava has wrapped and is
		// on 13.
		Assert.Equal(14, crumble.sprite.spriteId);
		Assert.Equal(13, lava.sprite.spriteId);
		Assert.False(lava.IsDoneCrumbling);

		crumble.reset();
		// reset() clears both crumble flags, so the tile can be used again.
		Assert.False(crumble.IsCrumble || crumble.IsDoneCrumbling);
	}

	[Fact]
	public void DarkRoomBackgroundCoversItsBlockAndTakesGameManagersColour()
	{
		TestEngine.Reset();
		SpriteTileScript tile = spriteObject<SpriteTileScript>("tile");
		tile.reset();
		tile.setBgSpriteId(5, SpriteTileScript.BackgroundType.DARK_ROOM);
		tile.setPos(4, 8, new Vector2(24, 48));
		Assert.Equal(new Vector3(120, -192, 6.8f).ToString(), tile.transform.position.ToString());
		Assert.True(tile.IsBackground);

		foreach (GameObject r in GameObject.FindGameObjectsWithTag("darkRoom"))
		{
			// Every object tagged "darkRoom" receives setColor; the tile's sprite alpha then
			// follows it.
			r.SendMessage("setColor", new Color(1, 1, 1, 0.3f));
		}
		Assert.Equal(0.3f, tile.sprite.color.a);

		tile.reset();
		// reset() removes the tile's dark-room object.
		Assert.Empty(GameObject.FindGameObjectsWithTag("darkRoom"));
	}

	[Fact]
	public void WormHeadBiteHoldsFrameThreeOtherStatesLoop()
	{
		TestEngine.Reset();
		WormSpriteControl control = new GameObject("wormSprites").AddComponent<WormSpriteControl>();
		control.headSprite = new GameObject("head").AddComponent<tk2dSprite>();
		control.bodySpritePrefab = GameObject.CreatePrefab("body");
		control.bodySpritePrefab.AddComponent<tk2dSprite>();
		Worm worm = new Worm { Pos = new Vector2(100, 50), DisplayAngle = Mathf.PI / 2 };
		control.setup(worm);

		runFor(1.0f, () => control.update(new Vector2(20, 10), WormSpriteControl.State.BITE));
		// A full second of BITE holds the head on frame 3 instead of looping.
		Assert.Equal(3, control.curFrame);
		Assert.Equal("WORM_HEAD_BITE_3", control.headSprite.SpriteName);
		// The expected (80, -40) matches (100 − 20, −(50 − 10)), and a head angle of π/2 shows as
		// 270 degrees.
		Assert.Equal("(80.0, -40.0, 0.0) (0.0, 0.0, 270.0)", control.headSprite.transform.position + " " + control.headSprite.transform.localEulerAngles);

		runFor(0.25f, () => control.update(new Vector2(20, 10), WormSpriteControl.State.CHEWING));
		// A quarter second of CHEWING is back on frame 0, so this state loops.
		Assert.Equal(0, control.curFrame);
	}
}
