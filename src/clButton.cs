/*
 * Turns pointer input into a press-and-release button. mInput reads the mouse on desktops or the
 * first touch elsewhere, and hit-tests it against the object's own 2D collider. It then feeds a
 * state into mSetInputControl, which scales the object and fires the down or up event plus the
 * combined event when a press starts or completes. The input mode is set in Start, and until then
 * it is Null, so mInput does nothing. mInput is not a Unity message and reads per-frame input, so
 * some caller must invoke it once per frame.
 */
using System;
using UnityEngine;

public class clButton : MonoBehaviour
{
	public enum enControlState
	{
		Null,

		Down,
		Up
	}

	public enum enControlType
	{
		Null,

		Mouse,
		Touch
	}

	public struct stControl
	{
		public enControlType pType;
		public enControlState pState;
	}

	protected bool pEnabled;

	private readonly Vector3 cBUTTON_NORMAL_STATE_SCALE = new Vector3(1.0f, 1.0f, 1.0f);
	/// <summary>
	/// The pressed scale grows x and y by 10% and leaves z at 1.
	/// </summary>
	private readonly Vector3 cBUTTON_PRESS_STATE_SCALE = new Vector3(1.1f, 1.1f, 1.0f);

	private Transform pTransform;

	private stControl pControl;

	private Camera pCamera;

	public Action mOnEventDown;
	public Action mOnEventUp;
	public Action<enControlState> mOnEvent;

#region Private Methods

	/// <summary>
	/// Projects the screen point through the menu camera and counts a hit only when the collider
	/// that OverlapPoint returns is this object's own; if another 2D collider at that point is
	/// returned instead, the point is treated as outside.
	/// </summary>
	private bool mPointInArea(Vector3 aPoint)
	{
		Vector3 wPoint = pCamera.ScreenToWorldPoint(aPoint);

		return (this.gameObject.GetComponent<Collider2D>() == Physics2D.OverlapPoint(new Vector2(wPoint.x, wPoint.y)));
	}

	private void mApplyScale()
	{
		switch(pControl.pState)
		{
			case enControlState.Null:
			case enControlState.Up:
			{
				pTransform.localScale = cBUTTON_NORMAL_STATE_SCALE;
				break;
			}

			case enControlState.Down:
			{
				pTransform.localScale = cBUTTON_PRESS_STATE_SCALE;
				break;
			}
		}
	}

	/// <summary>
	/// Down fires only when not already down, so repeated downs raise one event. Up fires only
	/// after a Down. Null resets the scale with no event, which is how a press dragged off or
	/// released outside is dropped.
	/// </summary>
	private void mSetInputControl(enControlState aState)
	{
		switch(aState)
		{
			case enControlState.Down:
			{
				if (pControl.pState != enControlState.Down)
				{
					pControl.pState = enControlState.Down;
					mApplyScale();
					if (mOnEventDown != null) mOnEventDown();
					if (mOnEvent != null) mOnEvent(pControl.pState);
				}
				break;
			}
			
			case enControlState.Up:
			{
				if (pControl.pState == enControlState.Down)
				{
					pControl.pState = enControlState.Up;
					mApplyScale();
					if (mOnEventUp != null) mOnEventUp();
					if (mOnEvent != null) mOnEvent(pControl.pState);
				}
				break;
			}
			case enControlState.Null:
			{
				pControl.pState = enControlState.Null;
				mApplyScale();
				break;
			}
		}
	}

#endregion

	public void mEnabled(bool aEnabled)
	{
		pEnabled = aEnabled;
	}

	public void mInput()
	{
		if (!pEnabled || !clGameData.pGame.pRunning) return;

		switch(pControl.pType)
		{
			case enControlType.Mouse:
			{
				if (Input.GetMouseButtonDown(0))
				{
					if (mPointInArea(Input.mousePosition)) mSetInputControl(enControlState.Down);
					else mSetInputControl(enControlState.Null);
				}

				if (Input.GetMouseButtonUp(0))
				{
					if (mPointInArea(Input.mousePosition))
					{
						if (pControl.pState == enControlState.Down) mSetInputControl(enControlState.Up);
						else mSetInputControl(enControlState.Null);
					}
					else mSetInputControl(enControlState.Null);
				}
				break;
			}

			case enControlType.Touch:
			{
				if (Input.touchCount > 0)
				{
					Touch wTouch = Input.GetTouch(0);
					
					if (wTouch.phase == TouchPhase.Began)
					{
						if (pControl.pState != enControlState.Down && mPointInArea(wTouch.position)) mSetInputControl(enControlState.Down);
					}
					
					// Dragging the touch off the button drops the press, so releasing it back on
					// the button later gives Null rather than Up.
					if (wTouch.phase == TouchPhase.Moved)
					{
						if ((pControl.pState != enControlState.Null) && !mPointInArea(wTouch.position)) mSetInputControl(enControlState.Null);
					}
					
					if (wTouch.phase == TouchPhase.Ended)
					{
						if (mPointInArea(wTouch.position))
						{
							if (pControl.pState == enControlState.Down) mSetInputControl(enControlState.Up);
							else mSetInputControl(enControlState.Null);
						}
						else mSetInputControl(enControlState.Null);
					}

					// A touch the system cancels resets with no event.
					if (wTouch.phase == TouchPhase.Canceled) mSetInputControl(enControlState.Null);
				}
				break;
			}
		}
	}

	void Awake()
	{
		pTransform = transform;
		
		pCamera = clGameRefs.pMenuCamera.pScript.pCamera;

		// Enabled here, not in Start, so an owner's mEnabled(false) before the first frame holds.
		pEnabled = true;
	}
	
	void Start()
	{
		pControl.pType = (SystemInfo.deviceType == DeviceType.Desktop) ? enControlType.Mouse : enControlType.Touch;
		pControl.pState = enControlState.Null;
	}
}
