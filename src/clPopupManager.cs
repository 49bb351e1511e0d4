using UnityEngine;
using System;
using System.Collections; 
using System.Collections.Generic; 


/// <summary>
/// Owns every open popup: creates them from prefabs under Resources, stacks each new one nearer the
/// camera, routes button notifications back by popup ID, posts the result to the caller's
/// notification and destroys the popup.
/// </summary>
public class clPopupManager : MonoBehaviour
{
	//folder path
	public const string cPREFAB_POPUP_PATH = "Menus/Popups/";
	
	//start Z order popup const
	private const float POPUP_DEFAULT_START_Z_ORDER = -5.0f;
	
	//Notification actions and results
	public const string HASH_RESULT = "result";
	/// <summary>
	/// These names must match the public handler methods below, since the notification center
	/// dispatches to observers by this string.
	/// </summary>
	private const string NTF_BTN_CANCEL = "NTF_POPUP_BTN_PRESSED_SELF_CANCEL";
	private const string NTF_BTN_A = "NTF_POPUP_BTN_PRESSED_A";
	private const string NTF_BTN_B = "NTF_POPUP_BTN_PRESSED_B";
	private const string NTF_BTN_C = "NTF_POPUP_BTN_PRESSED_C";
	private const string NTF_BTN_D = "NTF_POPUP_BTN_PRESSED_D";
	
	//inspector set: prefab component source
	public string[] pPopupDefinitions;
	public clFadeShadow pShadowPrefab;

	//internal vars
	private List<clPopup> popupList;		//this is the list of instances of our clpopups
	/// <summary>
	/// Starts at 0 and is incremented before use, so the first popup ID is 1; callers such as the
	/// revive popup treat IDs below 1 as "no popup".
	/// </summary>
	private int popupGUID_Generator;		//will be incremented at popup Request function to provide a unique reference ID to that popup

	//popup types
	public const int POPUP_ID_OK_A = 0;
	/// <summary>
	/// Each type ID indexes pPopupDefinitions, so the inspector array must list prefab names in
	/// this order.
	/// </summary>
	public const int POPUP_ID_YES_NO_A = 1;
	public const int POPUP_ID_YES_NO_CANCEL_A = 2;
	public const int POPUP_ID_NO_BUTTONS = 3;
	
	public const int POPUP_ID_OK_PITCH = 4;
		
	public const int POPUP_ID_NO_BUTTONS_SPINNER = 5;
	public const int POPUP_ID_UNLOCK_CHAR = 6;
	public const int POPUP_ID_EARNED_STARS = 7;
	public const int POPUP_ID_JUST_SPINNER = 8;
    
	public const int POPUP_ID_SOCIAL_SHARE = 9;
    
    public const int POPUP_ID_NEWSFEED = 10;
	public const int POPUP_ID_HINT = 11;
	public const int POPUP_ID_MISSION_REWARD = 12;
	public const int POPUP_ID_REVIVE = 13;
	public const int POPUP_ID_TUTORIAL = 14;
    
    
	//return results
	public const int RESULT_BTN_SELF_CANCEL = 333;
	/// <summary>
	/// Button results are 0 to 3 and self cancel is 333, so a caller can tell a cancel apart from
	/// any button index.
	/// </summary>
	public const int RESULT_BTN_A = 0;
	public const int RESULT_BTN_B = 1;
	public const int RESULT_BTN_C = 2;
	public const int RESULT_BTN_D = 3;


	/// <summary>
	/// Must run before any Request call, since it creates the popup list and subscribes the button
	/// handlers.
	/// </summary>
	public void Initialize()
	{
		popupGUID_Generator = 0;
		popupList = new List<clPopup>();
		
		//debug paranoia: verify load
		for (int i = 0; i < pPopupDefinitions.Length; i++)
		{
			// A null entry is only logged; requesting that type later builds a path ending in the
			// folder alone, and the load fails there.
			if (pPopupDefinitions[i] == null)
			{
				Debug.Log("ERROR: Null PopUp Definition found on clPopupManager at index: " + i);
			}
		}
		
		//add observers
		clNotificationCenter.AddObserver(this, NTF_BTN_CANCEL);
		clNotificationCenter.AddObserver(this, NTF_BTN_A);
		clNotificationCenter.AddObserver(this, NTF_BTN_B);
		clNotificationCenter.AddObserver(this, NTF_BTN_C);
		clNotificationCenter.AddObserver(this, NTF_BTN_D);
	}	
    
	/// <summary>
	/// Returns the lowest Z among open popups, or the start Z of -5 when none are open or none are
	/// below it. With popups at -6 and -7 open, the value depends on list order, not a true
	/// minimum.
	/// </summary>
	private float GetNewPopupZOrder()
	{
		float ret = POPUP_DEFAULT_START_Z_ORDER;
		
		//find the minimum z order in the current popupInstanceList
		
		foreach (clPopup pop in popupList)
		{
			if (pop.zOrder < POPUP_DEFAULT_START_Z_ORDER)
				ret = pop.zOrder;
		}
		
		return ret;
	}	
	
	/// <summary>
	/// Loads, parents and scales the prefab and gives it a Z one step nearer the camera than the
	/// newest popup, e.g. -6 when the list is empty. Returns false when the prefab or its clPopup
	/// component is missing.
	/// </summary>
	private bool InstantiatePopupPrefab(int typeID, ref clPopup popupScript, float aScale)
	{
		//instantiate
		string strLocalPath = cPREFAB_POPUP_PATH + pPopupDefinitions[typeID];
		// An empty or wrong definition name makes Resources.Load return null, which ends here as a
		// null GameObject.
		UnityEngine.Object popupPrefab = Resources.Load(strLocalPath);
		GameObject popupGameObject = (popupPrefab != null) ? Instantiate(popupPrefab) as GameObject : null;
		
		if (popupGameObject == null)
		{
			Debug.Log("ERROR: Unable to instantiate requested popup of type index: " + typeID);
			return false;
		}
		
		//manage back input
		clMenuManager.GetInstance().RequestEnableMenuCamera();
		
		//parent popup to this popup manager
		popupGameObject.transform.parent = this.gameObject.transform;
		
		//check if we are required to set a different scale
		if (aScale > 0)
		{
			//set manual scale
			popupGameObject.transform.localScale = new Vector3(aScale, aScale, aScale);
		}
		
		//get script instance reference
		popupScript = popupGameObject.GetComponent<clPopup>();
		// On this path the instance is already created and parented, so it is destroyed here.
		if (popupScript == null)
		{
			Debug.Log("ERROR: Unable to get popup component out of prefab instance: " + popupGameObject);
			Destroy(popupGameObject);
			return false;
		}

		//set zorder
		float newZ = GetNewPopupZOrder() - 1.0f;
		// Z is set before the caller adds the popup to popupList, so the new popup is not counted
		// in its own Z search.
		popupScript.SetZorder(newZ);
		
		//ok.
		return true;
	}
	
	
	/// <summary>
	/// Removing from the list first means a second dismissal of the same instance only logs a
	/// warning instead of cleaning up twice.
	/// </summary>
	private bool RemovePopupInstance(clPopup instance)
	{
		//search and destroy popupID
		bool ret = popupList.Remove(instance);
		
		//check passed
		if (ret)
		{
			//tell instance that it is gonna be cleaned up
			instance.Cleanup();
			
			//tell instance go object to detach itself from parent
			instance.gameObject.transform.parent = null;
			
			//destroy
			DestroyObject(instance.gameObject);
		}
		else
		{
			//warning
			Debug.Log("WARNING: popup was not found in popup list! Instance not destroyed...");
		}
		
		return ret;
	}
	
	private bool RemovePopupByID(int targetID)
	{
		//find instance by id
		clPopup instance = GetPopupInstanceByID(targetID);
		
		//check pass
		if (instance != null)
		{
			// Returns false both when the ID is unknown and when removal fails.
			return RemovePopupInstance(instance);
		}
		else
		{
			return false;
		}
	}
	
	
	/// <summary>
	/// The sending button puts the popup ID as a string under HASHTABLE_STR; that string is what
	/// the popup set as touchNotificationHash, and it is converted back to int here.
	/// </summary>
	public void NTF_POPUP_BTN_PRESSED_SELF_CANCEL(clNotification notification)
	{
		//get id of caller
		int id = Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
		
		//find popup from list
		clPopup instance = GetPopupInstanceByID(id);
		
		//validate find
		if (instance == null)
		{
			// A press can arrive after the popup was already dismissed, e.g. by a double tap; it
			// is ignored.
			Debug.Log("WARNING: Notification for btn SELF CANCEL press on popup that was not found. id = " + id);
			return;
		}
		
		//prepare notification info
		Hashtable hash = new Hashtable();
		// The result is posted before the popup is destroyed, so observers of the result run while
		// the popup is still in the list.
		hash.Add(HASH_RESULT, RESULT_BTN_SELF_CANCEL);
		
		//notify result
		if (string.IsNullOrEmpty(instance.resultNotificationName) == false)
			clNotificationCenter.PostNotification(this, instance.resultNotificationName, hash);
		
		//and destroy
		RemovePopupInstance(instance);
	}
	
	public void NTF_POPUP_BTN_PRESSED_A(clNotification notification)
	{
		//get id of caller
		int id = Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
		
		//find popup from list
		clPopup instance = GetPopupInstanceByID(id);
		
		//validate find
		if (instance == null)
		{
			Debug.Log("WARNING: Notification for btn A press on popup that was not found. id = " + id);
			return;
		}
		
		//prepare notification info
		Hashtable hash = new Hashtable();
		hash.Add(HASH_RESULT, RESULT_BTN_A);
		
		//notify result
		if (string.IsNullOrEmpty(instance.resultNotificationName) == false)
			clNotificationCenter.PostNotification(this, instance.resultNotificationName, hash);
		
		//and destroy
		RemovePopupInstance(instance);
	}
	
	public void NTF_POPUP_BTN_PRESSED_B(clNotification notification)
	{
		//get id of caller
		int id = Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
		
		//find popup from list
		clPopup instance = GetPopupInstanceByID(id);
	
		//validate find
		if (instance == null)
		{
			Debug.Log("WARNING: Notification for btn B press on popup that was not found. id = " + id);
			return;
		}
		
		//prepare notification info
		Hashtable hash = new Hashtable();
		hash.Add(HASH_RESULT, RESULT_BTN_B);
		
		//notify result
		if (string.IsNullOrEmpty(instance.resultNotificationName) == false)
			clNotificationCenter.PostNotification(this, instance.resultNotificationName, hash);
		
		//and destroy
		RemovePopupInstance(instance);
	}
	
	public void NTF_POPUP_BTN_PRESSED_C(clNotification notification)
	{
		//get id of caller
		int id = Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
		
		//find popup from list
		clPopup instance = GetPopupInstanceByID(id);
	
		//validate find
		if (instance == null)
		{
			Debug.Log("WARNING: Notification for btn C press on popup that was not found. id = " + id);
			return;
		}
		
		//prepare notification info
		Hashtable hash = new Hashtable();
		hash.Add(HASH_RESULT, RESULT_BTN_C);
		
		//notify result
		if (string.IsNullOrEmpty(instance.resultNotificationName) == false)
			clNotificationCenter.PostNotification(this, instance.resultNotificationName, hash);
		
		//and destroy
		RemovePopupInstance(instance);
	}
    
	public void NTF_POPUP_BTN_PRESSED_D(clNotification notification)
	{
		//get id of caller
		int id = Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
		
		//find popup from list
		clPopup instance = GetPopupInstanceByID(id);
	
		//validate find
		if (instance == null)
		{
			Debug.Log("WARNING: Notification for btn D press on popup that was not found. id = " + id);
			return;
		}
		
		//prepare notification info
		Hashtable hash = new Hashtable();
		hash.Add(HASH_RESULT, RESULT_BTN_D);
		
		//notify result
		if (string.IsNullOrEmpty(instance.resultNotificationName) == false)
			clNotificationCenter.PostNotification(this, instance.resultNotificationName, hash);
		
		//and destroy
		RemovePopupInstance(instance);
	}    
	
	/// <summary>
	/// Linear search; returns null for an unknown ID, including -1 from a failed request.
	/// </summary>
	public clPopup GetPopupInstanceByID(int id)
	{
		foreach (clPopup pop in popupList)
		{
			if (pop.popupID == id)
				return pop;
		}
		
		return null;
	}
	
	//API
	public int RequestPopupOK(int typeID, string caption, string message, string btnText, string resultNotification, bool withShadow = true)
	{
		//get new popupID
		popupGUID_Generator++;
		
		//are we STILL using MVP pattern?
		clPopup PopupInstanceScript = null;
		// The ID counter was already incremented, so a failed creation skips that ID; -1 signals
		// failure.
		if (InstantiatePopupPrefab(typeID, ref PopupInstanceScript, -1) == false)
			return -1;
		
		
		//common config to all popuo types
		PopupInstanceScript.managerRef = this;
		PopupInstanceScript.popupType = typeID;
		PopupInstanceScript.popupID = popupGUID_Generator;
		// A null or empty name means button presses close the popup without posting any result.
		PopupInstanceScript.resultNotificationName = resultNotification;

		// Prefabs are reused, so auto dismiss values are reset on every request.
		PopupInstanceScript.autoDismiss = false;
		PopupInstanceScript.autoDismissTime = 0.0f;
		PopupInstanceScript.autoDismissElapsedTime = 0.0f;
	    
		//set fields on script
		PopupInstanceScript.SetCaption(caption);
		PopupInstanceScript.SetMessage(message);
		
		PopupInstanceScript.SetButtonAText(btnText);
		PopupInstanceScript.SetButtonANotification(NTF_BTN_A);
		
		//add shadow?		
		if (withShadow)
			PopupInstanceScript.AttachShadow();
		
		//add to list
		popupList.Add(PopupInstanceScript);
		
		//return popupID
		return popupGUID_Generator;
	}

	
	/// <summary>
	/// A scale of zero or less keeps the prefab's own scale.
	/// </summary>
	public int RequestPopupYesNo(int typeID, float aScale, string caption, string message, string btnAText, 
		string btnBText, string resultNotification, bool withShadow = true)
	{
		//get new popupID
		popupGUID_Generator++;
		
		//are we STILL using MVP pattern?
		clPopup PopupInstanceScript = null;
		if (InstantiatePopupPrefab(typeID, ref PopupInstanceScript, aScale) == false)
			return -1;
		
		//common config to all popuo types
		PopupInstanceScript.managerRef = this;
		PopupInstanceScript.popupType = typeID;
		PopupInstanceScript.popupID = popupGUID_Generator;
		PopupInstanceScript.resultNotificationName = resultNotification;
		
		PopupInstanceScript.autoDismiss = false;
		PopupInstanceScript.autoDismissTime = 0.0f;
		PopupInstanceScript.autoDismissElapsedTime = 0.0f;

		//set fields on script
		PopupInstanceScript.SetCaption(caption);
		PopupInstanceScript.SetMessage(message);
		
		PopupInstanceScript.SetButtonAText(btnAText);
		PopupInstanceScript.SetButtonANotification(NTF_BTN_A);
		
		PopupInstanceScript.SetButtonBText(btnBText);
		PopupInstanceScript.SetButtonBNotification(NTF_BTN_B);
		
		//add shadow?		
		if (withShadow)
			PopupInstanceScript.AttachShadow();	   
		
		//add to list
		popupList.Add(PopupInstanceScript);
		
		//return popupID
		return popupGUID_Generator;		
	}
	
	/// <summary>
	/// The shadow is always attached here; there is no option to leave it out.
	/// </summary>
	public int RequestPopupYesNoCancel(int typeID, string caption, string message, string btnAText, 
		string btnBText, string btnCText, string resultNotification)
	{
		//get new popupID
		popupGUID_Generator++;
		
		//are we STILL using MVP pattern?
		clPopup PopupInstanceScript = null;
		if (InstantiatePopupPrefab(typeID, ref PopupInstanceScript, -1) == false)
			return -1;
		
		//common config to all popuo types
		PopupInstanceScript.managerRef = this;
		PopupInstanceScript.popupType = typeID;
		PopupInstanceScript.popupID = popupGUID_Generator;
		PopupInstanceScript.resultNotificationName = resultNotification;
		
		PopupInstanceScript.autoDismiss = false;
		PopupInstanceScript.autoDismissTime = 0.0f;
		PopupInstanceScript.autoDismissElapsedTime = 0.0f;
		
		//set fields on script
		PopupInstanceScript.SetCaption(caption);
		PopupInstanceScript.SetMessage(message);
		
		PopupInstanceScript.SetButtonAText(btnAText);
		PopupInstanceScript.SetButtonANotification(NTF_BTN_A);
		
		PopupInstanceScript.SetButtonBText(btnBText);
		PopupInstanceScript.SetButtonBNotification(NTF_BTN_B);
		
		PopupInstanceScript.SetButtonCText(btnCText);
		PopupInstanceScript.SetButtonCNotification(NTF_BTN_C);
		
		
		//add shadow, we must add shadow before adding to list, for the sake of z order
		PopupInstanceScript.AttachShadow();
		
		//add to list
		popupList.Add(PopupInstanceScript);
		
		//return popupID
		return popupGUID_Generator;		
	}
	
	/// <summary>
	/// No caption, message or button texts are set; this prefab supplies its own, and all four
	/// buttons plus self cancel are wired.
	/// </summary>
	public int RequestPopupCoinPacks(int typeID, string resultNotification)
	{
		//get new popupID
		popupGUID_Generator++;
		
		//prototype build
		clPopup PopupInstanceScript = null;
		if (InstantiatePopupPrefab(typeID, ref PopupInstanceScript, -1) == false)
			return -1;
		
		//common config to all popuo types
		PopupInstanceScript.managerRef = this;
		PopupInstanceScript.popupType = typeID;
		PopupInstanceScript.popupID = popupGUID_Generator;
		PopupInstanceScript.resultNotificationName = resultNotification;
		
		PopupInstanceScript.autoDismiss = false;
		PopupInstanceScript.autoDismissTime = 0.0f;
		PopupInstanceScript.autoDismissElapsedTime = 0.0f;

		PopupInstanceScript.SetButtonANotification(NTF_BTN_A);
		PopupInstanceScript.SetButtonBNotification(NTF_BTN_B);
		PopupInstanceScript.SetButtonCNotification(NTF_BTN_C);
		PopupInstanceScript.SetButtonDNotification(NTF_BTN_D);
		PopupInstanceScript.SetButtonSelfCancelNotification(NTF_BTN_CANCEL);
		
		//add shadow
		PopupInstanceScript.AttachShadow();
		
		//add to list
		popupList.Add(PopupInstanceScript);
		
		//return popupID
		return popupGUID_Generator;
	}
    
	/// <summary>
	/// Auto dismiss is only stored on the popup; its timing is done by clPopup, not here.
	/// </summary>
	public int RequestPopupNoButtons(int typeID, string caption, string message, string resultNotification, bool autoDismiss = false, float autoDismissAfterElapsedTime = 0.0f)
	{
		//get new popupID
		popupGUID_Generator++;
    	
		//are we STILL using MVP pattern?
		clPopup PopupInstanceScript = null;
		if (InstantiatePopupPrefab(typeID, ref PopupInstanceScript, -1) == false)
			return -1;
		
		//common config to all popuo types
		PopupInstanceScript.managerRef = this;
		PopupInstanceScript.popupType = typeID;
		PopupInstanceScript.popupID = popupGUID_Generator;
		PopupInstanceScript.resultNotificationName = resultNotification;
		
		PopupInstanceScript.autoDismiss = autoDismiss;
		PopupInstanceScript.autoDismissTime = autoDismissAfterElapsedTime;
		PopupInstanceScript.autoDismissElapsedTime = 0.0f;
		
		//set fields on script
		PopupInstanceScript.SetCaption(caption);
		PopupInstanceScript.SetMessage(message);
		
		//add shadow
		PopupInstanceScript.AttachShadow();
		
		//add to list
		popupList.Add(PopupInstanceScript);
		
		//return popupID
		return popupGUID_Generator;		
	}
	
	/// <summary>
	/// Dismissing posts no result notification; only button presses do.
	/// </summary>
	public bool RequestDismissPopUp(int theID)
	{
		//debug paranoia: sometimes you will request dismiss a non existent popUp
		
		clPopup targetPopup = GetPopupInstanceByID(theID);
		
		//inval
		if (targetPopup == null)
		{	
			Debug.Log("WARNING: Attempt to dismiss inexistent popup with id: " + theID);
			return false;
		}

		return RemovePopupInstance(targetPopup);
	}
}
