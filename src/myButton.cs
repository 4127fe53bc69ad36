/*
 * Extends the UI Button with delegates for a timed click, double click, press state and drag, and
 * records each pointer event in ViewManager.currentPointerEventData. A click is judged in
 * OnPointerUp by how long the pointer was held, and it also raises the Click_Button event carrying
 * soundType. Button's own handling still runs through the base calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;


public class MyButton : Button, 
IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public static float clickDeltaTime=0.3f;
    public static float dragDeltaTime = 0.1f;

	public VoidDelegate onDoubleClick;
	public VoidDelegate OnClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;
    public VectorDelegate onBeginDrag;
    public VectorDelegate onEndDrag;

    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(bool state);
    public delegate void VectorDelegate(Vector2 delta);

    [NonSerialized]
    private float pressTime;
	public Text _label;
	public Text label
	{
		get
		{
			if (_label == null)
			{
				// Looks up a child named Text once and caches its Text; if none is found, the
				// getter returns null and searches again next time.
				Transform tran = transform.FindChild("Text");
				if (tran != null)
				{
					_label = tran.GetComponent<Text>();
				}
			}
			return _label;
		}
	}

    public ButtonClickSoundType soundType = ButtonClickSoundType.Weak;

    private List<UnityEngine.EventSystems.RaycastResult> checkList = new List<RaycastResult>();

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        ViewManager.currentPointerEventData = eventData;

        if (onBeginDrag != null)
        {
            onBeginDrag(eventData.delta);
        }
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        ViewManager.currentPointerEventData = eventData;

        if (onDrag != null)
        {
            onDrag(eventData.delta);
        }
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        ViewManager.currentPointerEventData = eventData;

        if (onEndDrag != null)
        {
            onEndDrag(eventData.delta);
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        ViewManager.currentPointerEventData = eventData;

        base.OnPointerClick(eventData);

        // Odd click counts return here, so onDoubleClick fires on the 2nd, 4th and later even
        // counts.
        if (eventData.clickCount % 2 == 1)
        {
            return;
        }

        if (onDoubleClick != null)
        {
            onDoubleClick(this.gameObject);
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
		// Uses unscaled real time, so a slowed or paused time scale does not stretch the measured
		// press.
		pressTime = Time.realtimeSinceStartup;

        ViewManager.currentPointerEventData = eventData;

        base.OnPointerDown(eventData);
        if (onPress != null)
        {
            onPress(true);
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
		// A press at 10.0 s and a release at 10.25 s gives 0.25 ≤ 0.3, which counts as a click;
		// releasing at 10.4 s gives none. A non-interactable button fires nothing.
		if ((Time.realtimeSinceStartup - pressTime) <= clickDeltaTime)
        {
			if (OnClick != null && interactable)
			{
				this.OnClick(this.gameObject);

                EventDispatcher.TriggerEvent<ButtonClickSoundType>("Click_Button", soundType);
			}
		}

        ViewManager.currentPointerEventData = eventData;

		base.OnPointerUp(eventData);

        if (onPress != null)
        {
            onPress(false);
        }
    }

}
