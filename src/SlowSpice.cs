/*
 * Slows game time. Activation flags the player, sets the music speed target to 0.7 and fills every
 * saved position with the current one. update eases Time.timeScale down to 0.45, holds it for 8
 * real seconds (16 advanced), then eases it back to 1 and sets TimeLeft to 0. active covers
 * slowing and holding, and finishing covers the return.
 */
using UnityEngine;

public class SlowSpice : Item
{
    private float timer;
    private bool active;
    private bool finishing;

    private float slowRate;
    private float rateChangeSpeedPerSec;
    private int lengthOfUse;

    public SlowSpice()
    {
    }

    public override void typeSetup()
    {
        // FullTime 1 is only a start value: TimeLeft stays 1 until the return to normal speed sets
        // it to 0.
        FullTime = 1f;
        Player.HasSlowSpice = true;
        Player.HasSlowSpiceAdvanced = IsAdvanced;
        slowRate = 0.45f;
        rateChangeSpeedPerSec = 0.3f;
        active = true;
        finishing = false;
        lengthOfUse = IsAdvanced ? 16 : 8;
        SM.setTargetMusicSpeed(0.7f);

        for (int i = 0; i < Player.NUM_POS_SAVED; i++)
        {
            Player.OldPos[i] = Player.Pos;
        }
    }

    public override void update()
    {
        if (active && Time.timeScale > slowRate)
        {
            // Time.deltaTime is itself scaled, so the 0.3 per second step shrinks in real time as
            // the slowdown deepens.
            Time.timeScale -= rateChangeSpeedPerSec * Time.deltaTime;
            if (Time.timeScale <= slowRate)
            {
                // Setting exactly 0.45 lets the equality test below match; without it the hold
                // phase might never start.
                Time.timeScale = slowRate;
            }
        }

        if (active && Time.timeScale == slowRate)
        {
            // Dividing by timeScale turns scaled frame time back into real seconds: at 0.45 a
            // 1/60-second frame gives 0.0075, and 0.0075 / 0.45 adds 1/60.
            timer += Time.deltaTime / Time.timeScale;

            if (timer > lengthOfUse)
            {
                active = false;
                finishing = true;
            }
        }

        if (finishing && Time.timeScale < 1f)
        {
            Time.timeScale += rateChangeSpeedPerSec * Time.deltaTime;
            if (Time.timeScale >= 1f)
            {
                // Clamping to exactly 1 restores normal speed before the music is reset and the
                // item ends.
                Time.timeScale = 1f;
                SM.setTargetMusicSpeed(1f);
                TimeLeft = 0;
                finishing = false;
            }
        }
    }
}
