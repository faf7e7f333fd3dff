/*
 * Flags the player with Coffee and its advanced state, sets the music speed target to 1.3, and
 * counts down from 20 seconds, or 30 advanced.
 */
using UnityEngine;

public class Coffee : Item
{
    public Coffee()
    {
    }

    public override void typeSetup()
    {
        Player.HasCoffee = true;
        Player.HasCoffeeAdvanced = IsAdvanced;
        FullTime = IsAdvanced ? 30 : 20;
        SM.setTargetMusicSpeed(1.3f);
    }

    public override void update()
    {
        TimeLeft -= Time.deltaTime;
    }
}
