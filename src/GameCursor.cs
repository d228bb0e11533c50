/*
 * Draws a custom in-world cursor that follows the mouse and shows the default, arrow, select,
 * disabled or hook graphic according to the tag of the hovered object. Other objects call
 * OnEnterMove and OnExitMove as the pointer moves over them. Static methods let other scripts
 * freeze the cursor, hide it for 3D views or force the hook graphic, all through the instance
 * saved in Awake.
 */
using UnityEngine;

public class GameCursor : MonoBehaviour
{
    private Vector3 mousePosition;

    [SerializeField]
    private GameObject cursorDefault;

    [SerializeField]
    private GameObject arrow;

    [SerializeField]
    private GameObject select;

    [SerializeField]
    private GameObject disabled;

    [SerializeField]
    private GameObject hook;

    private static GameCursor instance;

    private bool hovering = false;

    private bool isFrozen = false;
    public bool disabledFor3D;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Hides the system pointer; this object is drawn in its place.
        Cursor.visible = false;

        UpdateCursor("None");
    }

    // Update is called once per frame
    void Update()
    {
        if(!isFrozen)
        {
            // Z is dropped so the cursor stays on the 2D plane; while frozen it keeps its last
            // position.
            mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(mousePosition.x, mousePosition.y, 0);
        }

        if (hovering)
        {
            // The click sound plays only over tags that set hovering in OnEnterMove.
            if(Input.GetMouseButtonDown(0))
            {
                AudioManager.Play("click");
            }
        }
    }

    public static void SetIsCursorFrozen(bool isFrozen)
    {
        instance.isFrozen = isFrozen;
    }

    public static void SetCursorVisible(bool isVisible)
    {
        if(!isVisible)
        {
            // UpdateCursor runs before the flag is set, so the empty tag switches every graphic
            // off; with the flag set first, the old graphic would stay visible.
            instance.UpdateCursor("");
            instance.disabledFor3D = true;
        }
        else
        {
            // Cleared first so the following update is not ignored.
            instance.disabledFor3D = false;
            instance.UpdateCursor("None");
        }
    }

    private void UpdateCursor(string tag)
    {
        if (!disabledFor3D)
        {
            // Any unmatched tag, including the empty one, leaves every graphic off; default shows
            // only for "None".
            cursorDefault.SetActive(tag.Equals("None"));
            arrow.SetActive(false);
            select.SetActive(false);
            disabled.SetActive(false);
            hook.SetActive(false);

            switch (tag)
            {
                case "Forward":
                    arrow.SetActive(true);
                    arrow.transform.eulerAngles = new Vector3(0, 0, 0);
                    break;
                case "Left":
                    arrow.SetActive(true);
                    arrow.transform.eulerAngles = new Vector3(0, 0, 90);
                    break;
                case "Back":
                    arrow.SetActive(true);
                    arrow.transform.eulerAngles = new Vector3(0, 0, 180);
                    break;
                case "Right":
                    arrow.SetActive(true);
                    arrow.transform.eulerAngles = new Vector3(0, 0, 270);
                    break;
                case "Select":
                    select.SetActive(true);
                    break;
                case "Door":
                    select.SetActive(true);
                    break;
                case "Lamp":
                    select.SetActive(true);
                    break;
                case "CantClick":
                    disabled.SetActive(true);
                    break;
                case "Hook":
                    hook.SetActive(true);
                    break;
            }
        }
    }

    public void OnEnterMove(GameObject MoveObject)
    {
        // While frozen, moving onto new objects changes neither the cursor nor the sound.
        if (!isFrozen)
        {
            string tag = MoveObject.tag;

            if (!MoveObject.CompareTag("None") && tag != "CantClick" && tag != "Hook")
            {
                AudioManager.Play("hover");
            }

            // Door and Lamp play the hover sound and show select, but don't enable the click
            // sound.
            if (tag != "None" && tag != "CantClick" && tag != "Hook" && tag != "Lamp" && tag != "Door")
            {
                hovering = true;
            }

            UpdateCursor(tag);
        }
    }

    public void OnExitMove()
    {
        hovering = false;

        UpdateCursor("None");
    }

    public static void SetCursorToHook()
    {
        // Sets the graphics directly, so unlike UpdateCursor it takes effect even when
        // disabledFor3D is set.
        instance.cursorDefault.SetActive(false);
        instance.arrow.SetActive(false);
        instance.select.SetActive(false);
        instance.disabled.SetActive(false);

        instance.hook.SetActive(true);
    }
}
