/*
 * Runs the game-over menu. On Start it saves the profile and reads the level score, best score and
 * shop token count; Update then counts each nonzero value up, one field at a time, before going
 * idle and calling PlayMusic after a 1.5 s delay. Buttons stay disabled until the menu manager is
 * idle and no press is held. Handlers registered in RegisterObservers drive navigation, rating and
 * a video-reward deal: ActivateDeal picks and shows a deal, NTF_BTN_DEAL opens a spinner and
 * starts the video, and the video callbacks dismiss the spinner, grant ammo and queue a reward
 * popup for the next Update.
 */
using UnityEngine;


public class clSubGameOver : clSubMenu
{
	/// <summary>
	/// Indices into pDataDesc, pDataValues and the two int buffers; both inspector arrays need at
	/// least DATA_FIELD_COUNT entries.
	/// </summary>
	public const int DV_LEVEL_SCORE = 0;
	public const int DV_TOTAL_SCORE = 1;
	public const int DV_TOTAL_STARS = 2;
	public const int DATA_FIELD_COUNT = 3;
	
	
	public TextMesh txtLocTitle;
	public TextMesh txtLocBtnRewardStars;
	public TextMesh[] pDataDesc;
	public TextMesh[] pDataValues;
	
	
	
	
	
	/// <summary>
	/// STATE_WAIT_STOP_MOVING advances with currentState++, so STATE_SETUP_NEXT_BANG_FIELD must
	/// stay exactly one above it.
	/// </summary>
	private const int STATE_WAIT_STOP_MOVING = 0; 
	private const int STATE_SETUP_NEXT_BANG_FIELD = 1; 
	private const int STATE_BANG_FIELD = 2;
	private const int STATE_BANG_OVER = 30;
	private const int STATE_IDLE = 40 ; 
	
	private stScore pScore;
	
	/// <summary>
	/// Read in Start as the starting count for the tokens field, which then counts up to the
	/// current token count.
	/// </summary>
	public static int oldStarCount;
	
	public int currentState;
	public int currentFieldIndex;
	
	/// <summary>
	/// Each field counts up in about five steps, at most one step per frame, spaced more than 0.016
	/// s apart.
	/// </summary>
	private const int INCREMENT_STEPS_PER_FIELD = 5;
	private const float INCREMENT_DELAY_PER_STEP = 0.016f;
	private int[] dataTargetValues;
	private int[] dataBufferValues;
	private int currentFieldIncrementAmmount;
	private float incrementElapsedTime;
	private bool soundCounterFlipState;
	private float elapsedTime;
	
	public clMenuPositionComponent pMainPivot;
	public Transform dataPivotTransform;
	public Transform currencyPivot;
	
	public SpriteRenderer currencySprite;
	
	/// <summary>
	/// Id of the spinner popup opened by NTF_BTN_DEAL; zero means none is open.
	/// </summary>
	private int popupIncentivised_ID;
	public clMenuColorFader tapToRestartFader;
	public clMenuTouchComponent[] buttonsToActivateArray;
	
	public bool hasEnabledButton;
	
	public bool willActivateVideoReward;
	
	public Transform btnTapToRetry;
	
	public GameObject dealPivot;
	public TextMesh dealName;
	public TextMesh dealDesc;
	public SpriteRenderer dealIco;
	
	/// <summary>
	/// Counts up in STATE_IDLE until PlayMusic fires, then is set to -1 so it fires only once.
	/// </summary>
	private float playMusicDelayElapsedTime;
	
	/// <summary>
	/// Set by NTF_VIDEO_REWARD_COMPLETE and consumed by the next Update, which shows the reward
	/// popup.
	/// </summary>
	private bool pShowPopup;
	
	
	
	// Use this for initialization
	void Start ()
	{
		dealPivot.SetActive(false);
		hasEnabledButton = false;
		for(int i=0; i<buttonsToActivateArray.Length; i++)
		{
			buttonsToActivateArray[i].SetInputEnabled(false);
		}
		
		
		txtLocBtnRewardStars.text = clLocStrings.cLST_SUB_GAME_OVER_FREE[clGameData.pLocalization.pLanguageIdx];
		
		pDataDesc[DV_LEVEL_SCORE].text = clLocStrings.cLST_SUB_GAME_OVER_DESC_SCORE[clGameData.pLocalization.pLanguageIdx];
		pDataDesc[DV_TOTAL_SCORE].text = clLocStrings.cLST_SUB_GAME_OVER_DESC_BEST[clGameData.pLocalization.pLanguageIdx];
		elapsedTime = 0.0f;
		
		dataTargetValues = new int[DATA_FIELD_COUNT];
		dataBufferValues = new int[DATA_FIELD_COUNT];
		// The profile is saved before the scores are read back from it.
		clGameRefs.pProfileManager.mSaveData();		

		// Passing ref fields of the pScore struct field writes the results straight into it.
		clGameRefs.pProfileManager.mGetScore(ref pScore.pPrevious, ref pScore.pCurrent, ref pScore.pBest, ref pScore.pNewBest);
		
		dataTargetValues[DV_LEVEL_SCORE] = pScore.pCurrent;
		dataTargetValues[DV_TOTAL_SCORE] = pScore.pBest;
		dataTargetValues[DV_TOTAL_STARS] = clGameRefs.pProfileManager.mGetShopTokens();
		
		// Zeroes every buffer and label first. The level score then counts up from 0, while the
		// two fields below get their own starting values.
		ResetValueFields();
		// On a new best, the best field starts at pPrevious and counts up to pBest. Otherwise it
		// already equals its target, so its first step clamps and ends it.
		if(pScore.pNewBest)
		{
			dataBufferValues[DV_TOTAL_SCORE] = pScore.pPrevious;	
			pDataValues[DV_TOTAL_SCORE].text = clAuxFunctions.mFormatValue(pScore.pPrevious);
		}
		else
		{
			dataBufferValues[DV_TOTAL_SCORE] = pScore.pBest;	
			pDataValues[DV_TOTAL_SCORE].text = clAuxFunctions.mFormatValue(pScore.pBest);
		}
		
		dataBufferValues[DV_TOTAL_STARS] = oldStarCount;
		pDataValues[DV_TOTAL_STARS].text = clAuxFunctions.mFormatValue(oldStarCount) + " x";
		currentState = STATE_WAIT_STOP_MOVING;
		// Shows the deal panel only if a video reward is loaded; Start hid it above.
		ActivateDeal();
		playMusicDelayElapsedTime = 0.0f;
	}
	
	
	
	
	public static void PlayMusic()
	{
	}
	
	
	
	
	
	
	private void ResetValueFields() 
	{
		for(int i=0; i<DATA_FIELD_COUNT; i++)
		{
			dataBufferValues[i] = 0;	
			pDataValues[i].text = dataBufferValues[i].ToString();
		}
	}
	
	
	
	// Update is called once per frame
	void Update ()
	{
		switch(currentState)
		{
		case STATE_WAIT_STOP_MOVING:
			if(pMainPivot.IsIdle())
			{
				// Starts at -1 because the setup state pre-increments before looking at field 0.
				currentFieldIndex = -1;
				currentState++;
			}
			break;
			
		case STATE_SETUP_NEXT_BANG_FIELD:
			
			++currentFieldIndex;
			
			// Searches forward for the next field with a nonzero target. Zero fields are skipped
			// and keep whatever Start wrote into them. The counter caps the loop at 500 passes
			// with a warning.
			int safeNet = 0;
			for(;;)
			{
				++safeNet;
				if(currentFieldIndex >= DATA_FIELD_COUNT)
				{
					break;
				}
				
				if(dataTargetValues[ currentFieldIndex ] != 0)
				{
					break;
				}
				
				++currentFieldIndex;
				
				if(safeNet > 500) 
				{
					Debug.Log("WARNING: Loop prevent trigger! Something is wrong...");
					break;
				}
			}
			
			
			
			// An index past the last field means every field is done.
			if(currentFieldIndex < DATA_FIELD_COUNT)
			{
				if(pDataDesc[currentFieldIndex] != null)
				{
					clMenuScaler scaler = pDataDesc[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
					if(scaler != null) 
					{
						scaler.ScaleIn();
					}
				}
				
				if(pDataValues[currentFieldIndex] != null)
				{
					clMenuScaler scaler = pDataValues[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
					if(scaler != null) 
					{
						scaler.ScaleIn();
					}
				}
				
				
				// Step size is a fifth of the target, at least 1. Target 1234: steps of 246 give
				// 246, 492, 738, 984, 1230, then 1476 clamps to 1234, six steps. Target 3: 3/5 is
				// 0, raised to 1, so three steps.
				currentFieldIncrementAmmount = dataTargetValues[currentFieldIndex] / INCREMENT_STEPS_PER_FIELD;
				if(currentFieldIncrementAmmount <= 0)
				{
					currentFieldIncrementAmmount = 1;
				}
				incrementElapsedTime = 0.0f;
				currentState = STATE_BANG_FIELD;
			}
			else
			{
				currentState = STATE_BANG_OVER;
			}
			break;
			
		case STATE_BANG_FIELD:
			incrementElapsedTime += Time.deltaTime;
			if(incrementElapsedTime > INCREMENT_DELAY_PER_STEP)
			{
				soundCounterFlipState = !soundCounterFlipState;
				incrementElapsedTime = 0.0f;
				dataBufferValues[currentFieldIndex] += currentFieldIncrementAmmount;
				// Overshoot is clamped, the labels shrink back, and control returns to the setup
				// state for the next field; the text below still shows the clamped value this
				// frame.
				if(dataBufferValues[currentFieldIndex] >= dataTargetValues[currentFieldIndex])
				{
					dataBufferValues[currentFieldIndex] = dataTargetValues[currentFieldIndex];
					if(pDataDesc[currentFieldIndex] != null)
					{
						clMenuScaler scaler = pDataDesc[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
						if(scaler != null) 
						{
							scaler.ScaleOut();
						}
					}
					
					if(pDataValues[currentFieldIndex] != null)
					{
						clMenuScaler scaler = pDataValues[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
						if(scaler != null) 
						{
							scaler.SetScaledOut();
						}
					}
					
					currentState = STATE_SETUP_NEXT_BANG_FIELD;
				}
				
				// Uses the same suffixed format Start used for the tokens field.
				if(currentFieldIndex == DV_TOTAL_STARS)
				{
					pDataValues[currentFieldIndex].text = clAuxFunctions.mFormatValue(dataBufferValues[currentFieldIndex]) + " x";
				}
				else
				{
					pDataValues[currentFieldIndex].text = clAuxFunctions.mFormatValue(dataBufferValues[currentFieldIndex]);
				}
			}
			break;
		
		case STATE_BANG_OVER:
			currentState = STATE_IDLE;
			break;
			
		case STATE_IDLE:
			// A negative value marks the music as started: 1.5 s after reaching idle PlayMusic
			// runs once, then the timer parks at -1.
			if(playMusicDelayElapsedTime >= 0.0f)
			{
				playMusicDelayElapsedTime += Time.deltaTime;
				if(playMusicDelayElapsedTime > 1.5f)
				{
					playMusicDelayElapsedTime = -1.0f;	
					PlayMusic();
				}
			}
			break;
		}
		
		
		
		// Buttons are enabled once, on the first frame the menu manager is idle and no mouse
		// button (desktop only) or touch is held, so a press already in progress does not reach
		// them.
		if(!hasEnabledButton && clGameRefs.pMenuManager.pScript.IsMenuIdle())
		{
			bool touchInput = false;
	    	// Check Standalone input(e.g. mouse )
			if(SystemInfo.deviceType == DeviceType.Desktop && Input.GetButton("Fire1"))
			{
				touchInput = true;
			}
	    	// Check input from all touches ( if any )
			if(Input.touchCount > 0 )
			{
				touchInput = true;
			}
			
			if(!touchInput)
			{
				for(int i=0; i<buttonsToActivateArray.Length; i++)
				{
					buttonsToActivateArray[i].SetInputEnabled(true);
				}
				hasEnabledButton = true;
			}
		}
		
		if(pShowPopup)
		{
			pShowPopup = false;
			mShowPopUpRewardCompleted();
		}
	}
	
	
	/// <summary>
	/// Springing in attaches a fresh shadow; springing out fades it.
	/// </summary>
	public override void SpringInComponents()
	{
		pMainPivot.SpringToShowingPosition();
		AttachShadow();
	}
	
	public override void SpringOutComponents()
	{
		pMainPivot.SpringToHiddenPosition();
		RemoveShadow();
	}
	
	/// <summary>
	/// Each name registered here matches a public NTF_ method below, and UnRegisterObservers
	/// removes the same set; keep both lists in step when adding a handler.
	/// </summary>
	public override void RegisterObservers()
	{
		base.RegisterObservers();
		clNotificationCenter.AddObserver(this, "NTF_GO_MENU_BTN");
		clNotificationCenter.AddObserver(this, "NTF_TRY_AGAIN_BTN");
		clNotificationCenter.AddObserver(this, "NTF_GAME_CENTER");
		clNotificationCenter.AddObserver(this, "NTF_RATE");
		
		clNotificationCenter.AddObserver(this, "NTF_VIDEO_REWARD_SHOWN");
		clNotificationCenter.AddObserver(this, "NTF_VIDEO_REWARD_COMPLETE");
		clNotificationCenter.AddObserver(this, "NTF_VIDEO_REWARD_INCOMPLETE");
		clNotificationCenter.AddObserver(this, "NTF_VIDEO_REWARD_FAILED");
		
		clNotificationCenter.AddObserver(this, "NTF_RESTOREDATAPIVOTS");
		
		clNotificationCenter.AddObserver(this, "NTF_FACE_LIKE");
		
		clNotificationCenter.AddObserver(this, "NTF_BTN_DEAL");
		
		clNotificationCenter.AddObserver(this, "NTF_ACTIVATE_DEAL");
	}
	
	public override void UnRegisterObservers()
	{
		base.UnRegisterObservers();
		clNotificationCenter.RemoveObserver(this,"NTF_GO_MENU_BTN");
		clNotificationCenter.RemoveObserver(this,"NTF_TRY_AGAIN_BTN");
		clNotificationCenter.RemoveObserver(this,"NTF_GAME_CENTER");
		clNotificationCenter.RemoveObserver(this,"NTF_RATE");
		
		clNotificationCenter.RemoveObserver(this, "NTF_VIDEO_REWARD_SHOWN");
		clNotificationCenter.RemoveObserver(this, "NTF_VIDEO_REWARD_COMPLETE");
		clNotificationCenter.RemoveObserver(this, "NTF_VIDEO_REWARD_INCOMPLETE");
		clNotificationCenter.RemoveObserver(this, "NTF_VIDEO_REWARD_FAILED");
		
		clNotificationCenter.RemoveObserver(this, "NTF_RESTOREDATAPIVOTS");
		
		clNotificationCenter.RemoveObserver(this, "NTF_FACE_LIKE");
		
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_DEAL");
		
		clNotificationCenter.RemoveObserver(this, "NTF_ACTIVATE_DEAL");
	}
	
	public void NTF_RESTOREDATAPIVOTS()
	{
		currencyPivot.gameObject.SetActive(true);
		dataPivotTransform.gameObject.SetActive(true);
	}
	
	
	
	/// <summary>
	/// Skips the count-up: it moves to STATE_IDLE, which also starts the music delay, shrinks every
	/// label and writes each final target value. It does nothing if already idle, so repeated calls
	/// are harmless.
	/// </summary>
	private void CutTheCrap()
	{
		if(currentState != STATE_IDLE)
		{
			currentState = STATE_IDLE;
			for(int i=0; i<DATA_FIELD_COUNT; i++)
			{
				if(pDataDesc[i] != null)
				{
					clMenuScaler scaler = pDataDesc[i].gameObject.GetComponent<clMenuScaler>();
					if(scaler != null) 
					{
						scaler.ScaleOut();
					}
				}
				
				if(pDataValues[i] != null)
				{
					clMenuScaler scaler = pDataValues[i].gameObject.GetComponent<clMenuScaler>();
					if(scaler != null) 
					{
						scaler.SetScaledOut();
					}
				}
				// The tokens field keeps the " x" suffix of its count-up format after a skip.
				pDataValues[i].text = clAuxFunctions.mFormatValue(dataTargetValues[i]) + ((i == DV_TOTAL_STARS) ? " x" : "");
			}
		}
	}
	
	
	
	private void SetDataPivotCenterScreen()
	{
		dataPivotTransform.localPosition = new Vector3(dataPivotTransform.localPosition.x, 1.14f, dataPivotTransform.localPosition.z);
	}
	
	/// <summary>
	/// Writes the profile's current shop token count straight into the tokens field, bypassing the
	/// count-up.
	/// </summary>
	private void UpdatePlayerCurrency()
	{
		pDataValues[DV_TOTAL_STARS].text = clAuxFunctions.mFormatValue(clGameRefs.pProfileManager.mGetShopTokens());
	}
	
	
	
	/// <summary>
	/// Dismisses the spinner only for a positive id and always resets it to 0, so repeated calls do
	/// nothing more.
	/// </summary>
	public void KillIncentivisedPopup()
	{
		if(popupIncentivised_ID > 0)
		{
			clGameRefs.pMenuManager.pScript.pPopupManager.RequestDismissPopUp(popupIncentivised_ID);
		}
		
		popupIncentivised_ID = 0;
	}
	
	
	
	/// <summary>
	/// Navigation handlers skip any count-up first so the values are final, then hand off to the
	/// menu and game managers.
	/// </summary>
	public void NTF_GO_MENU_BTN()
	{
		CutTheCrap();
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
		clGameRefs.pGameManager.mEventGameOverBtMainMenu();
	}
	
	public void NTF_TRY_AGAIN_BTN()
	{
		CutTheCrap();
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
		clGameRefs.pGameManager.mEventGameOverBtPlayAgain();
	}
	
	public void NTF_GAME_CENTER()
	{
		CutTheCrap();
		clGameCenterWrapper.pInstance.mShowLeaderboard();
	}
	
	
	public void NTF_RATE()
	{
		Application.OpenURL("market://details?id=com.example.app");
		clGameRefs.pProfileManager.mSetRate(1);	
	}
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Returns early, after the warning popup, when ValidateInternetWithWarningPopup reports no
	/// connection.
	/// </summary>
	public void NTF_FACE_LIKE()
	{
		if(!clSubMain.ValidateInternetWithWarningPopup())
		{
			return;	
		}
		clAndroidTools.mCallFacebook();
	}
	
	
	
	
	
	
	
	
	/// <summary>
	/// Without a loaded video reward the deal panel is left as it was. GetNextDeal is called before
	/// clDeal.lastDealIndex is read, and NTF_VIDEO_REWARD_COMPLETE later reads that same index to
	/// choose the reward.
	/// </summary>
	public void ActivateDeal()
	{
		if(!clGameRefs.pAdManager.mIsVideoRewardLoaded())
		{
			return;	
		}
		
		clDeal.instance.GetNextDeal();
		
		int index = clDeal.lastDealIndex;
		
		dealName.text = clDeal.instance.deals[index].dealName;
		dealDesc.text = clDeal.instance.deals[index].dealDesc;
		dealIco.sprite = clDeal.instance.deals[index].dealIco;
		
		dealPivot.SetActive(true);
	}
	
	public void NTF_ACTIVATE_DEAL()
	{
		ActivateDeal();
	}
	
	
	/// <summary>
	/// Hides the deal and opens a no-button spinner popup whose id is kept for
	/// KillIncentivisedPopup, then starts the video.
	/// </summary>
	public void NTF_BTN_DEAL()
	{
		CutTheCrap();
		dealPivot.SetActive(false);
		popupIncentivised_ID = clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupNoButtons(clPopupManager.POPUP_ID_NO_BUTTONS_SPINNER, string.Empty, clLocStrings.cLST_POPUP_MSG_PLEASE_WAIT[clGameData.pLocalization.pLanguageIdx], string.Empty, false, 0.0f);
		clGameRefs.pAdManager.mShowVideoReward();
	}
	
	
	
	public void NTF_VIDEO_REWARD_SHOWN()
	{
		KillIncentivisedPopup();
	}
	
	/// <summary>
	/// Picks the popup text by deal type; the counts must match the ammo granted in
	/// NTF_VIDEO_REWARD_COMPLETE. Any other type shows nothing.
	/// </summary>
	private void mShowPopUpRewardCompleted()
	{
		switch(clSubMain.extraType)
		{
			case clDeal.cDEAL_SHOTGUN:{
				clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, "Congratulations!", "You got 25 shotgun shells\nfor your next game!", "OK", string.Empty, true);
			}break;
			
			case clDeal.cDEAL_RPG:{
				clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, "Congratulations!", "You got 5 rpg shots\nfor your next game!", "OK", string.Empty, true);
			}break;
			
			case clDeal.cDEAL_MACHINEGUN:{
				clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, "Congratulations!", "You got 100 bullets\nfor your next game!", "OK", string.Empty, true);
			}break;
		}
	}
	
	/// <summary>
	/// Grants ammo for the last shown deal (cWEAPON_SHOTGUN 25, cWEAPON_RPG 5, cWEAPON_RIFFLE 100).
	/// It then stores the product id in clSubMain.extraType for the main menu's extra pivot and
	/// flags the popup for Update. Unknown product ids grant nothing.
	/// </summary>
	public void NTF_VIDEO_REWARD_COMPLETE()
	{
		int index = clDeal.lastDealIndex;
		switch(clDeal.instance.deals[index].productID)
		{
			case clDeal.cDEAL_SHOTGUN:{
				clGameRefs.pArmory.mAddWeaponAmmo(clArmory.cWEAPON_SHOTGUN, 25);	
				clSubMain.extraType = clDeal.instance.deals[index].productID;
				pShowPopup = true;
			}break;
			
			case clDeal.cDEAL_RPG:{
				clGameRefs.pArmory.mAddWeaponAmmo(clArmory.cWEAPON_RPG, 5);	
				clSubMain.extraType = clDeal.instance.deals[index].productID;
				pShowPopup = true;
			}break;
			
			case clDeal.cDEAL_MACHINEGUN:{
				clGameRefs.pArmory.mAddWeaponAmmo(clArmory.cWEAPON_RIFFLE, 100);	
				clSubMain.extraType = clDeal.instance.deals[index].productID;
				pShowPopup = true;
			}break;
			
			default:{}break;
		}
	}
	
	/// <summary>
	/// Dismisses the spinner, then shows the same try-again popup as an incomplete video.
	/// </summary>
	public void NTF_VIDEO_REWARD_FAILED()
	{
		KillIncentivisedPopup();
		NTF_VIDEO_REWARD_INCOMPLETE();
	}
	
	public void NTF_VIDEO_REWARD_INCOMPLETE()
	{
		clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, string.Empty, clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx], string.Empty, true);
	}
	

	
	
	/// <summary>
	/// Filled by mGetScore in Start; pNewBest decides where the best-score count-up starts.
	/// </summary>
	struct stScore
	{
		public int pPrevious;
		public int pCurrent;
		public int pBest;
		public bool pNewBest;
	}
}
