/*
 * Offers static BeginSample and EndSample calls whose bodies are empty, so calling them does
 * nothing.
 */
using UnityEngine;


public static class GhettoProfiler
{
	public static void BeginSample(string s) {
    }

    public static void EndSample()
    {
    }
}
