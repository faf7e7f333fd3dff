/*
 * Flags the player with CoinMagnet and counts TimeLeft down each frame from 20 seconds, or 28 when
 * advanced.
 */
using UnityEngine;

public class CoinMagnet : Item
{
    public CoinMagnet()
    {
    }

    public override void typeSetup()
    {
        Player.HasCoinMagnet = true;
        FullTime = 20f;

        if (IsAdvanced)
        {
            FullTime += 8f;
        }
    }

    public override void update()
    {
        TimeLeft -= Time.deltaTime;
    }
}
