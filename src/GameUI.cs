/*
 * Exposes the fish and time UI objects through static methods so other classes can show, hide or
 * query them. Awake stores the single instance, so no static call works before it runs, and Start
 * hides both panels.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
    [SerializeField] GameObject fishUI;
    [SerializeField] GameObject timeUI;
    static GameUI instance;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        fishUI.SetActive(false);
        timeUI.SetActive(false);
    }

    public static void SetFishUIActive(bool active)
    {
        instance.fishUI.SetActive(active);
    }
    public static void SetTimeUIActive(bool active)
    {
        instance.timeUI.SetActive(active);
    }
    public static bool GetFishUIActive()
    {
        // activeInHierarchy is also false when a parent object is inactive, even if this object
        // itself was set active.
        return instance.fishUI.activeInHierarchy;
    }
    public static bool GetTimeUIActive()
    {
        return instance.timeUI.activeInHierarchy;
    }
}
