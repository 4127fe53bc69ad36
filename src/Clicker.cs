/*
 * Passes each UI pointer click on this object to the OnClick delegate; when no delegate is
 * assigned, the click is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Clicker : MonoBehaviour, IPointerClickHandler
{
    public VoidDelegate OnClick;

    public delegate void VoidDelegate();

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick != null)
        { 
            OnClick();
        }
    }
}
