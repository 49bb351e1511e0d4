/*
 * Answers whether a logical button (Left, Right, FireA, FireB) went down, is held or went up this
 * frame. On desktops it reads the arrow keys, Space and Left Control; elsewhere it reads touches
 * in fixed screen rectangles. The mode is fixed in the constructor, and an instance starts
 * disabled, so every query returns false until mEnabled(true) is called. The three queries share
 * one pattern and differ only in which touch phase or key call they test.
 */
using UnityEngine;

public class clControlBox
{
	public enum enControlType
	{
		Null,

		Keyboard,
		Touch
	}

	public enum enControlState
	{
		Null,

		Down,
		Press,
		Up
	}

	public enum enControlButton
	{
		Null,

		Left,
		Right,
		FireA,
		FireB
	}

	/// <summary>
	/// Touch areas in screen pixels, the space Touch.position uses; each Rect is x, y, width,
	/// height.
	/// </summary>
	public struct stControlTouch
	{
		public Rect pLeft;
		public Rect pRight;
		public Rect pFireA;
		public Rect pFireB;
	}

	private enControlType pType;

	private readonly string[] cCONTROL_NAME = { string.Empty, "Fire1", "Jump" };

	public bool pEnabled;

	private stControlTouch pTouch = new stControlTouch();

	public clControlBox()
	{
		pType = (SystemInfo.deviceType == DeviceType.Desktop) ? enControlType.Keyboard : enControlType.Touch;

		// Left covers x 21.76 to 111.76 and y 68.44 to 158.44, so a touch at (50, 100) counts as
		// Left; Right starts at x 120.83, leaving a gap between the two.
		pTouch.pLeft = new Rect(21.76f, 68.44f, 90.0f, 90.0f);
		pTouch.pRight = new Rect(120.83f, 68.44f, 90.0f, 90.0f);
		pTouch.pFireA = new Rect(600.0f, 50.0f, 50.0f, 50.0f);
		pTouch.pFireB = new Rect(800.0f, 50.0f, 50.0f, 50.0f);

		pEnabled = false;
	}

	public void mEnabled(bool aEnable)
	{
		pEnabled = aEnable;
	}

	/// <summary>
	/// mPointInRect excludes the edges, so a touch exactly on a rectangle's border misses.
	/// </summary>
	public bool mIsControlDown(enControlButton aID)
	{
		bool wResult = false;

		if (pEnabled)
		{
			switch(pType)
			{
				case enControlType.Touch:
				{
					// Scans every touch and stops at the first one that began inside the area this
					// frame, so one new touch is enough even while other fingers are held; a Null
					// button leaves the result false.
					for(int i = 0, iMax = Input.touchCount; i < iMax && !wResult; i++)
					{
						Touch wTouch = Input.GetTouch(i);
						
						if (wTouch.phase == TouchPhase.Began)
						{
							switch(aID)
							{
								case enControlButton.Left: { wResult = clGeoFunctions.mPointInRect(wTouch.position, pTouch.pLeft); break; }
								case enControlButton.Right: { wResult = clGeoFunctions.mPointInRect(wTouch.position, pTouch.pRight); break; }
								case enControlButton.FireA: { wResult = clGeoFunctions.mPointInRect(wTouch.position, pTouch.pFireA); break; }
								case enControlButton.FireB: { wResult = clGeoFunctions.mPointInRect(wTouch.position, pTouch.pFireB); break; }
							}
						}
					}
					break;
				}
				
				case enControlType.Keyboard:
				{
					switch(aID)
					{
						case enControlButton.Left: { wResult = Input.GetKeyDown(KeyCode.LeftArrow); break; }
						case enControlButton.Right: { wResult = Input.GetKeyDown(KeyCode.RightArrow); break; }
						case enControlButton.FireA: { wResult = Input.GetKeyDown(KeyCode.Space); break; }
						case enControlButton.FireB: { wResult = Input.GetKeyDown(KeyCode.LeftControl); break; }
					}
					break;
				}
			}
		}

		return wResult;
	}

	public bool mIsControlPress(enControlButton aID)
	{
		bool wResult = false;

		if (pEnabled)
		{
			switch(pType)
			{
				case enControlType.Touch:
				{
					// Any touch inside the area counts whatever its phase, so a finger resting,
					// moving or lifting there all report the button as held.
					for(int i = 0, iMax = Input.touchCount; i < iMax && !wResult; i++)
					{
						Touch wTouch = Input.GetTouch(i);
						
						switch(aID)
						{
							case enControlButton.Left: { wResult = clGeoFunctions.mPointInRect(wTouch.position, pTouch.pLeft); break; }
							case enControlButton.Right: { wResult = clGeoFunctions.mPointInRect(wTouch.position, pTouch.pRight); break; }
							case enControlButton.FireA: { wResult = clGeoFunctions.mPointInRect(wTouch.position, pTouch.pFireA); break; }
							case enControlButton.FireB: { wResult = clGeoFunctions.mPointInRect(wTouch.position, pTouch.pFireB); break; }
						}
					}
					break;
				}
				
				case enControlType.Keyboard:
				{
					switch(aID)
					{
						case enControlButton.Left: { wResult = Input.GetKey(KeyCode.LeftArrow); break; }
						case enControlButton.Right: { wResult = Input.GetKey(KeyCode.RightArrow); break; }
						case enControlButton.FireA: { wResult = Input.GetKey(KeyCode.Space); break; }
						case enControlButton.FireB: { wResult = Input.GetKey(KeyCode.LeftControl); break; }
					}
					break;
				}
			}
		}

		return wResult;
	}

	public bool mIsControlUp(enControlButton aID)
	{
		bool wResult = false;

		if (pEnabled)
		{
			switch(pType)
			{
				case enControlType.Touch:
				{
					for(int i = 0, iMax = Input.touchCount; i < iMax && !wResult; i++)
					{
						Touch wTouch = Input.GetTouch(i);
						
						// Only a touch lifted inside the area counts; one that slides out before
						// ending, or is canceled, gives no Up for the button.
						if (wTouch.phase == TouchPhase.Ended)
						{
							switch(aID)
							{
								case enControlButton.Left: { wResult = clGeoFunctions.mPointInRect(wTouch.position, pTouch.pLeft); break; }
								case enControlButton.Right: { wResult = clGeoFunctions.mPointInRect(wTouch.position, pTouch.pRight); break; }
								case enControlButton.FireA: { wResult = clGeoFunctions.mPointInRect(wTouch.position, pTouch.pFireA); break; }
								case enControlButton.FireB: { wResult = clGeoFunctions.mPointInRect(wTouch.position, pTouch.pFireB); break; }
							}
						}
					}
					break;
				}

				case enControlType.Keyboard:
				{
					switch(aID)
					{
						case enControlButton.Left: { wResult = Input.GetKeyUp(KeyCode.LeftArrow); break; }
						case enControlButton.Right: { wResult = Input.GetKeyUp(KeyCode.RightArrow); break; }
						case enControlButton.FireA: { wResult = Input.GetKeyUp(KeyCode.Space); break; }
						case enControlButton.FireB: { wResult = Input.GetKeyUp(KeyCode.LeftControl); break; }
					}
					break;
				}
			}
		}

		return wResult;
	}
}
