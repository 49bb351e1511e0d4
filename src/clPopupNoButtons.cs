/*
 * Shows only a caption and a message, which the manager sets through SetCaption and SetMessage;
 * Start just logs if a reference is missing.
 */
using UnityEngine;

public class clPopupNoButtons : clPopup
{	
	public TextMesh caption;
	public TextMesh message; 
	
	void Start()
	{ 
		if (pivot == null  || caption == null || message == null)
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
}
