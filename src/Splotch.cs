/*
 * Animates a ripple sprite that may or may not hide a fish. Each NextFrame call moves to the next
 * of three sprites. Unless the splotch is frozen or game time is paused, it also jitters the
 * splotch inside a fixed box and drifts a depth value that sets transparency and whether the
 * interact image shows. Pointer presses and releases go to the callbacks given by SetCaughtAction
 * and SetLetGoAction, each at most once per press.
 */
using UnityEngine;
using UnityEngine.UI;

public class Splotch : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;
    
    private bool isFish = false;
    private System.Action<Splotch> caught;
    private System.Action<Splotch> letGo;
    private bool isFrozen;
    private bool beingClicked;
    /// <summary>
    /// Indexes the three sprites 0, 1 and 2, and NextFrame wraps 2 back to 0.
    /// </summary>
    private int currentSprite = 0;
    private float depth;
    [SerializeField] private Sprite splotch0;
    [SerializeField] private Sprite splotch1;
    [SerializeField] private Sprite splotch2;

    [SerializeField] private Image interactImage;



    public void SetIsFish(bool isFish)
    {
        this.isFish = isFish;
    }

    public void NextFrame()
    {
        // Advance frame
        switch (currentSprite)
        {
            case 0:
                spriteRenderer.sprite = splotch1;
                currentSprite = 1;
                break;
            case 1:
                spriteRenderer.sprite = splotch2;
                currentSprite = 2;
                break;
            case 2:
                spriteRenderer.sprite = splotch0;
                currentSprite = 0;
                break;
        }


        // Move somewhere
        if (!isFrozen && !GameTime.IsTimePaused())
        {
            // Move position randomly
            transform.Translate(new Vector3(Random.Range(-50, 50), Random.Range(-50, 50), 0));
            // The int overload of Random.Range above gives steps from -50 to 49. Clamping then
            // keeps the splotch within x -150..150 and y -130..130, and resets its rotation.
            ClampPosition();

            // Randomise depth
            ChangeDepth();
        }
    }

    private void ChangeDepth()
    {
        // Pulls depth toward 0.35: at depth 0 it adds 0.007, and at depth 1 it subtracts 0.013.
        float DepthNormaliser(float input)
        {
            return (0.35f - input) * 0.02f;
        }

        // Below 0.5 the alpha grows as 0.8*depth, up to 0.4. At 0.5 and above it jumps to 0.6.
        float AlphaFromDepth(float depth)
        {
            if (depth < 0.5)
                return 0.8f * depth;
            return 0.6f;

        }


        // Randomise
        depth += Random.Range(-0.1f, 0.1f) + DepthNormaliser(depth);

        // Keeps depth in 0..1 whatever the random step adds.
        depth = Mathf.Clamp(depth, 0f, 1f);

        // Colours transparency based on depth
        spriteRenderer.color = new Color(1, 1, 1, AlphaFromDepth(depth));

        // Uses the same 0.5 threshold as the alpha jump, so the interact image appears exactly
        // when the splotch turns brighter.
        interactImage.enabled = depth >= 0.5f;
    }

    public void InitialisePositionAndDepth()
    {
        // Offsets the start within the same bounds that ClampPosition enforces. Depth 0 gives zero
        // alpha once ChangeDepth next runs.
        transform.Translate(new Vector3(Random.Range(-150, 150), Random.Range(-130, 130), 0));
        depth = 0;
    }

    private void ClampPosition()
    {
        transform.SetPositionAndRotation(new Vector3(System.Math.Clamp(transform.position.x, -150, 150), System.Math.Clamp(transform.position.y, -130, 130), 0), Quaternion.identity);
    }

    public bool IsFish() => isFish;

    public void SetCaughtAction(System.Action<Splotch> action) => caught = action;

    public void SetLetGoAction(System.Action<Splotch> action) => letGo = action;

    public void PointerDown() 
    {
        // The beingClicked flag turns repeated presses into one caught call until PointerUp. The
        // callbacks must be set before any press.
        if (!beingClicked)
        {
            beingClicked = true;
            caught(this);
        }
    }

    public void PointerUp() 
    {
        if (beingClicked)
        {
            beingClicked = false;
            letGo(this);
        }
    }


    public void SetIsFrozen(bool isFrozen) => this.isFrozen = isFrozen;

    public void MouseOverSplotch()
    {
        GameCursor.SetCursorToHook();
    }
}
