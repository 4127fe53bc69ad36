/*
 * Detects one-finger horizontal swipes. The touch at Began is kept, any Moved phase marks a swipe,
 * and at Ended the end x is compared with the start x to call onSlipLeft or onSlipRight.
 */
using System;
using UnityEngine;

public class Sliper : MonoBehaviour
{
	public VoidDelegate onSlipLeft;
	public VoidDelegate onSlipRight;

	[NonSerialized]
	private Touch? preTouch = null;
	[NonSerialized]
	private bool isSlip = false;

	public delegate void VoidDelegate();

	void Start()
	{
		
	}

	void Update()
	{
		if (Input.touchCount == 1)
		{
			Touch curTouch = Input.GetTouch(0);
			if (curTouch.phase == TouchPhase.Began)
			{
				preTouch = curTouch;
				isSlip = false;
			}
			if (curTouch.phase == TouchPhase.Moved)
			{
				isSlip = true;
			}

			if (curTouch.phase == TouchPhase.Ended)
			{
				if (preTouch == null)
				{
					return;
				}
				if (isSlip == false)
				{
					return;
				}


				// Equal x calls neither callback; touches with more than one finger are never
				// tracked.
				if (curTouch.position.x < preTouch.Value.position.x)
				{
					if (onSlipLeft != null)
					{
						onSlipLeft();
					}
				}
				else if (curTouch.position.x > preTouch.Value.position.x)
				{
					if (onSlipRight != null)
					{
						onSlipRight();
					}
				}
				preTouch = null;
				isSlip = false;
			}
		}
	}
}
