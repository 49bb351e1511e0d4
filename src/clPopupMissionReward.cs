/*
 * Shows a mission reward popup whose OK button stays hidden for its first 0.75 s and whose first
 * press is handled locally. SetButtonANotification saves the manager's notification name and this
 * popup's id, then points the button at NTF_NEXT_MISSION_HIJACK. That handler sets
 * buttonRestoreFlag, and the next Update unsubscribes and puts the saved name and id back. Only a
 * later press reaches the manager, which posts the result and removes the popup.
 */
using UnityEngine;

public class clPopupMissionReward : clPopup
{	
	public TextMesh caption;
	public TextMesh message; 
	public clMenuTouchComponent buttonA;
	public TextMesh buttonAText;
	public TextMesh rewardAmountText;
    public Animator coverAnimator;

    public float elapsedTime;

	private string notificationBackUp;
	private string notificationHashBackup;
	private bool buttonRestoreFlag = false;
	bool showDebug=false;
    
    void Start()
	{ 
		buttonRestoreFlag = false;
		if (pivot == null  || caption == null || message == null || buttonA == null || buttonAText == null )
			Debug.Log("ERROR: Null components found on popup: " + this.gameObject.name);

        
        // The button stays hidden until Update calls Enable_Ok_Btn, so a press cannot arrive
        // before the popup has been on screen for 0.75 s.
        buttonA.gameObject.SetActive(false);
        elapsedTime = 0.0f;

        //localize        
        buttonAText.text = clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx];


		
		// Subscribed before SetButtonANotification runs again on later presses; Update
		// unsubscribes once buttonRestoreFlag is set, WillCleanup if the popup goes first.
		clNotificationCenter.AddObserver(this, "NTF_NEXT_MISSION_HIJACK");
		LoadNextMission();
		
		
	}
	
	public override void WillCleanup()
	{
		clNotificationCenter.RemoveObserver(this, "NTF_NEXT_MISSION_HIJACK");
	}

	public override void SetCaption(string captionString)
	{
	}
        
    public override void SetMessage(string textString)
	{
	    
	}
	
    public override void SetButtonAText(string textString)
	{
	    
	}
	
	/// <summary>
	/// The id text saved here, for example "4" for popupID 4, is what Update copies back onto the
	/// button when it restores it.
	/// </summary>
	public override void SetButtonANotification(string notificationName)
	{
		notificationBackUp = notificationName;
		
		notificationHashBackup = buttonA.touchNotificationHash = ""+popupID;
		buttonA.touchUpNotification = "NTF_NEXT_MISSION_HIJACK";
		
	}
    
    /// <summary>
    /// The restore check sits above the timer's early return because once the button is shown
    /// elapsedTime stays at -1 and the rest of Update is skipped.
    /// </summary>
    public void Update()
    { 
    	//check if we have to restore button behavior
    	if (buttonRestoreFlag)
    	{
			if (showDebug)
				Debug.Log("Mission Reward popup : Restoring button functionality");
			//remove observers and restore button behavior
			clNotificationCenter.RemoveObserver(this, "NTF_NEXT_MISSION_HIJACK");
			buttonA.touchUpNotification = notificationBackUp;
			buttonA.touchNotificationHash = notificationHashBackup;
    		buttonRestoreFlag = false;
    	}
    	
    	
        
        //check if we enable button or we are dying
        if (elapsedTime < 0.00f)
        	return;
        
    
        elapsedTime += Time.deltaTime;
        
        if (elapsedTime > 0.75f)
        {
        	Enable_Ok_Btn();
        	// A value of -1 marks the timer as finished: with 0.4 s frames elapsedTime goes 0.4,
        	// then 0.8, the button is shown at 0.8, and counting stops.
        	elapsedTime = -1.0f;
        }
        
    }
    
	public void Enable_Ok_Btn()
	{
		buttonA.gameObject.SetActive(true);
	}
     
    public void LoadNextMission()
	{
    }
    
    public void NTF_NEXT_MISSION_HIJACK()
	{
		if (showDebug)
			Debug.Log("Ok button pressed");
		
		LoadNextMission();
		// The button is not restored here but on the next Update, which unsubscribes and hands the
		// button back to the manager's notification.
		buttonRestoreFlag = true;
	}
	
	
	private void DeliverMissionReward(int currentMissionSlotID)
	{
    }
}
