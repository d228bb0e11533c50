/*
 * Switches which background location is shown, toggles overlay objects and sets their sprites, all
 * through static calls on one instance set in Awake. Start pairs each key list with its value list
 * by index, so lookups by name work only after Start. MoveTo plays a transition animation and
 * swaps the active location half a second later, while MoveToInstant swaps at once. Both can first
 * pick a sprite version and stop running dialogue. SwapSprites exchanges the day or night art of
 * three renderers here and of Centre and Door.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    [SerializeField] private List<string> locationKeys = new List<string>();
    [SerializeField] private List<GameObject> locationValues = new List<GameObject>();
    
    private readonly Dictionary<string, GameObject> locations = new Dictionary<string, GameObject>();

    [SerializeField] private List<string> overlayKeys = new List<string>();
    [SerializeField] private List<GameObject> overlayValues = new List<GameObject>();
    
    private readonly Dictionary<string, GameObject> overlays = new Dictionary<string, GameObject>();
    
    [SerializeField] private List<Sprite> customerSprites = new List<Sprite>();
    [SerializeField] private List<Sprite> revealSprites = new List<Sprite>();
    [SerializeField] private List<Sprite> meetingSprites = new List<Sprite>();
    [SerializeField] private List<Sprite> solvedBoxSprites = new List<Sprite>();
    [SerializeField] private List<Sprite> daySprites = new List<Sprite>();
    [SerializeField] private List<Sprite> nightSprites = new List<Sprite>();
    
    [SerializeField] private Animator transition;

    private static BackgroundManager instance;

    [SerializeField] private SpriteRenderer storage;
    [SerializeField] private SpriteRenderer pier;
    [SerializeField] private SpriteRenderer kitchen;

    private void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        for (var i = 0; i < locationKeys.Count; i++)
        {
            // The lists are parallel: key i names value i. The value list must be at least as long
            // as the key list, and a repeated key throws on Add.
            locations.Add(locationKeys[i], locationValues[i]);
        }

        for (var j = 0; j < overlayKeys.Count; j++)
        {
            overlays.Add(overlayKeys[j], overlayValues[j]);
        }
    }

    public static void MoveTo(string location, int? version = null, bool cutOffText = false)
    {
        if (version.HasValue)
        {
            // The sprite is changed before the transition starts, so it is already in place when
            // the location is activated.
            ChangeSprite(location, version.Value);
        }
        
        instance.StartCoroutine(instance.TransitionRoutine(location, cutOffText));
    }

    public static void MoveToInstant(string location, int? version = null, bool cutOffText = false)
    {
        if (version.HasValue)
        {
            ChangeSprite(location, version.Value);
        }
        
        if (cutOffText)
        {
            Dialogue.StaticStopAllNow();
        }
        
        foreach (var keyValuePair in instance.locations)
        {
            // Every location except the named one is deactivated, so at most one stays visible.
            keyValuePair.Value.SetActive(keyValuePair.Key == location);
        }
    }
    
    public static void NoBackground()
    {
        instance.StartCoroutine(instance.TransitionRoutine(""));
    }
    
    public static void NoBackgroundInstant()
    {
        MoveToInstant("");
    }

    public static void ClearOverlays()
    {
        // Walks the serialized list rather than the dictionary, so it also works before Start has
        // filled the dictionary.
        foreach (var overlay in instance.overlayValues)
        {
            overlay.SetActive(false);
        }
    }
    
    public static void EditOverlay(string overlay, bool active, int version = 0)
    {
        instance.overlays[overlay].SetActive(active);
        ChangeSprite(overlay, version);
    }
    
    private IEnumerator TransitionRoutine(string location, bool cutOffText = false)
    {
        transition.SetTrigger("StartTransition");

        if (cutOffText)
        {
            Dialogue.StaticStopAllNow();
        }
        
        // The location swap waits 0.5 s after the transition trigger, so it happens while the
        // animation plays.
        yield return new WaitForSeconds(0.5f);

        foreach (var keyValuePair in locations)
        {
            keyValuePair.Value.SetActive(keyValuePair.Key.Equals(location));
        }
        
        yield return null;
    }

    public static void SwapSpritesStatic(bool switchToDay)
    {
        instance.SwapSprites(switchToDay);
    }
    
    public void SwapSprites(bool switchToDay)
    {
        // Each list needs at least nine sprites in this order: kitchen, pier and storage, then
        // three for Centre (door closed, door open, person), then three for Door.
        var sprites = switchToDay ? daySprites : nightSprites;

        kitchen.sprite = sprites[0];
        pier.sprite = sprites[1];
        storage.sprite = sprites[2];
        
        Centre.NewSpriteSet(sprites[3], sprites[4], sprites[5]);
        Door.NewSpriteSet(sprites[6], sprites[7], sprites[8]);
    }

    public static void ChangeSprite(string slide, int version)
    {
        List<Sprite> list = null;
        
        switch (slide)
        {
            case "customer": list = instance.customerSprites; break;
            case "reveal": list = instance.revealSprites; break;
            case "meeting": list = instance.meetingSprites; break;
            case "solvedBox": list = instance.solvedBoxSprites; break;
        }

        // Only the four names above have sprite lists, so any other name leaves sprites untouched.
        // A listed name must be a location or an overlay key, and version must be a valid index
        // into its list.
        if (list != null)
        {
            if (instance.locations.ContainsKey(slide))
            {
                instance.locations[slide].GetComponent<SpriteRenderer>().sprite = list[version];
            }
            else
            {
                instance.overlays[slide].GetComponent<SpriteRenderer>().sprite = list[version];
            }
        }
    }
}
