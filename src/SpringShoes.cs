/*
 * Flags the player with SpringShoes and its advanced state, then counts TimeLeft down each frame
 * from 20 seconds, or 30 advanced.
 */
using UnityEngine;

public class SpringShoes : Item
{
    public SpringShoes()
    {
    }

    public override void typeSetup()
    {
        Player.HasSpringShoes = true;
        Player.HasSpringShoesAdvanced = IsAdvanced;
        FullTime = IsAdvanced ? 30 : 20;
    }

    public override void update()
    {
        TimeLeft -= Time.deltaTime;
    }
}
