using System;
using UnityEngine;

/// <summary>
/// Flags describing the characteristics of a tile
/// </summary>
[Flags]
public enum tk2dTileFlags
{
	/// <summary>
	/// No flags
	/// </summary>
	None = 0,
	
	/// <summary>
	/// Flips tile around X axis
	/// </summary>
	FlipX = (1 << 24),
	/// <summary>
	/// Flips tile around Y axis
	/// </summary>
	FlipY = (1 << 25),
	/// <summary>
	/// Rotates tile 90 degrees
	/// </summary>
	Rot90 = (1 << 26),
}
