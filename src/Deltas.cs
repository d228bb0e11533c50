/*
 * Maps each Direction to a one-cell grid step, where x grows to the right and y grows downward, so
 * UP is (0,-1).
 */
using System.Collections.Generic;
using UnityEngine;

public class Deltas
{
    public static Dictionary<Direction, Vector2Int> deltas = new Dictionary<Direction, Vector2Int>()
    {
        { Direction.LEFT, new Vector2Int(-1, 0) },
        { Direction.RIGHT, new Vector2Int(1, 0) },
        { Direction.UP, new Vector2Int(0, -1) },
        { Direction.DOWN, new Vector2Int(0, 1) },
    };
}
