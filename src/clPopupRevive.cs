/*
 * Runs the revive-or-game-over choice as a state machine driven by Update. Start subscribes to the
 * button and video-reward notifications and enters the entry wait; after 0.3 s both buttons take
 * input while a gauge counts down. Game over, a timeout, or a failed or incomplete video lead to
 * the final wait with a fail result, and a completed video leads there with success. Keep going
 * opens a spinner popup and requests a rewarded video, then waits only for notifications. After
 * 0.2 s in the final wait, it tells the game manager to revive or end the game and asks the popup
 * manager to dismiss this popup.
 */
using UnityEngine;

public class clPopupRevive : clPopup
{	
	//revive/gameover process states
	public const int REVIVE_STATE_INACTIVE = -1;
	/// <summary>
	/// Usual path: INACTIVE, then WAIT_ENTER, then WAIT_INPUT, then FINAL_WAIT either directly or
	/// through WAIT_VIDEO_OUTCOME, and back to INACTIVE at the end.
	/// </summary>
	public const int REVIVE_STATE_WAIT_ENTER = 0;
	public const int REVIVE_STATE_WAIT_INPUT = 1;
	public const int REVIVE_STATE_WAIT_VIDEO_OUTCOME = 2;
	public const int REVIVE_STATE_FINAL_WAIT = 3;
	
	//revive/gameover final result
	public const int REVIVE_RESULT_SUCESS = 0;
	public const int REVIVE_RESULT_FAIL = 1;
	
	public TextMesh caption;
	public TextMesh message; 
	/// <summary>
	/// Holds the spinner popup's id; 0 means none is open. Values below 1 are ignored, which also
	/// covers the -1 the manager returns when the spinner could not be created.
	/// </summary>
	private int videoRewardWaitPopup_ID;
	
	//controlable in editor
	[Header("Revive")]
	public int reviveProcessState;
	public float reviveElapsedTime;
	public int reviveResult; 
	public clMenuTouchComponent tcBtnGameOver;
	public clMenuTouchComponent tcBtnKeepGoing;
	public clMenuGauge reviveGauge;
	/// <summary>
	/// Remaining decision time as a gauge fraction: it starts at 1.0 and loses 0.33 per second, so
	/// it reaches 0 after about 1.0 / 0.33 ≈ 3.03 s.
	/// </summary>
	public float reviveTimeOut;

	
	void Start()
	{ 
		if (pivot == null  || caption == null || message == null)
		    Debug.Log("ERROR: Null components found on popup: " + this.gameObject.name);
			
		//start disabled, enable at fade 
		reviveProcessState = REVIVE_STATE_INACTIVE;
		reviveElapsedTime = 0.0f;
		
		// Input stays off until the 0.3 s entry wait in Update ends.
		tcBtnGameOver.SetInputEnabled(false);
		tcBtnKeepGoing.SetInputEnabled(false);

		//required notifications
		clNotificationCenter.AddObserver(this, "NTF_VIDEO_REWARD_SHOWN");
		clNotificationCenter.AddObserver(this, "NTF_VIDEO_REWARD_COMPLETE");
		clNotificationCenter.AddObserver(this, "NTF_VIDEO_REWARD_INCOMPLETE");
		clNotificationCenter.AddObserver(this, "NTF_VIDEO_REWARD_FAILED");
		clNotificationCenter.AddObserver(this, "NTF_BTN_REVIVE");
		clNotificationCenter.AddObserver(this, "NTF_BTN_GAMEOVER");
		
		// The state was just forced to INACTIVE because StartReviveProcess only starts from that
		// state; any value set in the inspector is overwritten.
		StartReviveProcess();
	}

	public override void WillCleanup()
	{
		// Runs the base class's cleanup before this popup's own six notifications are
		// unsubscribed.
		base.WillCleanup();
		
		//unregister
		clNotificationCenter.RemoveObserver(this, "NTF_VIDEO_REWARD_SHOWN");
		clNotificationCenter.RemoveObserver(this, "NTF_VIDEO_REWARD_COMPLETE");
		clNotificationCenter.RemoveObserver(this, "NTF_VIDEO_REWARD_INCOMPLETE");
		clNotificationCenter.RemoveObserver(this, "NTF_VIDEO_REWARD_FAILED");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_REVIVE");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_GAMEOVER");
	}
	
	public override void SetCaption(string captionString)
	{
	}
        
    public override void SetMessage(string textString)
	{
	}
	
	
	//#################################################//
	// revive process
	//#################################################//
    private void Update()
    {
		switch(reviveProcessState)
		{
			//waiting enter
			case REVIVE_STATE_WAIT_ENTER:
			{
				// Counts time since the process started; the buttons wake after 0.3 s.
				reviveElapsedTime += Time.deltaTime;

				if (reviveElapsedTime > 0.3f)
				{
					//enable input
					tcBtnKeepGoing.SetInputEnabled(true);
					tcBtnGameOver.SetInputEnabled(true);
					
					reviveElapsedTime = 0.0f;
					reviveProcessState = REVIVE_STATE_WAIT_INPUT;
				}
			}	
			break;
			
			//waiting player input
			case REVIVE_STATE_WAIT_INPUT:
			{
				//decrease
				reviveTimeOut -= 0.33f * Time.deltaTime;
				
				// Timing out counts as choosing game over: input is shut and the fail result goes
				// through the same 0.2 s final wait.
				if (reviveTimeOut <= 0.0f)
				{
					//bye!
					reviveTimeOut = 0.0f;
					
					
					//disable input
					tcBtnGameOver.SetInputEnabled(false);
					tcBtnKeepGoing.SetInputEnabled(false);
					
					//timeout!
					reviveResult = REVIVE_RESULT_FAIL;
					reviveElapsedTime = 0.0f;
					reviveProcessState = REVIVE_STATE_FINAL_WAIT;
				}
			
				//update back UI
				reviveGauge.SetValue(reviveTimeOut);
			}
			break;
			
			//waiting video ad feedback
			case REVIVE_STATE_WAIT_VIDEO_OUTCOME:
			{
				//do nothing, wait for rx notification 
			}
			// Nothing changes here; only the video-reward notifications move the state on.
			break;
			
			case REVIVE_STATE_FINAL_WAIT:
			{
				reviveElapsedTime += Time.deltaTime;
				
				// The 0.2 s delay runs the same way for success and failure, then ends the process
				// once.
				if (reviveElapsedTime > 0.2f)
				{
					//FINISH
					if (reviveResult == REVIVE_RESULT_SUCESS)
					{	
						//revive
						clGameRefs.pGameManager.mEventPlayerRevive();
					}
					else
					{
						//game over
						clGameRefs.pGameManager.mEventPlayerGameOver();
					}
		
					//kill
					reviveProcessState = REVIVE_STATE_INACTIVE;
					// The state is set to INACTIVE before the dismiss request so later Update
					// calls do nothing if the object lives until Unity destroys it at the end of
					// the frame.
					clGameRefs.pMenuManager.pScript.pPopupManager.RequestDismissPopUp(popupID);
				}
			}
			break;
		}
	}
	
    public bool StartReviveProcess()
	{		
    	// Returns false and changes nothing while a process is running, so a second call cannot
    	// reset the timer.
    	if (reviveProcessState == REVIVE_STATE_INACTIVE)
    	{
    		//setup
    		reviveTimeOut = 1.0f;
    		reviveGauge.SetValue(reviveTimeOut);
			reviveElapsedTime = 0.0f;
	
    		//change process state
    		reviveProcessState = REVIVE_STATE_WAIT_ENTER;
    		return true;
    	}
    	else
		{
    		Debug.Log("Can't start revive process??!?");
			return false;
		}
    }
	

	//tell everyone they should be kiiled
	public void NTF_BTN_GAMEOVER()
	{
		//disable input
		tcBtnGameOver.SetInputEnabled(false);
		tcBtnKeepGoing.SetInputEnabled(false);
		
		//feedback result
		reviveElapsedTime = 0.0f;
		reviveResult = REVIVE_RESULT_FAIL;		
		// The final wait applies the fail result and then dismisses this popup.
		reviveProcessState = REVIVE_STATE_FINAL_WAIT;
	}

	
	//#################################################//
	// video ad feedback       
	//#################################################//
	public void KillVideoRewardPopup()
	{
		// Skips the dismiss request when no spinner was opened or it was already closed.
		if (videoRewardWaitPopup_ID < 1)
			return;
		
		//should we use the return? - wont kill the ad, its just a manager thing...
		clGameRefs.pMenuManager.pScript.pPopupManager.RequestDismissPopUp(videoRewardWaitPopup_ID);
		
		//pop
		videoRewardWaitPopup_ID = 0;
	}
	
	/// <summary>
	/// The spinner gets an empty result notification name, so the manager posts no result when it
	/// closes.
	/// </summary>
	public void NTF_BTN_REVIVE()
	{
		//create a waiting popup
		videoRewardWaitPopup_ID = clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupNoButtons(
			clPopupManager.POPUP_ID_NO_BUTTONS_SPINNER, "", 
			clLocStrings.cLST_POPUP_MSG_PLEASE_WAIT[clGameData.pLocalization.pLanguageIdx], "", false, 0.0f);

		//disable input
		tcBtnGameOver.SetInputEnabled(false);
		tcBtnKeepGoing.SetInputEnabled(false);

		//change process state
		reviveProcessState = REVIVE_STATE_WAIT_VIDEO_OUTCOME;
		
		//request video reward show
		clGameRefs.pAdManager.mShowVideoReward();
	}
	
	/// <summary>
	/// Only removes the spinner; the state stays WAIT_VIDEO_OUTCOME until a completion, incomplete
	/// or failure notification arrives.
	/// </summary>
	public void NTF_VIDEO_REWARD_SHOWN()
	{
		//overlay popup anime starts before
		//feedback quickly
		KillVideoRewardPopup();
		
	}
	
	/// <summary>
	/// A completed video is the only path here that sets the success result.
	/// </summary>
	public void NTF_VIDEO_REWARD_COMPLETE()
	{
		//feedback result
		reviveResult = REVIVE_RESULT_SUCESS;	
		reviveElapsedTime = 0.0f;	
		reviveProcessState = REVIVE_STATE_FINAL_WAIT;
	}
	
	/// <summary>
	/// On failure, the spinner is closed first, then the process ends as game over.
	/// </summary>
	public void NTF_VIDEO_REWARD_FAILED()
	{
		//kill popup
		KillVideoRewardPopup();
		
		//feedback quickly result
		reviveResult = REVIVE_RESULT_FAIL;	
		reviveElapsedTime = 0.0f;		
		reviveProcessState = REVIVE_STATE_FINAL_WAIT;
	}

	/// <summary>
	/// An incomplete video counts as a failure.
	/// </summary>
	public void NTF_VIDEO_REWARD_INCOMPLETE()
	{
		//wait quick for kill...
		reviveResult = REVIVE_RESULT_FAIL;	
		reviveElapsedTime = 0.0f;		
		reviveProcessState = REVIVE_STATE_FINAL_WAIT;
	}
}
