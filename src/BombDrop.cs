/*
 * Raises DropBomb on activation, then raises it once more each time the elapsed share of FullTime
 * crosses another half, counting raises in bombsDropped.
 */
using UnityEngine;

public class BombDrop : Item
{
    private int bombsDropped;

    public BombDrop()
    {
    }

    public override void typeSetup()
    {
        DropBomb = true;
        FullTime = IsAdvanced ? 3 : 0;
        bombsDropped = 0;
    }

    public override void update()
    {
        TimeLeft -= Time.deltaTime;

        // Elapsed fraction times two: with FullTime 3, this reaches 1 when TimeLeft falls to 1.5
        // and 2 when it reaches 0, each step above bombsDropped giving one more drop.
        int bombsShouldBeDropped = Mathf.FloorToInt((1 - (TimeLeft / FullTime)) * 2);
        if (bombsShouldBeDropped > bombsDropped)
        {
            DropBomb = true;
            bombsDropped++;
        }
    }
}
