using UnityEngine;

/// <summary>
/// One condition of a mission: a measure of the current run kept between min and max, where -1
/// means no bound. A min must be reached; a max is a limit the run must stay within. Counts and
/// timers only grow during a run, so a max once passed stays failed; the streak components
/// measure the unbroken streak going on now. update measures on every call, and the components
/// that add up time must be updated each frame, even while another component of their mission
/// fails.
/// </summary>
public abstract class MissionComponent
{
	protected float min;
	protected float max;
	protected float measured;

	protected MissionComponent(float _min, float _max)
	{
		min = _min;
		max = _max;
	}

	/// <summary>
	/// Measures the run and returns whether the bounds hold now.
	/// </summary>
	public bool update(GameManager gm)
	{
		measured = measure(gm);
		return (min == -1 || measured >= min) && (max == -1 || measured <= max);
	}

	/// <summary>
	/// Clears what the component adds up itself, for a new run.
	/// </summary>
	public virtual void reset()
	{
	}

	/// <summary>
	/// Progress toward min as "measured/min"; empty when there is no min.
	/// </summary>
	public string HintText
	{
		get { return min == -1 ? "" : (int)measured + "/" + (int)min; }
	}

	protected abstract float measure(GameManager gm);
}

/// <summary>
/// Grubies collected this run, or with an area (1 to 5) only those collected while in it. Only
/// gains count, so paying for a revive doesn't take collected grubies back.
/// </summary>
public class GrubyMissionComponent : MissionComponent
{
	private int area;
	private int collected;
	private int lastCoins;

	public GrubyMissionComponent(int _min, int _max, int _area) : base(_min, _max)
	{
		area = _area;
	}

	protected override float measure(GameManager gm)
	{
		int gained = gm.CoinsCollected - lastCoins;
		lastCoins = gm.CoinsCollected;
		if (gained > 0 && (area == -1 || gm.MapManager.CurArea == area))
		{
			collected += gained;
		}
		return collected;
	}

	/// <summary>
	/// GameManager.resetGame zeroes CoinsCollected before it resets the missions.
	/// </summary>
	public override void reset()
	{
		collected = 0;
		lastCoins = 0;
	}
}

/// <summary>
/// Rooms run this run (GameManager.Distance, shown as meters).
/// </summary>
public class DistanceMissionComponent : MissionComponent
{
	public DistanceMissionComponent(int _min, int _max) : base(_min, _max)
	{
	}

	protected override float measure(GameManager gm)
	{
		return gm.Distance;
	}
}

/// <summary>
/// Seconds played this run, or with an area only those spent in it. Game time is added on each
/// update, and missions aren't updated while paused. With a max it's a deadline for the mission's
/// other components.
/// </summary>
public class TimerMissionComponent : MissionComponent
{
	private int area;
	private float seconds;

	public TimerMissionComponent(int _min, int _max) : this(_min, _max, -1)
	{
	}

	public TimerMissionComponent(int _min, int _max, int _area) : base(_min, _max)
	{
		area = _area;
	}

	protected override float measure(GameManager gm)
	{
		if (area == -1 || gm.MapManager.CurArea == area)
		{
			seconds += Time.deltaTime;
		}
		return seconds;
	}

	public override void reset()
	{
		seconds = 0;
	}
}

/// <summary>
/// Holds once the player has reached the area this run (1 Mine, 2 Cave, 3 Spaceship, 4 Temple,
/// 5 Warp World), or with complete set, once the player has been in it and left it.
/// </summary>
public class AreaMissionComponent : MissionComponent
{
	private int area;
	private bool complete;
	private bool reached;
	private bool left;

	public AreaMissionComponent(int _area, bool _complete) : base(1, -1)
	{
		area = _area;
		complete = _complete;
	}

	protected override float measure(GameManager gm)
	{
		if (gm.MapManager.CurArea == area)
		{
			reached = true;
		}
		else if (reached)
		{
			left = true;
		}
		return (complete ? left : reached) ? 1 : 0;
	}

	public override void reset()
	{
		reached = false;
		left = false;
	}
}

/// <summary>
/// Revives used this run.
/// </summary>
public class ReviveMissionComponent : MissionComponent
{
	public ReviveMissionComponent(int _min, int _max) : base(_min, _max)
	{
	}

	protected override float measure(GameManager gm)
	{
		return gm.NumRevivesThisRun;
	}
}

/// <summary>
/// One of the run's counters, kept by GameManager or Player. The last argument is passed true
/// only for BLOCKS_FROZEN and NUM_WARPS_USED; nothing shows what it changes, so it's unused.
/// </summary>
public class SingleValueMissionComponent : MissionComponent
{
	public enum Type
	{
		BOMBS_EATEN,
		GIANT_COINS_SMASHED,
		BLOCKS_FROZEN,
		NUM_WARPS_USED,
		MAGNET_COINS_ACTIVATED,
		NUM_BOUNCES,
		BLUE_COINS_COLLECTED,
		HOLOGRAMS_DESTROYED,
		NUM_LAVA_DEATH,
		NUM_SPIKE_DEATH,
		NUM_WORM_DEATH,
		DEATHS_MINE,
		DEATHS_ASTEROID,
		DEATHS_SPACESHIP,
		DEATHS_TEMPLE,
		NUM_TIMES_SPAT_OUT
	}

	private Type type;

	public SingleValueMissionComponent(int _min, int _max, Type _type, bool flag) : base(_min, _max)
	{
		type = _type;
	}

	protected override float measure(GameManager gm)
	{
		switch (type)
		{
			case Type.BOMBS_EATEN: return gm.BombsEaten;
			case Type.GIANT_COINS_SMASHED: return gm.GiantCoinsSmashed;
			case Type.BLOCKS_FROZEN: return gm.Player.NumBlocksFrozen;
			case Type.NUM_WARPS_USED: return gm.NumWarpsUsed;
			case Type.MAGNET_COINS_ACTIVATED: return gm.MagnetCoinsActivated;
			case Type.NUM_BOUNCES: return gm.Player.NumBounces;
			case Type.BLUE_COINS_COLLECTED: return gm.BlueCoinsCollected;
			case Type.HOLOGRAMS_DESTROYED: return gm.Player.NumHologramsDestroyed;
			case Type.NUM_LAVA_DEATH: return gm.NumLavaDeath;
			case Type.NUM_SPIKE_DEATH: return gm.NumSpikeDeath;
			case Type.NUM_WORM_DEATH: return gm.NumWormDeath;
			// Deaths by area: 1 Mine, 2 Cave (the asteroid), 3 Spaceship, 4 Temple.
			case Type.DEATHS_MINE: return gm.NumDeathsInArea[1];
			case Type.DEATHS_ASTEROID: return gm.NumDeathsInArea[2];
			case Type.DEATHS_SPACESHIP: return gm.NumDeathsInArea[3];
			case Type.DEATHS_TEMPLE: return gm.NumDeathsInArea[4];
			default: return gm.NumTimesSpatOut;
		}
	}
}

/// <summary>
/// Seconds of an unbroken streak Player keeps: running against a conveyor or standing still. The
/// last argument (always true) reads as "continuous", which Player's streaks are.
/// </summary>
public class SingleFloatValueMissionComponent : MissionComponent
{
	public enum Type
	{
		OPPOSE_CONVEYORS,
		STANDING_STILL
	}

	private Type type;

	public SingleFloatValueMissionComponent(float _min, float _max, Type _type, bool continuous) : base(_min, _max)
	{
		type = _type;
	}

	protected override float measure(GameManager gm)
	{
		return type == Type.OPPOSE_CONVEYORS ? gm.Player.OpposeConveyorTime : gm.Player.StandingStillTime;
	}
}

/// <summary>
/// Seconds the player has been in the air without a break. The last argument (always true)
/// reads as "continuous".
/// </summary>
public class AirTimeMissionComponent : MissionComponent
{
	public AirTimeMissionComponent(float _min, float _max, bool continuous) : base(_min, _max)
	{
	}

	protected override float measure(GameManager gm)
	{
		return gm.Player.AirTime;
	}
}

/// <summary>
/// Seconds without a break that at least minCoins grubies have been following the player (pulled
/// by the magnet). The last argument (always true) reads as "continuous".
/// </summary>
public class MagnetizedGrubyMissionComponent : MissionComponent
{
	private int minCoins;
	private float seconds;

	public MagnetizedGrubyMissionComponent(int _minCoins, float _seconds, bool continuous) : base(_seconds, -1)
	{
		minCoins = _minCoins;
	}

	protected override float measure(GameManager gm)
	{
		seconds = (gm.MagnetCoins.Count >= minCoins ? seconds + Time.deltaTime : 0);
		return seconds;
	}

	public override void reset()
	{
		seconds = 0;
	}
}

/// <summary>
/// Seconds without a break that the player has been closer than distance (game pixels) to the
/// Worm.
/// </summary>
public class WormDistanceMissionComponent : MissionComponent
{
	private int distance;
	private float seconds;

	public WormDistanceMissionComponent(int _distance, float _seconds, MissionManager mm) : base(_seconds, -1)
	{
		distance = _distance;
	}

	protected override float measure(GameManager gm)
	{
		seconds = (Vector2.Distance(gm.Player.Pos, gm.Worm.Pos) < distance ? seconds + Time.deltaTime : 0);
		return seconds;
	}

	public override void reset()
	{
		seconds = 0;
	}
}

/// <summary>
/// Close calls with lava this run. A close call is coming within radius tiles of a lava tile (type
/// 50) and getting away again without dying on the way.
/// </summary>
public class LavaMissionComponent : MissionComponent
{
	private int radius;
	private int closeCalls;
	private bool wasNear;
	private bool died;

	public LavaMissionComponent(int _radius, int _closeCalls, MissionManager mm) : base(_closeCalls, -1)
	{
		radius = _radius;
	}

	protected override float measure(GameManager gm)
	{
		tilePos tile = gm.Player.CurTile;
		bool near = false;
		for (int x = Mathf.Max(tile.x - radius, 0); x <= Mathf.Min(tile.x + radius, 287); ++x)
		{
			for (int y = Mathf.Max(tile.y - radius, 0); y <= Mathf.Min(tile.y + radius, 287); ++y)
			{
				near = near || gm.Grid[x][y].type == 50;
			}
		}

		if (near)
		{
			died = died || gm.Player.IsDying;
		}
		else
		{
			if (wasNear && !died)
			{
				closeCalls++;
			}
			died = false;
		}
		wasNear = near;
		return closeCalls;
	}

	public override void reset()
	{
		closeCalls = 0;
		wasNear = false;
		died = false;
	}
}
