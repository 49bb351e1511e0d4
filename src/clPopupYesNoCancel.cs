/*
 * A popup with a caption, a message and three buttons. The text overrides write the given string
 * into their TextMesh. Each notification setter gives a button the notification name to send on
 * touch-up, tagged with this popup's id.
 */
using UnityEngine;

public class clPopupYesNoCancel : clPopup
{
	public TextMesh caption;
	public TextMesh message;
	
	public clMenuTouchComponent buttonA;
	public TextMesh buttonAText;
	
	public clMenuTouchComponent buttonB;
	public TextMesh buttonBText;
	
	public clMenuTouchComponent buttonC;
	public TextMesh buttonCText;
	
	
	
	// Use this for initialization
	void Start ()
	{
		// Only logs the game object's name; nothing is disabled, and the setters below still use
		// these references directly.
		if(pivot == null
		|| caption == null
		|| message == null
		|| buttonA == null
		|| buttonAText == null
		|| buttonB == null
		|| buttonBText == null
		|| buttonC == null
		|| buttonCText == null)
		{
			Debug.Log("ERROR: Null components found on popup: "+gameObject.name);	
		}
	}
	
	
	public override void SetCaption(string captionString)
	{
		caption.text = captionString;
	}
	
	public override void SetMessage(string textString)
	{
		message.text = textString;
	}
	
	
	public override void SetButtonAText(string textString)
	{
		buttonAText.text = textString;	
	}
	
	public override void SetButtonANotification(string notificationName)
	{
		buttonA.touchUpNotification = notificationName;
		// The inherited popupID, as a string, goes out as the notification hash, so each press
		// carries the id of the popup it came from; buttons B and C are wired the same way.
		buttonA.touchNotificationHash = popupID.ToString();
	}
	
	
	public override void SetButtonBText(string textString)
	{
		buttonBText.text = textString;	
	}
	
	public override void SetButtonBNotification(string notificationName)
	{
		buttonB.touchUpNotification = notificationName;
		buttonB.touchNotificationHash = popupID.ToString();
	}
	
	
	public override void SetButtonCText(string textString)
	{
		buttonCText.text = textString;	
	}
	
	public override void SetButtonCNotification(string notificationName)
	{
		buttonC.touchUpNotification = notificationName;
		buttonC.touchNotificationHash = popupID.ToString();
	}
}
