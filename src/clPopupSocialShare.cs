/*
 * Shows share buttons whose notifications this popup handles itself. Start subscribes to five
 * share notifications and WillCleanup unsubscribes the same five. Each handler logs a label; the
 * Facebook one also calls clAndroidTools.mCallFacebook. Text from the manager is ignored, and only
 * button A is wired back to the manager, tagged with this popup's id.
 */
using UnityEngine;

public class clPopupSocialShare : clPopup
{

	public clMenuTouchComponent buttonA;
	public Texture2D shareImage;

	void Start()
	{
		if (pivot == null)
			Debug.Log("ERROR: Null components found on popup: " + this.gameObject.name);

		clNotificationCenter.AddObserver(this, "NTF_POP_SHARE_FREE_GAMES");
		clNotificationCenter.AddObserver(this, "NTF_POP_SHARE_GOOGLE_PLUS");
		clNotificationCenter.AddObserver(this, "NTF_POP_SHARE_FACEBOOK");
		clNotificationCenter.AddObserver(this, "NTF_POP_SHARE_TWITTER");
		clNotificationCenter.AddObserver(this, "NTF_POP_SHARE_FRIENDS");
	}

	public override void WillCleanup(){
		clNotificationCenter.RemoveObserver(this, "NTF_POP_SHARE_FREE_GAMES");
		clNotificationCenter.RemoveObserver(this, "NTF_POP_SHARE_GOOGLE_PLUS");
		clNotificationCenter.RemoveObserver(this, "NTF_POP_SHARE_FACEBOOK");
		clNotificationCenter.RemoveObserver(this, "NTF_POP_SHARE_TWITTER");
		clNotificationCenter.RemoveObserver(this, "NTF_POP_SHARE_FRIENDS");
	}

	public override void SetCaption (string captionString)
	{
		//since here are no captions anymore
	}

	public override void SetMessage (string textString)
	{
		//since there are no text messages anymore
	}

	public override void SetButtonAText (string textString)
	{
		//since there is no button text anymore
	}

	public override void SetButtonANotification (string notificationName)
	{
		buttonA.touchUpNotification = notificationName;
		
		// The popup id as text, for example "9", lets the manager's handler find this popup in its
		// list and remove it.
		buttonA.touchNotificationHash = "" + popupID;
	}

	public void NTF_POP_SHARE_FREE_GAMES()
	{
		Debug.Log("FREE GAMES"); 
	}


	public void NTF_POP_SHARE_GOOGLE_PLUS()
	{
		Debug.Log("G+");
	}


	public void NTF_POP_SHARE_FACEBOOK()
	{
		Debug.Log("FACEBOOK");
		// The only share handler here that does more than log.
		clAndroidTools.mCallFacebook();
	}


	public void NTF_POP_SHARE_TWITTER()
	{
		Debug.Log("TWITTER");
	}


	public void NTF_POP_SHARE_FRIENDS()
	{
		Debug.Log("SHARE");
	}
}
