using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Logic for a 5x8 sliding-block grid. Tile indices run row-major (index = row*8 + column), and the
/// BLANKINDEXES cells have no tile.
/// </summary>
public class Puzzle : MonoBehaviour
{
    private static Puzzle instance;
    private Tile[,] tiles = new Tile[ROWS, COLUMNS];
    [SerializeField] private Tile tilePrefab;
    [SerializeField] private Piece pieceScript;
    PieceType selectedPieceType;
    Vector2Int anchor;

    private const int ROWS = 5;
    private const int COLUMNS = 8;
    private const int SIZE = 40;
    /// <summary>
    /// These cells are never created, so their entries in tiles stay null. Every loop over the grid
    /// must skip them or null-check.
    /// </summary>
    private static readonly int[] BLANKINDEXES = { 0, 1, 8, 9, 16, 17, 22, 23, 30, 31, 38, 39 };

    void Awake() => instance = this;

    void Start() => CreateBoxes();

    /// <summary>
    /// index has to advance for blank cells too, so it keeps matching row*8 + column and the
    /// StartState keys.
    /// </summary>
    void CreateBoxes()
    {
        int index = 0;  // To keep track of the index for the Tiles

        // Loop through the grid
        for (int i = 0; i < ROWS; i++)
        {
            for (int j = 0; j < COLUMNS; j++)
            {
                if (BLANKINDEXES.Contains(index))
                {
                    index++;
                    continue;
                }
                // Create an instance of the tilePrefab and set its parent to this GameObject
                Tile tile = Instantiate(tilePrefab);
                tile.transform.SetParent(gameObject.transform, false);
                // Give the tile its values
                tile.Init(j, i, MouseDownTile, MouseUp, MouseEnterTile, index);

                // Add the created Tile script to the TileArray so we can refer to it 
                tiles[i, j] = tile;

                

                // Increment the index for the next tile
                index++;
            }
        }
    }

    public static void ResetPuzzle()
    {
        Tile[,] tiles = instance.tiles;

        int upper0 = tiles.GetUpperBound(0);
        int upper1 = tiles.GetUpperBound(1);
        int lower0 = tiles.GetLowerBound(0);
        int lower1 = tiles.GetLowerBound(1);

        for (int i = lower0; i <= upper0; i++)
        {
            for (int j = lower1; j <= upper1; j++)
            {
                if (tiles[i, j] != null)
                {
                    tiles[i, j].SetToStartingState();
                }
            }
        }

        Piece pieceScript = instance.pieceScript;
        pieceScript.SetPieceLocationToDefault(PieceType.KEYBOX);
        pieceScript.SetPieceLocationToDefault(PieceType.RECT1);
        pieceScript.SetPieceLocationToDefault(PieceType.RECT2);
        pieceScript.SetPieceLocationToDefault(PieceType.TLEFT);
        pieceScript.SetPieceLocationToDefault(PieceType.TRIGHT);
    }


    public void MouseDownTile(Tile tile)
    {
        selectedPieceType = tile.GetPieceType();
        anchor = tile.GetPosition();
    }

    /// <summary>
    /// Clears the selection, so MouseEnterTile ignores hovering until the next press.
    /// </summary>
    public void MouseUp() => selectedPieceType = PieceType.NULL;

    /// <summary>
    /// Dragging moves the held piece one cell whenever the cursor enters a tile next to the anchor.
    /// Diagonal or farther jumps are ignored.
    /// </summary>
    public void MouseEnterTile(Tile tile)
    {
        if (selectedPieceType == PieceType.NULL) { return; }
        Vector2Int delta = tile.GetPosition() - anchor;
        if (Deltas.deltas.ContainsValue(delta))
        {
            Direction direction = Deltas.deltas.First(x => x.Value == delta).Key;
            if (TryMovePiece(selectedPieceType, direction))
            {
                anchor = tile.GetPosition();
                return;
            }
            // After a blocked move, the anchor still follows the cursor if it stays on the same
            // piece, so a drag can cross the piece's own cells.
            if (tile.GetPieceType() == selectedPieceType) anchor = tile.GetPosition();
        }
    }

    /// <summary>
    /// Checks every cell of the piece before moving any of them, so a piece moves whole or not at
    /// all.
    /// </summary>
    private bool TryMovePiece(PieceType pieceType, Direction direction)
    {
        Vector2Int delta = Deltas.deltas[direction];

        // Code to slide all pieces of the chosen type in the target direction
        void SlideTile(int tileNumber)
        {
            // The divide and remainder by COLUMNS rely on the row-major indexing.
            Tile tile = tiles[tileNumber / COLUMNS, tileNumber % COLUMNS];
            if (tile.GetPieceType() == pieceType)
            {
                Tile targetTile = tiles[tile.GetPosition().y + delta.y, tile.GetPosition().x + delta.x];
                if (targetTile.GetPieceType() == PieceType.NULL)
                {
                    tile.SetPieceType(PieceType.NULL);
                    targetTile.SetPieceType(pieceType);
                }
            }
        }

        // Logic to make sure entire piece can move
        for (int i = 0; i < SIZE; i++)
        {
            if (BLANKINDEXES.Contains(i)) { continue; }
            Tile tile = tiles[i / COLUMNS, i % COLUMNS];
            if (tile.GetPieceType() == pieceType)
            {
                // Bounds are hardcoded to rows 0-4 and columns 0-7, matching ROWS and COLUMNS.
                if (0 <= tile.GetPosition().y + delta.y && tile.GetPosition().y + delta.y <= 4 && 0 <= tile.GetPosition().x + delta.x && tile.GetPosition().x + delta.x <= 7)
                {
                    Tile targetTile = tiles[tile.GetPosition().y + delta.y, tile.GetPosition().x + delta.x];
                    if (targetTile == null) return false;
                    if (targetTile.GetPieceType() != PieceType.NULL && targetTile.GetPieceType() != pieceType) return false;
                }
                else
                {
                    return false;
                }
            }
        }
        
        // We want to start from the top of the grid or the left side of the grid when sliding up or left
        bool startFromTop = direction == Direction.UP || direction == Direction.LEFT;

        // Cells are moved starting from the leading edge. Otherwise a cell would move into a spot
        // its own piece still fills and be blocked, splitting the piece.
        for (int i = 0; i < SIZE; i++)
        {
            if (BLANKINDEXES.Contains(i)) { continue; }
            if (startFromTop) SlideTile(i);
            else SlideTile(SIZE - 1 - i);
        }

        // Move object
        pieceScript.MovePiece(pieceType, delta);
        return true;
    }
}
