/*
 * Flags the player with Block2Coin and its advanced state, then counts TimeLeft down each frame
 * from 10 seconds, or 8 when advanced.
 */
using UnityEngine;

public class Block2Coin : Item
{
    public Block2Coin()
    {
        
    }

    public override void typeSetup()
    {
        Player.HasBlock2Coin = true;
        Player.HasBlock2CoinAdvanced = IsAdvanced;
        FullTime = IsAdvanced ? 8 : 10;
    }

    public override void update()
    {
        TimeLeft -= Time.deltaTime;
    }
}
