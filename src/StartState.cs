/*
 * Gives the starting piece for each playable cell of the 5-by-8 sliding puzzle, keyed by the
 * row-major index row*8+column. Blank cells have no key, so there are 28 entries. For example,
 * indexes 24, 25, 32 and 33 form the 2-by-2 key box at rows 3-4, columns 0-1. Tiles read this when
 * they are created and when they are reset, so every playable index needs a key.
 */
using System.Collections.Generic;
using UnityEngine;

public class StartState
{
    public static Dictionary<int, PieceType> startstate = new Dictionary<int, PieceType>()
    {
        { 2, PieceType.RECT1 },
        { 3, PieceType.NULL },
        { 4, PieceType.NULL },
        { 5, PieceType.TLEFT },
        { 6, PieceType.NULL },
        { 7, PieceType.NULL },
        { 10, PieceType.RECT1 },
        { 11, PieceType.NULL },
        { 12, PieceType.TLEFT },
        { 13, PieceType.TLEFT },
        { 14, PieceType.NULL },
        { 15, PieceType.NULL },
        { 18, PieceType.TRIGHT },
        { 19, PieceType.NULL },
        { 20, PieceType.NULL },
        { 21, PieceType.TLEFT },
        { 24, PieceType.KEYBOX },
        { 25, PieceType.KEYBOX },
        { 26, PieceType.TRIGHT },
        { 27, PieceType.TRIGHT },
        { 28, PieceType.NULL },
        { 29, PieceType.RECT2 },
        { 32, PieceType.KEYBOX },
        { 33, PieceType.KEYBOX },
        { 34, PieceType.TRIGHT },
        { 35, PieceType.NULL },
        { 36, PieceType.NULL },
        { 37, PieceType.RECT2 },
    };
}
