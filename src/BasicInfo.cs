using UnityEngine;

/// <summary>
/// Small maths helpers.
/// </summary>
public static class BasicInfo
{
	public static float distSquared(float x1, float y1, float x2, float y2)
	{
		return (x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1);
	}

	public static float distSquared(Vector2 a, Vector2 b)
	{
		return distSquared(a.x, a.y, b.x, b.y);
	}

	/// <summary>
	/// Maps value linearly from [inMin, inMax] onto [outMin, outMax]; either range may be reversed.
	/// With clamp the result stays between outMin and outMax.
	/// </summary>
	public static float map(float value, float inMin, float inMax, float outMin, float outMax, bool clamp)
	{
		float result = outMin + (value - inMin) * (outMax - outMin) / (inMax - inMin);
		if (clamp)
		{
			result = Mathf.Clamp(result, Mathf.Min(outMin, outMax), Mathf.Max(outMin, outMax));
		}
		return result;
	}
}
