/*
 * Logs every end of a drag on this object, then calls endDrag when it is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class EndDrag : MonoBehaviour, IEndDragHandler
{
    public VoidDelegate endDrag;
    public delegate void VoidDelegate();

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("OnEndDrag");
        if (endDrag != null)
        {
            endDrag();
        }
    }
}
