using UnityEngine;

/// <summary>
/// The game's sound and music, on the scene object "audioPlayer", which lives across scenes so the
/// music carries on into the store. Clips and sources are scene data. Music plays one track per
/// area (0 is the menu music, also the store's); a muted track keeps playing at volume 0. Muted
/// effects are not played at all.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum Click { BUTTON_CLICK_1, BUTTON_CLICK_3, MENU_CLICK_1, MENU_CLICK_2, MENU_CLICK_3 };
	public enum WormEffect { EAT_BOMB, EAT_SKUNK_JUICE };

	// The worm's approach loop is at full volume within WORM_NEAR_DIST pixels and silent from
	// WORM_FAR_DIST, both scaled by retinaAdjust like the worm's screen shake.
	const float WORM_NEAR_DIST = 400f;
	const float WORM_FAR_DIST = 1200f;
	// The share of the gap to the target music speed closed per second.
	const float MUSIC_SPEED_EASE = 2f;

	public AudioSource musicSource;
	public AudioSource menuLoopSource;
	public AudioSource effectsSource;
	public AudioSource wormSource;
	public AudioSource chewSource;
	public AudioSource bombSource;
	public AudioSource drillSource;
	public AudioSource magnetSource;

	// One track per area, 0..5.
	public AudioClip[] musicTracks;
	public AudioClip menuLoop;
	// Indexed by Click.
	public AudioClip[] clicks;
	// Indexed by ClickSounds.
	public AudioClip[] clickSounds;
	// Indexed by WormSound; WORM_APROACH_ID and WORM_CHEW_LOOP_ID are the worm's loops.
	public AudioClip[] wormSounds;
	public AudioClip wormBelch;
	public AudioClip coinGet;
	public AudioClip giantCoinGet;
	public AudioClip itemGet;
	public AudioClip warp;
	public AudioClip confetti;
	public AudioClip textFly;
	public AudioClip unlock;
	public AudioClip purchase;
	public AudioClip hologram;
	public AudioClip deathLava;
	public AudioClip deathSpikes;
	public AudioClip darkAreaEnter;
	public AudioClip darkAreaExit;
	public AudioClip bombDrop;
	public AudioClip bombFuse;
	public AudioClip drill;
	public AudioClip footstep;
	public AudioClip coinMagnet;

	// musicMaxVol is the intro's level until the intro ends and sets it to musicGameMaxVol.
	public float musicMaxVol = 0.5f;
	public float musicGameMaxVol = 1f;
	public bool muteMusic = false;
	public bool muteSoundEffects = false;

	// The player sets its running pace here; a huge value silences the footsteps.
	public float timeBetweenFootsteps = 99999f;
	public bool wormIsChewing = false;

	private float footstepTimer;
	private float musicSpeed = 1f;
	private float targetMusicSpeed = 1f;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Runs at every start of the game scene: the music is left as it is, the effect loops stop and
	/// the music speed is back to normal.
	/// </summary>
	public void setup()
	{
		stopEffects();
		setMusicVolume();
		footstepTimer = 0f;
		musicSpeed = 1f;
		targetMusicSpeed = 1f;
		wormIsChewing = false;
	}

	public void update(bool activateCoinSounds, float dt)
	{
		musicSpeed += (targetMusicSpeed - musicSpeed) * Mathf.Min(1f, MUSIC_SPEED_EASE * dt);
		musicSource.pitch = musicSpeed;
		setMusicVolume();

		footstepTimer += dt;
		if (footstepTimer >= timeBetweenFootsteps)
		{
			footstepTimer = 0f;
			playEffect(footstep);
		}

		setLoop(chewSource, wormSounds[(int)WormSound.WORM_CHEW_LOOP_ID], wormIsChewing && !muteSoundEffects);
		setLoop(magnetSource, coinMagnet, activateCoinSounds && !muteSoundEffects);
	}

	public void setMusicArea(int area)
	{
		if (musicSource.clip != musicTracks[area])
		{
			// A new track starts from its beginning, playing on if the old one was.
			bool wasPlaying = musicSource.isPlaying;
			musicSource.clip = musicTracks[area];
			musicSource.loop = true;
			musicSource.time = 0f;
			if (wasPlaying)
			{
				musicSource.Play();
			}
		}
	}

	/// <summary>
	/// Pauses or plays the track; restart plays it from its beginning, otherwise it resumes.
	/// </summary>
	public void setMusicPlaying(bool play, bool restart)
	{
		if (!play)
		{
			musicSource.Pause();
			return;
		}
		if (restart)
		{
			musicSource.time = 0f;
		}
		if (!musicSource.isPlaying)
		{
			musicSource.Play();
		}
	}

	public void setTargetMusicSpeed(float speed)
	{
		targetMusicSpeed = speed;
	}

	public void playMenuLoop(bool play)
	{
		setLoop(menuLoopSource, menuLoop, play);
	}

	public void toggleMusicMute()
	{
		muteMusic = !muteMusic;
		setMusicVolume();
	}

	public void toggleSoundEffectMute()
	{
		muteSoundEffects = !muteSoundEffects;
		if (muteSoundEffects)
		{
			stopEffects();
		}
	}

	public void playClick(Click click)
	{
		playEffect(clicks[(int)click]);
	}

	public void playClick(int click)
	{
		playEffect(clickSounds[click]);
	}

	public void playWormSound(WormEffect effect)
	{
		// A bomb hurts the worm; skunk juice makes it spit the player out.
		playWormSound((int)(effect == WormEffect.EAT_BOMB ? WormSound.WORM_HURT_ID : WormSound.WORM_SPIT_ID));
	}

	public void playWormSound(int sound)
	{
		playEffect(wormSounds[sound]);
	}

	public void playWormBelch()
	{
		playEffect(wormBelch);
	}

	/// <summary>
	/// The worm's approach loop, louder the nearer it is and silent while it is stunned or eating.
	/// </summary>
	public void setWormVolume(float dist, bool stunnedOrEating, float retinaAdjust)
	{
		float near = WORM_NEAR_DIST * retinaAdjust;
		float far = WORM_FAR_DIST * retinaAdjust;
		float volume = stunnedOrEating ? 0f : Mathf.Clamp((far - dist) / (far - near), 0f, 1f);
		wormSource.volume = volume;
		setLoop(wormSource, wormSounds[(int)WormSound.WORM_APROACH_ID], volume > 0f && !muteSoundEffects);
	}

	/// <summary>
	/// A dropped bomb makes its sound; the fuse loop runs while any bomb is left.
	/// </summary>
	public void playBomb(bool dropped, int numBombs)
	{
		if (dropped)
		{
			playEffect(bombDrop);
		}
		setLoop(bombSource, bombFuse, numBombs > 0 && !muteSoundEffects);
	}

	public void stopBombSound()
	{
		bombSource.Stop();
	}

	public void playDrill(bool drilling)
	{
		setLoop(drillSource, drill, drilling && !muteSoundEffects);
	}

	public void playDeath(string cause)
	{
		playEffect(cause == "lava" ? deathLava : deathSpikes);
	}

	public void playDarkArea(bool entering)
	{
		playEffect(entering ? darkAreaEnter : darkAreaExit);
	}

	public void playCoinGet()
	{
		playEffect(coinGet);
	}

	public void playGiantCoinGet()
	{
		playEffect(giantCoinGet);
	}

	public void playItemGet()
	{
		playEffect(itemGet);
	}

	public void playWarp()
	{
		playEffect(warp);
	}

	public void playConfetti()
	{
		playEffect(confetti);
	}

	public void playTextFlySound()
	{
		playEffect(textFly);
	}

	public void playUnlock()
	{
		playEffect(unlock);
	}

	public void playPurchase()
	{
		playEffect(purchase);
	}

	public void playHologram()
	{
		playEffect(hologram);
	}

	private void playEffect(AudioClip clip)
	{
		if (!muteSoundEffects)
		{
			effectsSource.PlayOneShot(clip);
		}
	}

	private void setLoop(AudioSource source, AudioClip clip, bool play)
	{
		if (play && !source.isPlaying)
		{
			source.clip = clip;
			source.loop = true;
			source.Play();
		}
		else if (!play && source.isPlaying)
		{
			source.Stop();
		}
	}

	private void setMusicVolume()
	{
		float volume = muteMusic ? 0f : musicMaxVol;
		musicSource.volume = volume;
		menuLoopSource.volume = volume;
	}

	private void stopEffects()
	{
		effectsSource.Stop();
		wormSource.Stop();
		chewSource.Stop();
		bombSource.Stop();
		drillSource.Stop();
		magnetSource.Stop();
	}
}
