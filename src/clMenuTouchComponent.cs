using UnityEngine;
using System.Collections;

/// <summary>
/// Menu button. A press that begins and ends on its collider, while input is enabled, posts
/// touchUpNotification with touchNotificationHash under HASHTABLE_STR. It is hit-tested through
/// the menu camera, with the mouse on desktop and with touches elsewhere.
/// </summary>
public class clMenuTouchComponent : MonoBehaviour
{
	public const string HASHTABLE_STR = "hash";

	public string touchUpNotification;
	public string touchNotificationHash;

	private bool pInputEnabled = true;
	private bool pPressed;
	private Collider2D pCollider;

	/// <summary>
	/// A press begun while input is off never counts, even if input is on again at release.
	/// </summary>
	public void SetInputEnabled(bool aEnabled)
	{
		pInputEnabled = aEnabled;
	}

	/// <summary>
	/// Only x and y are compared; the collider's depth does not matter.
	/// </summary>
	private bool mPointInArea(Vector3 aPoint)
	{
		Vector3 lPoint = clGameRefs.pMenuCamera.pScript.pCamera.ScreenToWorldPoint(aPoint);
		Bounds lBounds = pCollider.bounds;
		return lBounds.Contains(new Vector3(lPoint.x, lPoint.y, lBounds.center.z));
	}

	private void mPress(Vector3 aPoint)
	{
		pPressed = pInputEnabled && mPointInArea(aPoint);
	}

	private void mRelease(Vector3 aPoint)
	{
		if (pPressed && pInputEnabled && mPointInArea(aPoint))
		{
			if (clGameRefs.pSoundManager != null)
			{
				clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_CLICK_TAP);
			}
			clNotificationCenter.PostNotification(this, touchUpNotification, new Hashtable { { HASHTABLE_STR, touchNotificationHash } });
		}
		pPressed = false;
	}

	void Awake()
	{
		pCollider = GetComponent<Collider2D>();
	}

	void Update()
	{
		if (SystemInfo.deviceType == DeviceType.Desktop)
		{
			if (Input.GetMouseButtonDown(0)) mPress(Input.mousePosition);
			if (Input.GetMouseButtonUp(0)) mRelease(Input.mousePosition);
		}
		else
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch lTouch = Input.GetTouch(i);
				if (lTouch.phase == TouchPhase.Began) mPress(lTouch.position);
				if (lTouch.phase == TouchPhase.Ended) mRelease(lTouch.position);
			}
		}
	}
}
