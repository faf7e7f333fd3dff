/*
 * Builds a SoundManager on a freshly reset engine, with eight AudioSources on one GameObject and
 * arrays of named clips, then drives its play, mute, music and update calls and checks the
 * sources' playing state, clip, time, pitch and volume. Each test begins with make(), so no mute,
 * speed or music state carries from one test to the next.
 */
using System;
using UnityEngine;
using Xunit;

public class SoundManagerTests
{
	/// <summary>
	/// Each clip gets its own name and object, so Assert.Same on a source's clip shows which array
	/// index was chosen.
	/// </summary>
	static AudioClip[] clips(int count)
	{
		AudioClip[] made = new AudioClip[count];
		for (int i = 0; i < count; i++)
		{
			made[i] = new AudioClip { name = "clip" + i };
		}
		return made;
	}

	static SoundManager make()
	{
		TestEngine.Reset();
		SoundManager sm = new GameObject("audioPlayer").AddComponent<SoundManager>();
		GameObject go = sm.gameObject;
		sm.musicSource = go.AddComponent<AudioSource>();
		sm.menuLoopSource = go.AddComponent<AudioSource>();
		sm.effectsSource = go.AddComponent<AudioSource>();
		sm.wormSource = go.AddComponent<AudioSource>();
		sm.chewSource = go.AddComponent<AudioSource>();
		sm.bombSource = go.AddComponent<AudioSource>();
		sm.drillSource = go.AddComponent<AudioSource>();
		sm.magnetSource = go.AddComponent<AudioSource>();
		sm.musicTracks = clips(6);
		sm.clicks = clips(5);
		// Sized from each enum's count member, so every index the enums name exists in the array.
		sm.clickSounds = clips((int)ClickSounds.NUM_CLICK_SOUNDS);
		sm.wormSounds = clips((int)WormSound.NUM_WORM_SOUNDS);
		// Called last, once every source and clip array is assigned; the speed test calls it again
		// to put pitch back.
		sm.setup();
		return sm;
	}

	[Fact]
	public void MuteIsHonouredByOneShotsAndMusic()
	{
		SoundManager sm = make();
		// Covers every one-shot and loop call, including the plain-int overloads (4 and 7) and a
		// worm at distance 0.
		Action[] plays =
		{
			() => sm.playClick(SoundManager.Click.MENU_CLICK_2), () => sm.playClick(4),
			() => sm.playWormSound(SoundManager.WormEffect.EAT_BOMB), () => sm.playWormSound(7), sm.playWormBelch,
			() => sm.playBomb(true, 1), () => sm.playDrill(true), () => sm.playDeath("lava"), () => sm.playDarkArea(true),
			sm.playCoinGet, sm.playGiantCoinGet, sm.playItemGet, sm.playWarp, sm.playConfetti, sm.playTextFlySound,
			sm.playUnlock, sm.playPurchase, sm.playHologram, () => sm.setWormVolume(0, false, 1),
		};
		sm.toggleSoundEffectMute();
		sm.toggleMusicMute();
		// With a 0.1 s gap and chewing on, the 1-second update below reaches the footstep and chew
		// paths while muted.
		sm.timeBetweenFootsteps = 0.1f;
		sm.wormIsChewing = true;
		foreach (Action play in plays)
		{
			play();
		}
		sm.update(true, 1f);
		sm.setMusicArea(1);
		sm.setMusicPlaying(true, true);
		foreach (AudioSource s in new[] { sm.effectsSource, sm.wormSource, sm.chewSource, sm.bombSource, sm.drillSource, sm.magnetSource })
		{
			Assert.False(s.isPlaying);
		}
		// Muted music keeps playing at volume 0 rather than stopping, so unmuting needs no
		// restart.
		Assert.True(sm.musicSource.isPlaying);
		Assert.Equal(0f, sm.musicSource.volume);

		// Muting stops what plays; unmuting brings the music's level back.
		sm.toggleSoundEffectMute();
		sm.playDrill(true);
		sm.playCoinGet();
		Assert.True(sm.effectsSource.isPlaying && sm.drillSource.isPlaying);
		sm.toggleSoundEffectMute();
		Assert.False(sm.effectsSource.isPlaying || sm.drillSource.isPlaying);
		sm.toggleMusicMute();
		Assert.Equal(sm.musicMaxVol, sm.musicSource.volume);
	}

	[Fact]
	public void MusicFollowsTheAreaAndRestartsOnlyWhenAsked()
	{
		SoundManager sm = make();
		sm.setMusicArea(2);
		sm.setMusicPlaying(true, true);
		Assert.Same(sm.musicTracks[2], sm.musicSource.clip);
		Assert.True(sm.musicSource.isPlaying && sm.musicSource.loop);

		// A marked time of 5 shows whether a later call resumed the track or started it over.
		sm.musicSource.time = 5f;
		sm.setMusicPlaying(false, false);
		Assert.False(sm.musicSource.isPlaying);
		sm.setMusicPlaying(true, false);
		// Asking again for the area already playing leaves the track alone, so the time stays at
		// 5.
		sm.setMusicArea(2);
		Assert.True(sm.musicSource.isPlaying);
		Assert.Equal(5f, sm.musicSource.time);
		sm.setMusicPlaying(true, true);
		Assert.Equal(0f, sm.musicSource.time);

		// A new area's track starts from its beginning and plays on; a paused one stays paused.
		sm.musicSource.time = 5f;
		sm.setMusicArea(0);
		Assert.Same(sm.musicTracks[0], sm.musicSource.clip);
		Assert.True(sm.musicSource.isPlaying);
		Assert.Equal(0f, sm.musicSource.time);
		sm.setMusicPlaying(false, false);
		sm.setMusicArea(3);
		Assert.False(sm.musicSource.isPlaying);
	}

	[Fact]
	public void MusicSpeedEasesTowardItsTargetAndSetupResetsIt()
	{
		SoundManager sm = make();
		sm.setTargetMusicSpeed(1.3f);
		sm.update(false, 0.1f);
		float first = sm.musicSource.pitch;
		// After one 0.1 s step the pitch has moved off 1 but not reached 1.3, so it eases rather
		// than jumps.
		Assert.InRange(first, 1.01f, 1.29f);
		sm.update(false, 0.1f);
		Assert.InRange(sm.musicSource.pitch, first + 0.01f, 1.29f);
		for (int i = 0; i < 100; i++)
		{
			sm.update(false, 0.1f);
		}
		Assert.Equal(1.3f, sm.musicSource.pitch, 3);
		// A long frame lands on the target without passing it.
		sm.setTargetMusicSpeed(0.7f);
		sm.update(false, 5f);
		Assert.Equal(0.7f, sm.musicSource.pitch, 3);

		sm.setup();
		// A zero-length step cannot ease anything, so a pitch of 1 shows that setup itself reset
		// it.
		sm.update(false, 0f);
		Assert.Equal(1f, sm.musicSource.pitch);
	}

	[Fact]
	public void WormLoopGetsLouderAsTheWormNears()
	{
		SoundManager sm = make();
		sm.setWormVolume(100, false, 1);
		Assert.True(sm.wormSource.isPlaying);
		Assert.Equal(1f, sm.wormSource.volume);
		sm.setWormVolume(800, false, 1);
		// Twice as far away, 800 against 100, gives half the volume.
		Assert.Equal(0.5f, sm.wormSource.volume, 3);
		Assert.Same(sm.wormSounds[(int)WormSound.WORM_APROACH_ID], sm.wormSource.clip);
		// The range grows with retinaAdjust.
		sm.setWormVolume(1600, false, 2);
		// 1600 at a factor of 2 gives the same 0.5 as 800 at a factor of 1.
		Assert.Equal(0.5f, sm.wormSource.volume, 3);
		sm.setWormVolume(1200, false, 1);
		Assert.False(sm.wormSource.isPlaying);
		// With the second argument true the loop stays off even at close range.
		sm.setWormVolume(100, true, 1);
		Assert.False(sm.wormSource.isPlaying);
	}

	[Fact]
	public void FootstepsArePacedByTimeBetweenFootsteps()
	{
		SoundManager sm = make();
		sm.timeBetweenFootsteps = 0.3f;
		sm.update(false, 0.2f);
		Assert.False(sm.effectsSource.isPlaying);
		// 0.4 s in all has passed the 0.3 s gap, so one step plays.
		sm.update(false, 0.2f);
		Assert.True(sm.effectsSource.isPlaying);
		sm.effectsSource.Stop();
		// Another 0.2 s after the step is not enough for the next one.
		sm.update(false, 0.2f);
		Assert.False(sm.effectsSource.isPlaying);
	}
}
