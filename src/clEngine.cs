/*
 * Runs one play session as a small state machine driven by Update. Start builds the control box,
 * HUD, player and building from Resources and parents them under this object. After that, the
 * building and player report back through the mEvent* methods, which change the stage, show or
 * hide the UI and forward calls to the other objects. Each frame, while pEnabled and
 * clGameData.pGame.pRunning are both true, Update does one of three things: runs the one-time
 * player start, polls input in Process, or waits on pTime in GameOver or Victory before handing
 * control to the game manager. The floor number in clGameData.pFloor, which starts at 20, decides
 * several events.
 */
using UnityEngine;

public class clEngine : MonoBehaviour
{
	/// <summary>
	/// Stages of the session. Null has no case in Update, so the engine does nothing there until
	/// another call sets a stage.
	/// </summary>
	enum enPrgCtrl
	{
		Null,
		Start,
		Process,
		GameOver,
		Victory,
	}

	//General Settings
	private enPrgCtrl		pPrgCtrl;
	private bool			pEnabled;
	/// <summary>
	/// Seconds spent in the GameOver or Victory stage. It is zeroed when those stages begin and on
	/// revive.
	/// </summary>
	private float			pTime;

	//Game Objects
	private clCtrlBox		pCtrlBox;
	private clHUD			pHUD;
	private clPlayer		pPlayer;
	private clBuilding		pBuilding;

	/// <summary>
	/// Receives a value from the sound manager through the ref argument when the heartbeat loop
	/// starts.
	/// </summary>
	private	int				pSoundHeartBeat;

	private void mCreateCtrlBox()
	{
		GameObject lGameObject = Instantiate(Resources.Load("Game/CtrlBox")) as GameObject;
		lGameObject.name = "Game/CtrlBox";
		lGameObject.transform.parent = transform;
        pCtrlBox = lGameObject.GetComponent<clCtrlBox>();
	}

	private void mCreateHUD()
	{
		GameObject lGameObject = Instantiate(Resources.Load("HUD")) as GameObject;
		lGameObject.name = "HUD";
		lGameObject.transform.parent = transform;
		pHUD = lGameObject.GetComponent<clHUD>();		
	}

	private void mCreatePlayer()
	{
		GameObject lGameObject = Instantiate(Resources.Load("Game/Player")) as GameObject;
		lGameObject.name = "Game/Player";
		lGameObject.transform.parent = transform;
        pPlayer = lGameObject.GetComponent<clPlayer>();
	}

	private void mCreateBuilding()
	{
		GameObject lGameObject = Instantiate(Resources.Load("Game/Building")) as GameObject;
		lGameObject.name = "Game/Building";
		lGameObject.transform.parent = transform;
        pBuilding = lGameObject.GetComponent<clBuilding>();
	}

	/// <summary>
	/// The four component fields are set only here and are used by the event methods, so events
	/// must not arrive before Start has run. The stage is set to Start last, so Update's first pass
	/// finds every field filled.
	/// </summary>
	private void mInitiate()
	{
		mCreateCtrlBox();
		mCreateHUD();
		mCreatePlayer();
		mCreateBuilding();

		pPrgCtrl = enPrgCtrl.Start;		
	}

	public void mEnabled(bool aEnabled)
	{
		pEnabled = aEnabled;
	}

	/// <summary>
	/// Stops the player and drops to Null. pEnabled keeps its value, so Update still runs but
	/// matches no stage.
	/// </summary>
	public void mDisabled()
	{
		pPlayer.mEnabled(false);
		pPrgCtrl = enPrgCtrl.Null;
	}

	//Tutorial Dialog

	public void mTutorialEnter()
	{
		pBuilding.mTutorialEnter();
	}

	public void mTutorialExit()
	{
		pBuilding.mTutorialExit();
	}

	//Events

	public void mEventBuildingNextFloorDone()
	{
		//all floor processed, now process player

		if (clGameData.pFloor.pNumber == 0) 
		{
			// Floors count down from the 20 set by clGameData.mReset, and the player is ended only
			// on reaching floor 0.
			pPlayer.mEnd();
		}
	}

	public void mEventBuildingElevatorWorking()
	{
		//Play elevator engine sound
		clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_ELEVATOR_ENGINE);
		// Fire is cancelled while the elevator moves: the player goes idle and the shared action
		// is reset to Idle.
		if (pPlayer.pInput.pAction == clPlayer.enAction.Fire)
		{
			pPlayer.mInputIdle();
			pPlayer.pInput.pAction = clPlayer.enAction.Idle;
		}
	}
	
	public void mEventBuildingElevatorStopped()
	{
		// Reissues the ActionA input only when the button is still pressed and the action is still
		// Fire.
		if (pCtrlBox.mIsControlPress(clCtrlBox.enControlButton.ActionA) && pPlayer.pInput.pAction == clPlayer.enAction.Fire)
		{
			pCtrlBox.mControlDown(clCtrlBox.enControlButton.ActionA);
			pPlayer.mInputActionA();
			pPlayer.pInput.pAction = clPlayer.enAction.Fire;
		}
	}

	public void mEventPlayerItems(int aID)
	{
		
		// Floor 1 with item ID 1 starts the closing sequence: UI hidden, player idled, music faded
		// and a looping heartbeat started. The building still processes and advances the item
		// afterwards, as for any other item.
		if (clGameData.pFloor.pNumber == 1 && aID == 1)
		{
			pCtrlBox.mSetHide();
			pHUD.mSetHide();
			pPlayer.mIdle();
			
			clGameRefs.pSoundManager.mSetMusicFadeOut(0.1f, 0.2f);
			clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_HEART_BEAT, true, 0.5f, ref pSoundHeartBeat);
		}

		pBuilding.mProcessItem();
		pBuilding.mNextItem();
	}	

	public void mEventPlayerAmmos(int aID)
	{
		pBuilding.mProcessAmmo();
		pBuilding.mNextAmmo();
	}

	public void mEventPlayerNextFloor()
	{
		// 20 is the floor clGameData.mReset starts on, so the controls and HUD appear on the first
		// advance of a run, before the building moves on.
		if (clGameData.pFloor.pNumber == 20)
		{
			pCtrlBox.mSetShow();
			pHUD.mSetShow();
		}
		
		//>> Advance the floor from the last to the first one
		pBuilding.mAdvanceNextFloor();
	}	

	public void mEventPlayerGameOver()
	{
		pCtrlBox.mSetHide();
		pHUD.mSetHide();

		pTime = 0;
		pPrgCtrl = enPrgCtrl.GameOver;
	}

	public void mEventPlayerVictory()
	{
		pCtrlBox.mSetHide();
		pHUD.mSetHide();

		pTime = 0;
		pPrgCtrl = enPrgCtrl.Victory;
	}	

	//>> Particles		

	private void mFireParticle(string aParticle, Vector3 aPosition)
	{
		// A name of zero length spawns nothing. Otherwise the name is appended to the prefab
		// prefix, so "LevelExplode" loads "Particles/PAR_LevelExplode", and the object is named
		// after the particle and placed under the playfield's particle folder.
		if (aParticle.Length > 0)
		{
			string lPath = clGameDefs.cPREFAB_PARTICLE_PATH + aParticle;
			
			GameObject lGameObject = Instantiate(Resources.Load(lPath)) as GameObject;
			
			if (lGameObject != null)
			{	
				lGameObject.name = aParticle;
				lGameObject.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clGameDefs.cGAME_ELEMENT_PARTICLE);
				lGameObject.transform.position = aPosition;
			}
		}
	}

	//>> Player	

	public void mEventPlayerRevive() 
	{
		mFireParticle(clGameDefs.cPARTICLE_LEVEL_EXPLODE, Vector3.zero);
		clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_ITEM_EXPLOSIVES);

		clGameRefs.pMainCamera.pScript.mSetShake(2, 0.1f, 0.005f, 0);

		// Revive returns input to a neutral state (both move speeds zeroed, action Idle, weapons
		// reset) before the UI is shown again and the stage goes back to Process.
		clGameData.pPlayer.pRevive				= true;
		clGameData.pPlayer.pContinue			= true;
		pPlayer.pInput.pMoveSpeedRight 			= 0;
		pPlayer.pInput.pMoveSpeedLeft 			= 0;
		pPlayer.pInput.pAction 					= clPlayer.enAction.Idle;

		pPlayer.mResetWeapons();
		
		pTime									= 0;

		pCtrlBox.mSetShow();
		pHUD.mUpdateScore();
		pHUD.mSetShow();

		pPrgCtrl = enPrgCtrl.Process;		
	}

	private void mStart()
	{
		pTime += Time.deltaTime;
		// pTime ends at zero whatever the increment. This stage runs once: it starts the player
		// and moves straight to Process.
		pTime = 0;

		//start player and all the elements it must commands
		pPlayer.mStart();

		//do next process
		pPrgCtrl = enPrgCtrl.Process;
	}	

	//>> Controls	

	private void mControlsEnter()
	{
		
	}

	private void mControlsExit()
	{
		
	}

	private void mControls()
	{
		// Input is read only while the control box reports itself enabled.
		if (pCtrlBox.pEnabled)
		{
			//Events Main

			if (pCtrlBox.mIsControlPress(clCtrlBox.enControlButton.Right))
			{
				pCtrlBox.mControlDown(clCtrlBox.enControlButton.Right);
				pPlayer.mInputRight();

				// Holding Right adds 0.5 per second, up to 0.1. At 60 fps each frame adds about
				// 0.0083, so the cap is reached after about 12 frames (0.2 s). Releasing drains
				// 0.2 per second, taking 0.1 back to 0 in 0.5 s.
				pPlayer.pInput.pMoveSpeedRight += 0.5f * Time.deltaTime;
				if (pPlayer.pInput.pMoveSpeedRight > 0.1f)
				{
					pPlayer.pInput.pMoveSpeedRight = 0.1f;
				}
			}
			else
			{
				pCtrlBox.mControlUp(clCtrlBox.enControlButton.Right);

				if (pPlayer.pInput.pMoveSpeedRight > 0)
				{
					pPlayer.pInput.pMoveSpeedRight -= 0.2f * Time.deltaTime;
					if (pPlayer.pInput.pMoveSpeedRight < 0)
					{
						pPlayer.pInput.pMoveSpeedRight = 0;
					}
				}
			}

			if (pCtrlBox.mIsControlPress(clCtrlBox.enControlButton.Left))
			{
				pCtrlBox.mControlDown(clCtrlBox.enControlButton.Left);
				pPlayer.mInputLeft();

				// Left mirrors Right with its own speed, going negative, clamped at -0.1 and
				// drained back up to 0 on release.
				pPlayer.pInput.pMoveSpeedLeft -= 0.5f * Time.deltaTime;
				if (pPlayer.pInput.pMoveSpeedLeft < -0.1f)
				{
					pPlayer.pInput.pMoveSpeedLeft = -0.1f;
				}
			}
			else
			{
				pCtrlBox.mControlUp(clCtrlBox.enControlButton.Left);

				if (pPlayer.pInput.pMoveSpeedLeft < 0)
				{
					pPlayer.pInput.pMoveSpeedLeft += 0.2f * Time.deltaTime;
					if (pPlayer.pInput.pMoveSpeedLeft > 0)
					{
						pPlayer.pInput.pMoveSpeedLeft = 0;
					}
				}
			}
			
			//Action A
			if (pCtrlBox.mIsControlPress(clCtrlBox.enControlButton.ActionA))
			{
				// mInputActionA is sent once per hold, because the action becomes Fire on the
				// first pressed frame. Release resets to Idle only if Fire is still the action.
				if (pPlayer.pInput.pAction != clPlayer.enAction.Fire)
				{
					pCtrlBox.mControlDown(clCtrlBox.enControlButton.ActionA);
					pPlayer.mInputActionA();
					pPlayer.pInput.pAction = clPlayer.enAction.Fire;
				}
			}
			else 
			{
				if (pPlayer.pInput.pAction == clPlayer.enAction.Fire)
				{
					pCtrlBox.mControlUp(clCtrlBox.enControlButton.ActionA);
					pPlayer.mInputIdle();
					pPlayer.pInput.pAction = clPlayer.enAction.Idle;
				}
			}
			
			//Action B
			if (pCtrlBox.mIsControlDown(clCtrlBox.enControlButton.ActionB))
			{
				// Action B checks mIsControlDown rather than mIsControlPress and uses Weapon as
				// its action. Both buttons share pAction, so pressing one while the other is
				// active switches the action to it.
				if (pPlayer.pInput.pAction != clPlayer.enAction.Weapon)
				{
					pCtrlBox.mControlDown(clCtrlBox.enControlButton.ActionB);
					pPlayer.mInputActionB();
					pPlayer.pInput.pAction = clPlayer.enAction.Weapon;
				}
			}
			else
			{
				if (pPlayer.pInput.pAction == clPlayer.enAction.Weapon)
				{
					pCtrlBox.mControlUp(clCtrlBox.enControlButton.ActionB);
					pPlayer.mInputIdle();
					pPlayer.pInput.pAction = clPlayer.enAction.Idle;
				}
			}
		}
	}

	//Event System >>

	void Start()
	{
		mInitiate();
	}

	void Update ()
	{
		// Nothing advances while the game is not running, and that includes the pTime countdowns.
		if (pEnabled && clGameData.pGame.pRunning)
		{
			switch (pPrgCtrl)
			{
				case enPrgCtrl.Start: 
					mStart();
					break;
				case enPrgCtrl.Process: 
					mControls();
					break;
				case enPrgCtrl.GameOver: 
					pTime += Time.deltaTime;
					// After more than one second in GameOver, the game manager decides on revive.
					// Null then stops repeat calls until mEventPlayerRevive sets Process.
					if (pTime > 1)
					{
						clGameRefs.pGameManager.mEventPlayerDecideRevive();
						pPrgCtrl = enPrgCtrl.Null;
					}
					break;
				case enPrgCtrl.Victory: 
					pTime += Time.deltaTime;
					// Victory waits half a second, then notifies the game manager once and drops
					// to Null.
					if (pTime > 0.5f)
					{
						clGameRefs.pGameManager.mEventPlayerVictory();
						pPrgCtrl = enPrgCtrl.Null;
					}
					break;
			}
		}
	}	
}
