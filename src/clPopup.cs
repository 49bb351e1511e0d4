using UnityEngine;

/// <summary>
/// Base of the popups. clPopupManager fills the fields and calls the setters; a subclass overrides
/// the setters of the parts it has, and the others do nothing.
/// </summary>
public class clPopup : MonoBehaviour
{
	/// <summary>
	/// Popup type IDs, the same values as clPopupManager.POPUP_ID_*.
	/// </summary>
	public enum enPop
	{
		OkA = clPopupManager.POPUP_ID_OK_A,
		YesNoA = clPopupManager.POPUP_ID_YES_NO_A,
		YesNoCancelA = clPopupManager.POPUP_ID_YES_NO_CANCEL_A,
		NoButtons = clPopupManager.POPUP_ID_NO_BUTTONS,
		OkPitch = clPopupManager.POPUP_ID_OK_PITCH,
		NoButtonsSpinner = clPopupManager.POPUP_ID_NO_BUTTONS_SPINNER,
		UnlockChar = clPopupManager.POPUP_ID_UNLOCK_CHAR,
		EarnedStars = clPopupManager.POPUP_ID_EARNED_STARS,
		JustSpinner = clPopupManager.POPUP_ID_JUST_SPINNER,
		SocialShare = clPopupManager.POPUP_ID_SOCIAL_SHARE,
		Newsfeed = clPopupManager.POPUP_ID_NEWSFEED,
		Hint = clPopupManager.POPUP_ID_HINT,
		MissionReward = clPopupManager.POPUP_ID_MISSION_REWARD,
		Revive = clPopupManager.POPUP_ID_REVIVE,
		Tutorial = clPopupManager.POPUP_ID_TUTORIAL
	}

	/// <summary>
	/// The shadow sits this far behind the popup, between it and the popup below (1 unit away).
	/// </summary>
	private const float SHADOW_Z_OFFSET = 0.5f;

	public Transform pivot;
	public clPopupManager managerRef;
	public int popupType;
	public int popupID;
	public string resultNotificationName;
	public float zOrder;
	public bool autoDismiss;
	public float autoDismissTime;
	public float autoDismissElapsedTime;

	private clFadeShadow pShadowInstance;

	public virtual void SetCaption(string captionString)
	{
	}

	public virtual void SetMessage(string textString)
	{
	}

	public virtual void SetButtonAText(string textString)
	{
	}

	public virtual void SetButtonBText(string textString)
	{
	}

	public virtual void SetButtonCText(string textString)
	{
	}

	public virtual void SetButtonANotification(string notificationName)
	{
	}

	public virtual void SetButtonBNotification(string notificationName)
	{
	}

	public virtual void SetButtonCNotification(string notificationName)
	{
	}

	public virtual void SetButtonDNotification(string notificationName)
	{
	}

	public virtual void SetButtonSelfCancelNotification(string notificationName)
	{
	}

	public void SetZorder(float aZ)
	{
		zOrder = aZ;
		Vector3 lPosition = transform.localPosition;
		transform.localPosition = new Vector3(lPosition.x, lPosition.y, aZ);
	}

	/// <summary>
	/// Like clSubMenu.AttachShadow, with the popup manager's prefab, placed just behind this popup.
	/// The shadow reparents itself under the menu manager and fades in.
	/// </summary>
	public void AttachShadow()
	{
		GameObject shadowGO = Instantiate(managerRef.pShadowPrefab.gameObject);
		Vector3 lPosition = shadowGO.transform.position;
		shadowGO.transform.position = new Vector3(lPosition.x, lPosition.y, transform.position.z + SHADOW_Z_OFFSET);
		pShadowInstance = shadowGO.GetComponent<clFadeShadow>();
	}

	/// <summary>
	/// Called once by the manager before it destroys the popup. The shadow is faded here, not in
	/// WillCleanup, because overrides need not call the base.
	/// </summary>
	public void Cleanup()
	{
		WillCleanup();
		if (pShadowInstance != null)
		{
			pShadowInstance.RequestfadeOut();
		}
	}

	public virtual void WillCleanup()
	{
	}

	/// <summary>
	/// Private, so a subclass with its own Update replaces it (clPopupRevive, clPopupMissionReward).
	/// </summary>
	private void Update()
	{
		if (!autoDismiss)
			return;
		autoDismissElapsedTime += Time.deltaTime;
		if (autoDismissElapsedTime >= autoDismissTime)
		{
			autoDismiss = false;
			managerRef.RequestDismissPopUp(popupID);
		}
	}
}
