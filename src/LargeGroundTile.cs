/*
 * Describes a w × h ground piece with a placement chance and tile type id. checkCanFit first rolls
 * the chance. It then requires the rectangle to end before index 287 on both axes and to cover
 * only type-1 tiles. If so, it stamps the piece into the grid, so a true result means the grid has
 * already been changed.
 */
using UnityEngine;
using System;

public class LargeGroundTile
{
    private int w;
    private int h;
    private float chance;
    private int idNum;

    public LargeGroundTile()
    {
        w = 0;
        h = 0;
        chance = 0f;
        idNum = 0;
    }

    public LargeGroundTile(int _w, int _h, float _chance, int _idNum)
    {
        w = _w;
        h = _h;
        chance = _chance;
        idNum = _idNum;
    }

    public void setup(int _w, int _h, float _chance, int _idNum)
    {
        w = _w;
        h = _h;
        chance = _chance;
        idNum = _idNum;
    }

    public bool checkCanFit(Deque<Deque<Tile>> grid, int startX, int startY)
    {
        // Random.value lies in 0 to 1 inclusive, so a chance of 1 always passes and 0.25 passes
        // about a quarter of the time.
        if (UnityEngine.Random.value > chance) return false;

        //Make sure the thing fits
        if (startX + w >= 288 || startY + h >= 288) { return false; }
        // Any cell in the rectangle that is not type 1 rejects the whole placement.
        for (int x = startX; x < startX + w; x++)
        {
            for (int y = startY; y < startY + h; y++)
            {
                if (grid[x][y].type != 1) { return false; }
            }
        }

        // Placement happens inside the check, so nothing is written on a false result.
        addToGrid(grid, startX, startY);
        return true;
    }

    private void addToGrid(Deque<Deque<Tile>> grid, int startX, int startY)
    {
        for (int x = startX; x < startX + w; x++)
        {
            for (int y = startY; y < startY + h; y++)
            {
                // Each cell gets the piece id plus its column and row within the piece: with
                // startX 10, cell x 12 becomes column 2.
                grid[x][y].type = (sbyte)idNum;
                grid[x][y].largeTileCol = (byte)(x - startX);
                grid[x][y].largeTileRow = (byte)(y - startY);
            }
        }
    }
}
