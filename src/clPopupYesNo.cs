using UnityEngine;

/// <summary>
/// Shows a caption, a message and two buttons whose labels and press notifications the manager
/// sets. Both buttons carry the same popup id; only the notification name tells the manager which
/// button was pressed.
/// </summary>
public class clPopupYesNo : clPopup
{	
	public TextMesh caption;
	public TextMesh message; 
	public clMenuTouchComponent buttonA;
	public TextMesh buttonAText;
	public clMenuTouchComponent buttonB; 
	public TextMesh buttonBText;
		
	void Start()
	{ 
		if (pivot == null  || caption == null || message == null || buttonA == null || buttonAText == null || buttonB == null || buttonBText == null)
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
		// The id is written as decimal text, for example 3 becomes "3", matching what the
		// manager's handlers convert back.
		buttonA.touchNotificationHash = ""+popupID;
	}

	public override void SetButtonBText(string textString)
	{
		buttonBText.text = textString;
	}
	
	public override void SetButtonBNotification(string notificationName)
	{
		buttonB.touchUpNotification = notificationName;
		// Uses the same id as button A, so the notification name the manager passes here is the
		// only thing that tells the two buttons apart.
		buttonB.touchNotificationHash = ""+popupID;
	}

}
