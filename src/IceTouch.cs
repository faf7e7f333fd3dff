/*
 * Flags the player with IceTouch and its advanced state, then counts TimeLeft down each frame from
 * 20 seconds, or 30 advanced.
 */
using UnityEngine;

public class IceTouch : Item
{
    public IceTouch()
    {
    }

    public override void typeSetup()
    {
        Player.HasIceTouch = true;
        Player.HasIceTouchAdvanced = IsAdvanced;
        FullTime = IsAdvanced ? 30 : 20;
    }

    public override void update()
    {
        TimeLeft -= Time.deltaTime;
    }
}
