/*
 * Starts the player drilling on activation and sets FullTime to -1, with no countdown.
 */
using UnityEngine;

public class Drill : Item
{
    public Drill()
    {
    }

    public override void typeSetup()
    {
        FullTime = -1;
        Player.startDrilling();
    }
}
