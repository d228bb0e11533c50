/*
 * Lets any code show or hide one blocking object through a static call on the instance set in
 * Awake.
 */
using UnityEngine;

public class CustomClickBlocker : MonoBehaviour
{
    private static CustomClickBlocker instance;
    
    [SerializeField] private GameObject blocker;

    private void Awake()
    {
        instance = this;
    }

    public static void SetActive(bool active)
    {
        instance.blocker.SetActive(active);
    }
}
