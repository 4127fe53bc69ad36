/*
 * Extends InputField so callers can react to losing selection: InputField's own deselect handling
 * runs first, then onDeselect receives the event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FocusInputField : InputField
{
    public BaseEventDataDelegate onDeselect;
    public delegate void BaseEventDataDelegate(BaseEventData eventData);

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);

		if (onDeselect != null)
		{
			onDeselect(eventData);
		}
    }
}
