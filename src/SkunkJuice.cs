/*
 * Flags the player with SkunkJuice and sets a 99999-second FullTime; its update leaves TimeLeft
 * unchanged.
 */
using UnityEngine;

public class SkunkJuice : Item
{
    public SkunkJuice()
    {
    }

    public override void typeSetup()
    {
        Player.HasSkunkJuice = true;
        FullTime = 99999f;
    }

    public override void update()
    {
    }
}
