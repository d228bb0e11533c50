/*
 * Holds the centre view's sprite, which shows one of two door images, plus a person overlay
 * toggled by PersonArrives and PersonLeaves. All calls go through the instance set in Awake.
 */
using UnityEngine;

public class Centre : MonoBehaviour
{
    [SerializeField] private SpriteRenderer visual;

    private Sprite doorClosed;
    private Sprite doorOpen;

    [SerializeField] private GameObject personAddOn;
    [SerializeField] private SpriteRenderer personAddOnRenderer;
    
    private static Centre instance;
    
    private bool isDoorOpen;

    private void Awake()
    {
        instance = this;
    }
    
    public static void DoorOpened()
    {
        instance.visual.sprite = instance.doorOpen;
        instance.isDoorOpen = true;
    }

    public static void DoorClosed()
    {
        instance.visual.sprite = instance.doorClosed;
        instance.isDoorOpen = false;
    }

    public static void PersonArrives()
    {
        instance.personAddOn.SetActive(true);
    }

    public static void PersonLeaves()
    {
        instance.personAddOn.SetActive(false);
    }

    public static void NewSpriteSet(Sprite newDoorClosed, Sprite newDoorOpen, Sprite newPersonAddOn)
    {
        instance.doorClosed = newDoorClosed;
        instance.doorOpen = newDoorOpen;
        // isDoorOpen is remembered so that loading a new sprite set keeps the door's current
        // state, for example an open door shows the new open sprite at once.
        instance.visual.sprite = instance.isDoorOpen ? instance.doorOpen : instance.doorClosed;
        instance.personAddOnRenderer.sprite = newPersonAddOn;
    }
}
