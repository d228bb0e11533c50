/*
 * Forwards any pointer drop on this object to Register.FishDrop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FishDrop : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        Register.FishDrop();
    }
}
