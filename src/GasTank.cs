/*
 * Flags the player with GasTank and its advanced state, then each frame resets MovePowerPercent to
 * 1 while counting down from 20 seconds, or 30 advanced.
 */
using UnityEngine;

public class GasTank : Item
{
    public GasTank()
    {
    }

    public override void typeSetup()
    {
        FullTime = IsAdvanced ? 30 : 20;
        Player.HasGasTankAdvanced = IsAdvanced;
        Player.HasGasTank = true;
    }

    public override void update()
    {
        Player.MovePowerPercent = 1;
        TimeLeft -= Time.deltaTime;
    }
}
