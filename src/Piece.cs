/*
 * Moves the sprites of a sliding-block puzzle in world space once a grid move has been accepted,
 * plays a slide sound, updates a progress bar, and ends the puzzle when the key box reaches its
 * goal. Callers pass a piece type and a one-cell grid step. The matching GameObject is shifted,
 * and then the progress and goal checks compare piece positions with fixed world coordinates.
 * Those checks can only match if pieces start from the positions that SetPieceLocationToDefault
 * sets and move in 30-unit steps.
 */
using System.Collections;
using UnityEngine;

public class Piece : MonoBehaviour
{

    [SerializeField] private GameObject keyBox;
    [SerializeField] private GameObject rect1;
    [SerializeField] private GameObject rect2;
    [SerializeField] private GameObject tLeft;
    [SerializeField] private GameObject tRight;
    [SerializeField] private GameObject progressIcon;
    /// <summary>
    /// Holds the object chosen by the last MovePiece call. It is reassigned on every call.
    /// </summary>
    GameObject pieceToMove;
    /// <summary>
    /// Holds the progress stage used by CheckProgress, which is 0 or 1 in the shown code.
    /// </summary>
    private int progress;

    public void MovePiece(PieceType piece, Vector2Int delta)
    {
        switch (piece)
        {
            case PieceType.KEYBOX:
                pieceToMove = keyBox;
                break;
            case PieceType.RECT1:
                pieceToMove = rect1;
                break;
            case PieceType.RECT2:
                pieceToMove = rect2;
                break;
            case PieceType.TLEFT:
                pieceToMove = tLeft;
                break;
            case PieceType.TRIGHT:
                pieceToMove = tRight;
                break;
            // Any other type, including NULL, moves the key box.
            default:
                pieceToMove = keyBox;
                break;
        }
        // Grid steps are turned into world units: y is flipped because grid y points down, then
        // scaled by Tile.UNIT (30). For example, RIGHT (1,0) becomes (30,0) and UP (0,-1) becomes
        // (0,30).
        delta *= new Vector2Int(1, -1) * Tile.UNIT;
        pieceToMove.transform.position = pieceToMove.transform.position + new Vector3(delta.x, delta.y, 0);
        AudioManager.PlayOneShot("woodSlide");
        CheckProgress();
        // The goal is 180 units right of and 90 units above the key box's default (-89,-45), which
        // is six steps RIGHT and three steps UP.
        if (keyBox.transform.position == new Vector3(91, 45, 0)) PuzzleSolved();
    }

    /// <summary>
    /// Places one piece at its starting world position. Neighbouring positions differ by multiples
    /// of 30, matching Tile.UNIT. A type without a case, such as NULL, moves nothing.
    /// </summary>
    public void SetPieceLocationToDefault(PieceType piece)
    {
        switch (piece)
        {
            case PieceType.KEYBOX:
                keyBox.transform.position = new Vector3(-89, -45, 0);
                break;
            case PieceType.RECT1:
                rect1.transform.position = new Vector3(-44, 45, 0);
                break;
            case PieceType.RECT2:
                rect2.transform.position = new Vector3(46, -45, 0);
                break;
            case PieceType.TLEFT:
                tLeft.transform.position = new Vector3(31, 30, 0);
                break;
            case PieceType.TRIGHT:
                tRight.transform.position = new Vector3(-29, -30, 0);
                break;
        }
    }

    /// <summary>
    /// Blocks clicks and clears buttons before the one-second delay, so no input reaches the puzzle
    /// while the unlock sound plays.
    /// </summary>
    private void PuzzleSolved()
    {
        CustomClickBlocker.SetActive(true);
        AudioManager.Play("unlockBox");
        Buttons.Clear();
        StartCoroutine(UnlockGate());
    }

    /// <summary>
    /// Waits one second, then lifts the click blocker and reports the solve to Travel.
    /// </summary>
    private IEnumerator UnlockGate()
    {
        yield return new WaitForSeconds(1f);
        CustomClickBlocker.SetActive(false);
        Travel.SolvePuzzle();
    }

    /// <summary>
    /// Stage 0 advances to 1 when either rectangle sits at (-14,-45), and stage 1 drops to 0 when
    /// either sits at (16,-45). The check after the switch runs at every stage.
    /// </summary>
    private void CheckProgress()
    {
        switch (progress)
        {
            case 0:
                if (rect1.transform.position == new Vector3(-14, -45, 0) || rect2.transform.position == new Vector3(-14, -45, 0)) ProgressTo(1);
                break;

            case 1:
                if (rect1.transform.position == new Vector3(16, -45, 0) || rect2.transform.position == new Vector3(16, -45, 0)) ProgressTo(0);
                break;
        }
        // Because this runs after the switch, a rectangle at (-14,-45) leaves the stage at 1
        // whatever the switch did.
        if (rect1.transform.position == new Vector3(-14, -45, 0) || rect2.transform.position == new Vector3(-14, -45, 0)) ProgressTo(1);
    }

    private void ProgressTo(int progress)
    {
        this.progress = progress;
        // Only the x scale tracks progress: progress/7*16 gives 0 at stage 0 and about 2.29 at
        // stage 1.
        progressIcon.transform.localScale = new Vector3(((float)progress / 7) * 16, 0.3f, 1);
    }
}
