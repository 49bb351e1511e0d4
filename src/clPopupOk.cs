/*
 * Shows a caption, a message and one button whose label and press notification the manager sets.
 * The press carries this popup's id, so the manager can find and close it.
 */
using UnityEngine;

public class clPopupOk : clPopup
{	
	public TextMesh caption;
	public TextMesh message; 
	public clMenuTouchComponent buttonA;
	public TextMesh buttonAText;
		
	void Start()
	{ 
		if (pivot == null  || caption == null || message == null || buttonA == null || buttonAText == null)
		    Debug.Log("ERROR: Null components found on popup: " + this.gameObject.name);		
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
		// Sends popupID as text, for example 5 becomes "5", the form the manager's handlers turn
		// back into an int.
		buttonA.touchNotificationHash = ""+popupID;
	}
}
