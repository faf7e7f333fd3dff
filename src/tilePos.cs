using UnityEngine;

/// <summary>
/// A tile or room coordinate (x column, y row growing downward), plus dir, the side (0 up, 1 right,
/// 2 bottom, 3 left) through which a path enters. A value type: copies change independently. Two
/// positions are equal when x and y match, whatever their dir.
/// </summary>
public struct tilePos
{
	public int x;
	public int y;
	public byte dir;

	public tilePos(int _x, int _y)
	{
		x = _x;
		y = _y;
		dir = 0;
	}

	public tilePos(tilePos other)
	{
		x = other.x;
		y = other.y;
		dir = other.dir;
	}

	public void set(int _x, int _y)
	{
		x = _x;
		y = _y;
	}

	public static bool operator ==(tilePos a, tilePos b)
	{
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(tilePos a, tilePos b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return obj is tilePos && (tilePos)obj == this;
	}

	public override int GetHashCode()
	{
		return x * 7919 + y;
	}
}
