/*
 * Represents one cell of the puzzle grid. It stores its column x, row y, row-major index and
 * current piece type, places itself x*UNIT right of and y*UNIT below its parent, and forwards
 * mouse down, up and enter events to the callbacks given in Init. Init must run before any event
 * or reset, because the callbacks and indexReference come from it.
 */
using System;
using UnityEngine;

public class Tile : MonoBehaviour
{
    private int x;
    private int y;
    private int indexReference;
    /// <summary>
    /// Piece scales grid steps by this same value, so sprite moves match the tile spacing.
    /// </summary>
    public const int UNIT = 30;
    private Action<Tile> mouseDownCallback;
    private Action mouseUpCallback;
    private Action<Tile> mouseEnterCallback;
    private PieceType pieceType;

    public void Init(int x, int y, Action<Tile> mouseDownCallback, Action mouseUpCallback, Action<Tile> mouseEnterCallback, int index)
    {
        // Sets the Tile's x and y values
        this.x = x;
        this.y = y;
        // Kept so SetToStartingState can look up this cell's start piece again later.
        this.indexReference = index;
        // Sets the location of the tile relative to its parent transform
        gameObject.transform.localPosition = new Vector2(x * UNIT, -y * UNIT);

        // Sets the mouse callbacks
        this.mouseDownCallback = mouseDownCallback;
        this.mouseUpCallback = mouseUpCallback;
        this.mouseEnterCallback = mouseEnterCallback;

        // The Dictionary indexer throws if the index has no entry in StartState.
        SetPieceType(StartState.startstate[index]);
    }

    public Vector2Int GetPosition()
    {
        return new Vector2Int(x,y);
    }

    public void SetToStartingState()
    {
        SetPieceType(StartState.startstate[indexReference]);
    }

    public void SetPieceType(PieceType pieceType)
    {
        this.pieceType = pieceType;
    }

    public PieceType GetPieceType()
    {
        return pieceType;
    }

    public void MouseDown() => mouseDownCallback(this);
    public void MouseUp() => mouseUpCallback();
    public void MouseEnter() => mouseEnterCallback(this);
}
