using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The fish in the fish UI that is dragged onto the customer. It follows the pointer while dragged
/// and goes back to its place when let go; the drop itself is handled by FishDrop.
/// </summary>
public class DragDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private float scaleFactor = 1;
    private Vector3 startPosition;

    /// <summary>
    /// The pointer moves in screen pixels while the canvas is scaled, so each move is divided by
    /// the scale factor to keep the fish under the pointer.
    /// </summary>
    public void SetScaleFactor(float scaleFactor)
    {
        this.scaleFactor = scaleFactor;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPosition = transform.localPosition;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.localPosition += (Vector3)(eventData.delta / scaleFactor);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        transform.localPosition = startPosition;
    }
}
