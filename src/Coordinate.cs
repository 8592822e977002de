using UnityEngine;

/// <summary>
/// The board's hex grid: width cells across (odd rows sit half a cell right and hold one fewer),
/// height rows down from the ceiling, each cell sizeX wide and sizeY high.
/// </summary>
public static class Coordinate
{
    public const int width = 11;
    public const int height = 16;
    public static float sizeX = 1f;
    public static float sizeY = 0.866f;

    /// <summary>The centre of cell (x, y) on the board, the board's origin being the ceiling's middle.</summary>
    public static Vector3 GetPosition(int x, int y)
    {
        return new Vector3((x - (width - 1) / 2f + (y % 2) / 2f) * sizeX, -y * sizeY, 0f);
    }
}
