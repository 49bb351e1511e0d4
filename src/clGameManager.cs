/*
 * Runs the game's top-level flow as nested state machines that Update polls each frame. pPrgCtrl
 * picks which sequence runs, and each sequence has its own step enum for the menu, start, reset
 * and end scene. The public event methods mostly just set these enums, so the real work happens on
 * later frames. A run goes from the main menu through the start sequence into play, then ends in
 * game over, revive or victory. Leaving a run goes through the reset sequence, which fades out,
 * clears data, destroys level objects and then branches to pResetTarget. Shared objects are stored
 * in and reached through clGameRefs.
 */
#region Using Directives
using UnityEngine;
using System;
#endregion

//##############################################################################

public class clGameManager : MonoBehaviour {
  #region Enums
  /// <summary>
  /// Top-level mode read by Update. Null, Idle and Play do no per-frame work, so in those modes the
  /// manager only reacts to event calls.
  /// </summary>
  private enum enPrgCtrl {
    Null,
    Idle,
    Start,
    MainMenu,
    Play,
    Reset,
    Victory,
    GameOver,
    EndScene
  }
  
  /// <summary>
  /// Steps mStartSequence runs between building the engine and handing control to the player.
  /// </summary>
  private enum enStartSeq {
    Null,
    FadeIn,
    Enter,
    PlayerControl
  }

  /// <summary>
  /// Steps run by mMainMenu. Idle waits until mEventMainMenuBtPlay switches to Delay.
  /// </summary>
  private enum enMenuCtrl {
    Null,
    FadeIn,
    Idle,
    Delay,
    FadeOut
  }

  /// <summary>
  /// Steps of mGameReset. FadeOut, ResetData and DestroyObjs run in that order, then the step
  /// stored in pResetTarget finishes the reset.
  /// </summary>
  private enum enResetGame {
    Null,
    FadeOut,
    ResetData,
    DestroyObjs,
    MainMenu,
    Shop,
    PlayLevel,
    EndScene
  }

  /// <summary>
  /// Steps of mEndScene. FadeOutScene, FadeInText and FadeOut are entered only through the public
  /// mEventEnd methods, and the first two return to Idle to wait for the next event.
  /// </summary>
  private enum enEndSeq {
    Null,
    FadeIn,
    Idle,
    FadeOutScene,
    FadeInText,
    FadeOut,
    Done
  }
  #endregion

  #region Constants
  private const float  cGAMEOVER_TIMEOUT_INTERSTITIAL = 5f;
  private const float  cGAMEOVER_TIMEOUT_POPMSG       = 2f;
  #endregion

  #region Variables
  /// <summary>
  /// Set in Start; Update does nothing while it is false.
  /// </summary>
  private bool                pEnabled;
  private enPrgCtrl           pPrgCtrl;
  private enStartSeq          pStartSeq;
  private enEndSeq            pEndSeq;
  private enResetGame         pResetGame;
  /// <summary>
  /// Step that mGameReset jumps to after DestroyObjs. Every caller that starts a reset sets it
  /// together with pResetGame = FadeOut.
  /// </summary>
  private enResetGame         pResetTarget;
  private enMenuCtrl          pMainMenu;
  /// <summary>
  /// Seconds spent in GameOver. mEventPlayerGameOver, mEventPlayerVictory and mInitiate clear it.
  /// </summary>
  private float               pDelayCounter;
  private bool                pPaused;
  /// <summary>
  /// Timer shared by the main menu Delay step and the end scene Done step. Each clears it when its
  /// wait ends, and they never run in the same mode.
  /// </summary>
  private float               pTime;

  /// <summary>
  /// Handle that mPlaySound fills for the looping alarm started when Play is pressed.
  /// </summary>
  public int                  pSoundAlarmID;
  #endregion

  #region Initiate
  /// <summary>
  /// Loads the start room prefab and wraps it in a clGameRefs holder. mMainMenu destroys it and
  /// clears the reference once the menu has faded out.
  /// </summary>
  private void mCreateStartRoom() {
    GameObject _ref_obj = Instantiate(Resources.Load("Game/StartRoom")) as GameObject;
    _ref_obj.name = "Game/StartRoom";

    clGameRefs.pStartRoom = new  clGenericHolder<clStartRoom>();
    clGameRefs.pStartRoom.mAssign(ref _ref_obj);
  }

  //----------------------------------------------------------------------------

  private void mCreateEndRoom() {
    GameObject _ref_obj = Instantiate(Resources.Load("Game/EndRoom")) as GameObject;
    _ref_obj.name = "Game/EndRoom";

    clGameRefs.pEndRoom = new clGenericHolder<clEndRoom>();
    clGameRefs.pEndRoom.mAssign(ref _ref_obj);
  }

  //----------------------------------------------------------------------------

  private void mCreateEngine() {
    GameObject _ref_obj = Instantiate(Resources.Load("Game/Engine")) as GameObject;
    _ref_obj.name = "Game/Engine";

    clGameRefs.pEngine = new clGenericHolder<clEngine>();
    clGameRefs.pEngine.mAssign(ref _ref_obj);
  }

  //----------------------------------------------------------------------------

  private void mCreateMainMenu() {
    // The first call finds the menu manager in the scene and initializes it. Later calls reuse the
    // stored holder and only switch back to the main menu.
    if (clGameRefs.pMenuManager == null) {
      GameObject _ref_obj = GameObject.Find("MenuManager");
  
      clGameRefs.pMenuManager = new clGenericHolder<clMenuManager>();
      clGameRefs.pMenuManager.mAssign(ref _ref_obj);
      clGameRefs.pMenuManager.pScript.Initialize();
    }
    else {
      clGameRefs.pMenuManager.pScript.RequestMenuIndex((int) clMenuManager.enMenuIndex.Main);
    }

    // Music starts only when none is playing. A return after a reset, which stops music, restarts
    // it, while an already playing track is kept.
    if (!clGameRefs.pSoundManager.mIsMusicPlaying())
      clGameRefs.pSoundManager.mPlayMusic(clGameDefs.cMUSIC_DEFAULT, true);
  }

  //----------------------------------------------------------------------------

  private void mHoldersDestroy() {
    // Only the end room and engine are destroyed here; the start room is removed in mMainMenu. The
    // null checks let this run when either holder was never created or is already cleared.
    if (clGameRefs.pEndRoom != null) {
      Destroy(clGameRefs.pEndRoom.pObject);
      clGameRefs.pEndRoom = null;
    }

    if (clGameRefs.pEngine != null) {
      Destroy(clGameRefs.pEngine.pObject);
      clGameRefs.pEngine = null;
    }
  }

  //----------------------------------------------------------------------------

  private void mCreateShop() {
    clGameRefs.pMenuManager.pScript.RequestMenuIndex((int) clMenuManager.enMenuIndex.Shop);
  }
  #endregion

  #region Functions
  /// <summary>
  /// Sets time scale to zero and mirrors the flag into clGameData. Update checks that flag, so
  /// while paused no sequence advances.
  /// </summary>
  public void mSetPause(bool aPaused) {
    pPaused = aPaused;
    clGameData.pPaused = pPaused;

    Time.timeScale = (pPaused) ? 0f : 1f;
    clGameRefs.pSoundManager.mPause(pPaused);

    if (pPaused) {
      clGameRefs.pMenuManager.pScript.RequestMenuIndex((int) clMenuManager.enMenuIndex.Pause);
    }
    else {
      clGameRefs.pMenuManager.pScript.RequestDisableMenuCamera();
      clGameRefs.pMenuManager.pScript.RequestClearMenu();
    }
  }

  //----------------------------------------------------------------------------

  public void mGameCenterPostScore() {
    // Posts the stored best score under the score key, not the current run's score.
    long _score    = clGameRefs.pProfileManager.mGetScoreBest();
    string _gc_key = "SCORE";
    clGameCenterWrapper.pInstance.mReportScore(_score, _gc_key);
  }

  //----------------------------------------------------------------------------

  private void mInitiate() {
    // Resets the sequence steps and the game over timer. pEndSeq, pTime and pResetTarget keep
    // their values.
    pDelayCounter = 0f;

    pStartSeq     = enStartSeq.Null;
    pResetGame    = enResetGame.Null;
    pMainMenu     = enMenuCtrl.Null;
    pPrgCtrl      = enPrgCtrl.Null;
  }

  //----------------------------------------------------------------------------
  
  private void mMainMenu() {
    switch (pMainMenu) {
      case enMenuCtrl.FadeIn:
        // Each fade is polled once per frame, and the step advances only once mFade returns false.
        if (!clScreenFader.mFade(-10, Color.black, 1f, 0f, 1f,true)) {
          pMainMenu = enMenuCtrl.Idle;
        }
      break;

      case enMenuCtrl.Idle:
      break;

      case enMenuCtrl.Delay:
        // Waits 0.4 s after Play is pressed, then runs the start room and begins the fade out.
        pTime += Time.deltaTime;

        if (pTime >= 0.4f) {
          pTime = 0f;
          clGameRefs.pStartRoom.pScript.mRun();
          pMainMenu = enMenuCtrl.FadeOut;
        }
      break;

      case enMenuCtrl.FadeOut:
        if (!clScreenFader.mFade(-10, Color.black, 0f, 1f, 0.5f,false)) {
          // The start room is destroyed only once the fade has ended, and the level is built in
          // the same frame.
          if (clGameRefs.pStartRoom != null) {
            Destroy(clGameRefs.pStartRoom.pObject);
            clGameRefs.pStartRoom = null;
          }
          pMainMenu = enMenuCtrl.Null;
          mPlayGame();
        }
      break;
    }
  }

  //----------------------------------------------------------------------------

  private void mPlayGame() {
    // Clears game data, picks tutorial or normal mode from the profile, then creates the engine.
    // The engine is only enabled later, in the start sequence's PlayerControl step.
    clGameRefs.pSoundManager.mPlayMusic(clGameDefs.cMUSIC_GAME, true);
    clGameData.mReset();

    bool _tutorial = clGameRefs.pProfileManager.mGetTutorial();
    clGameData.pGame.pMode = (_tutorial) ? clGameData.enGameMode.Tutorial : clGameData.enGameMode.Normal;
    clGameData.pGame.pRunning = true;

    this.mCreateEngine();
    pStartSeq = enStartSeq.FadeIn;
    pPrgCtrl  = enPrgCtrl.Start;
  }

  //----------------------------------------------------------------------------

  private void mStartSequence() {
    switch (pStartSeq) {
      case enStartSeq.FadeIn:
        if (!clScreenFader.mFade(-10, Color.black, 1f, 0f, 0.5f,true)) {
          pStartSeq = enStartSeq.PlayerControl;
        }
      break;

      case enStartSeq.PlayerControl:
        // Runs for one frame: it enables the engine and switches to Play, where Update does
        // nothing more.
        clGameRefs.pEngine.pScript.mEnabled(true);
        pStartSeq = enStartSeq.Null;
        pPrgCtrl  = enPrgCtrl.Play;
      break;
    }
  }

  //----------------------------------------------------------------------------

  private void mGameReset() {
    switch (pResetGame) {
      case enResetGame.FadeOut:
        if (!clScreenFader.mFade(-10, Color.black, 0f, 1f, 0.5f,false)) {
          // Music stops only when the fade out has finished.
          clGameRefs.pSoundManager.mStopMusic();
          pResetGame = enResetGame.ResetData;
        }
      break;

      case enResetGame.ResetData:
        // All shared managers are reset in one frame, before any level object is destroyed.
        clGameData.mReset();
        clGameRefs.pMainCamera.pScript.mReset();
        clGameRefs.pAssetManager.mReset();
        clGameRefs.pSoundManager.mReset();
        clGameRefs.pPlayfield.mReset();  
        pResetGame = enResetGame.DestroyObjs;
      break;
    
      case enResetGame.DestroyObjs:
        this.mHoldersDestroy();
        // Forces a garbage collection right after the level objects are destroyed, while the
        // screen is still faded out.
        GC.Collect();
        // Branches to the caller's destination. For example, mEventGameOverBtPlayAgain stored
        // PlayLevel, so the next frame builds a new level.
        pResetGame = pResetTarget;
      break;

      case enResetGame.MainMenu:
        this.mInitiate();
        this.mCreateStartRoom();
        this.mCreateMainMenu();
        pMainMenu = enMenuCtrl.FadeIn;
        pPrgCtrl  = enPrgCtrl.MainMenu;
      break;

      // Unlike MainMenu, this target creates no start room. It only opens the shop menu and reuses
      // the main menu fade-in.
      case enResetGame.Shop:
        this.mInitiate();
        this.mCreateShop();
        pMainMenu = enMenuCtrl.FadeIn;
        pPrgCtrl  = enPrgCtrl.MainMenu;
      break;

      case enResetGame.PlayLevel:
        this.mInitiate();
        this.mPlayGame();
      break;

      // The victory path lands here. The end room is built, the best score posted and the camera
      // moved to the end view before the fade in.
      case enResetGame.EndScene:
        this.mCreateEndRoom();
        this.mGameCenterPostScore();
        clGameRefs.pMainCamera.pScript.mSetEndView();
        pEndSeq   = enEndSeq.FadeIn;
        pPrgCtrl  = enPrgCtrl.EndScene;
      break;
    }
  }

  //----------------------------------------------------------------------------

  private void mVictory() {
    // Runs for a single frame: it saves the score and starts a reset that ends in the end scene.
    this.mUpdateScore();
    pResetGame   = enResetGame.FadeOut;
    pResetTarget = enResetGame.EndScene;
    pPrgCtrl     = enPrgCtrl.Reset;
  }

  //--------------------------------------------------------------------------

  private void mEndScene() {
    switch (pEndSeq) {
      case enEndSeq.FadeIn:
        if (!clScreenFader.mFade(-10, Color.black, 1f, 0f, 0.5f,true)) {
          // When the fade in ends, the end room starts and the end music plays. The sequence then
          // idles until an event arrives.
          clGameRefs.pEndRoom.pScript.mStart();
          clGameRefs.pSoundManager.mPlayMusic(clGameDefs.cMUSIC_END, false);
          pEndSeq = enEndSeq.Idle;
        }
      break;

      case enEndSeq.Idle:
      break;

      case enEndSeq.FadeOutScene:
        if (!clScreenFader.mFade(-10, Color.black, 0f, 1f, 1f,false)) {
          pEndSeq = enEndSeq.Idle;
        }
      break;

      case enEndSeq.FadeInText:
        if (!clScreenFader.mFade(-10, Color.black, 1f, 0f, 1f,true)) {
          pEndSeq = enEndSeq.Idle;
        }
      break;

      case enEndSeq.FadeOut:
        if (!clScreenFader.mFade(-10, Color.black, 0f, 1f, 1f,false)) {
          pTime   = 0f;
          pEndSeq = enEndSeq.Done;
        }
      break;

      case enEndSeq.Done:
        // Waits 0.5 s, then tears down the end room and engine and rebuilds the main menu. This
        // mirrors the MainMenu reset target but skips the data reset steps.
        pTime += Time.deltaTime;

        if (pTime >= 0.5f) {
          pTime = 0f;
          this.mHoldersDestroy();
          clGameRefs.pMainCamera.pScript.mSetDefaultView();

          this.mInitiate();
          this.mCreateStartRoom();
          this.mCreateMainMenu();
          pMainMenu = enMenuCtrl.FadeIn;
          pPrgCtrl  = enPrgCtrl.MainMenu;
        }
      break;
    }
  }

  /// <summary>
  /// These three events only set the end step; mEndScene does the fading on later frames.
  /// </summary>
  public void mEventEndFadeOutScene() {
    pEndSeq = enEndSeq.FadeOutScene;
  }

  //----------------------------------------------------------------------------

  public void mEventEndFadeInText() {
    pEndSeq = enEndSeq.FadeInText;
  }
  
  //----------------------------------------------------------------------------

  public void mEventEndSceneDone() {
    pEndSeq = enEndSeq.FadeOut;
  }

  //--------------------------------------------------------------------------

  private void mGameOver() {
    // After 0.5 s, an interstitial is shown if one was requested and is loaded. In every other
    // case the game over menu opens directly.
    pDelayCounter += Time.deltaTime;

    if (pDelayCounter >= 0.5f) {
      if (clGameRefs.pAdManager.pRequest.pInterstitial) {
        if (clGameRefs.pAdManager.mIsInterstitialLoaded()) {
          clGameRefs.pAdManager.mShowInterstitial();
          // Idle waits for mShowGameResults to open the game over menu later.
          pPrgCtrl = enPrgCtrl.Idle;
        }
        else {
          this.mRequestGameOverMenu();
        }
      }
      else {
        this.mRequestGameOverMenu();
      }
    }
  }
  //--------------------------------------------------------------------------

  private void mRequestGameOverMenu() {
    clGameRefs.pMenuManager.pScript.RequestMenuIndex((int) clMenuManager.enMenuIndex.GameOver);
    // Null stops Update from running any sequence until a button event starts the next one.
    pPrgCtrl = enPrgCtrl.Null;
  }

  //--------------------------------------------------------------------------

  public void mShowGameResults() {
    // Acts only while idle after an interstitial, with the game stopped and the game over menu not
    // yet active, so repeated calls open the menu once.
    if (pPrgCtrl == enPrgCtrl.Idle && !clGameData.pGame.pRunning && clGameRefs.pMenuManager.pScript.activeSubMenuIndex != (int) clMenuManager.enMenuIndex.GameOver) {
      this.mRequestGameOverMenu();
    }
  }

  //--------------------------------------------------------------------------

  public void mStart() {
    // Entry point of the flow. Start leaves pPrgCtrl at Null, so nothing runs until this is
    // called.
    clGameRefs.pAdManager.mShowBanner();

    mCreateStartRoom();
    mCreateMainMenu();
    pMainMenu = enMenuCtrl.FadeIn;
    pPrgCtrl  = enPrgCtrl.MainMenu;
  }
  #endregion

  #region Events  
  public void mEventPlayerCoins() {
    clGameData.pProperties.pTokens ++;
  }

  //--------------------------------------------------------------------------

  public void mEventPlayerItems(int aID) {
    clGameRefs.pEngine.pScript.mEventPlayerItems(aID);
  }

  //-------------------------------------------------------------------------

  public void mEventPlayerAmmos(int aID) {
    clGameRefs.pEngine.pScript.mEventPlayerAmmos(aID);
  }

  //--------------------------------------------------------------------------
  
  public void mEventPlayerRewards(int aID) {

  }

  //--------------------------------------------------------------------------

  public void mEventBtTutorial() {
    clGameRefs.pMenuManager.pScript.RequestMenuIndex((int) clMenuManager.enMenuIndex.Tutorial);    
  }
  
  //--------------------------------------------------------------------------

  public void mEventMainMenuBtPlay() {
    // Clears the menu and starts the alarm and a camera shake. The Delay step in mMainMenu takes
    // over from here.
    clGameRefs.pMenuManager.pScript.RequestClearMenu();
    clGameRefs.pSoundManager.mPlaySound((int) clSoundFX.UIBack02);
    clGameRefs.pMainCamera.pScript.mSetShake(2, 0.1f, 0.005f, 0f);
    clGameRefs.pSoundManager.mPlaySound((int) clSoundFX.Alarm, true, ref pSoundAlarmID);
    pMainMenu = enMenuCtrl.Delay;
  }

  //--------------------------------------------------------------------------

  private void mUpdateScore() {
    clGameRefs.pProfileManager.mSetScore(clGameData.pProperties.pScore);
    clGameRefs.pProfileManager.mSaveData();
    this.mGameCenterPostScore();
  }

  //--------------------------------------------------------------------------

  public void mEventPlayerRevive() {
    // Saves the score reached before the revive, then restarts the score at zero and resumes Play.
    this.mUpdateScore();
    clGameData.pGame.pRunning = true;
    clGameData.pProperties.pScore = 0;
    clGameRefs.pMenuManager.pScript.RequestClearMenu();
    clGameRefs.pEngine.pScript.mEventPlayerRevive();
    pPrgCtrl = enPrgCtrl.Play;
  }
  
  //--------------------------------------------------------------------------

  public void mEventPlayerVictory() {
    clGameData.pGame.pRunning = false;
    this.mUpdateScore();

    // On the next frame the Victory step starts the end scene reset.
    pDelayCounter = 0f;
    pPrgCtrl = enPrgCtrl.Victory;
  }

  //--------------------------------------------------------------------------

  public void mEventPlayerGameOver() {
    // Stops the run and saves the score. mGameOver then waits before choosing between an
    // interstitial and the menu.
    clGameRefs.pAdManager.mAvaliate();
    clGameData.pGame.pRunning = false;
    clGameRefs.pMainCamera.pScript.mSetCtrlToIdle();
    this.mUpdateScore();
    
    pDelayCounter = 0f;
    pPrgCtrl = enPrgCtrl.GameOver;
  }

  //--------------------------------------------------------------------------

  public void mEventPlayerDecideRevive() {
    // The revive offer is skipped when the score is zero, the player has already continued, or no
    // reward video is loaded.
    if (clGameData.pProperties.pScore == 0 || clGameData.pPlayer.pContinue || !clGameRefs.pAdManager.mIsVideoRewardLoaded()) {
      this.mEventPlayerGameOver();
      return;
    }

    // Matching or beating the best score always opens the revive popup.
    if (clGameData.pProperties.pScore >= clGameRefs.pProfileManager.mGetScoreBest()) {
      clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupNoButtons((int) clPopup.enPop.Revive, string.Empty, string.Empty, string.Empty, false, 0f);
    }
    else {
      int _best       = clGameRefs.pProfileManager.mGetScoreBest();
      // Example: score 80 with best 100 gives 80, which is above 75, so the popup opens. A score
      // of 75 gives exactly 75 and goes to game over.
      float _percent  = clGameData.pProperties.pScore * 100f / _best;

      if (_percent > 75f) clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupNoButtons((int) clPopup.enPop.Revive, string.Empty, string.Empty, string.Empty, false, 0f);
      else                this.mEventPlayerGameOver();
    }
  }

  //--------------------------------------------------------------------------

  public void mEventGameOverBtMainMenu() {
    // These three button events only arm the reset. mGameReset carries it out over the next
    // frames, starting with the fade out.
    pResetGame   = enResetGame.FadeOut;
    pResetTarget = enResetGame.MainMenu;
    pPrgCtrl     = enPrgCtrl.Reset;
  }
  
  //--------------------------------------------------------------------------

  public void mEventBtShop() {
    pResetGame   = enResetGame.FadeOut;
    pResetTarget = enResetGame.Shop;
    pPrgCtrl     = enPrgCtrl.Reset;
  }

  //--------------------------------------------------------------------------

  public void mEventGameOverBtPlayAgain() {
    pResetGame   = enResetGame.FadeOut;
    pResetTarget = enResetGame.PlayLevel;
    pPrgCtrl     = enPrgCtrl.Reset;
  }
  #endregion

  #region Unity
	private void Awake() {
    // Subscribes to the pause notification, which NTF_PAUSE below handles.
    clNotificationCenter.AddObserver(this, "NTF_PAUSE");
	}

	//------------------------------------------------------------------------------

  private void Start() {
    // Publishes this instance in clGameRefs so other components can reach it.
    clGameRefs.pGameManager = transform.GetComponent<clGameManager>();
    pEnabled     = true;
    pPrgCtrl     = enPrgCtrl.Null;
	}
	
	//------------------------------------------------------------------------------

	private void Update () {
    if (pEnabled && !clGameData.pPaused) {
      switch(pPrgCtrl) {
        case enPrgCtrl.Idle:
        break;

        case enPrgCtrl.MainMenu:
          mMainMenu();
        break;

        case enPrgCtrl.Start:
          mStartSequence();
        break;

        case enPrgCtrl.Play:
        break;

        case enPrgCtrl.Reset:
          mGameReset();
        break;

        case enPrgCtrl.Victory:
          mVictory();
        break;

        case enPrgCtrl.GameOver:
          mGameOver();
        break;

        case enPrgCtrl.EndScene:
          mEndScene();
        break;
      }
    }
	}
	#endregion
  
  #region Notifications
  public void NTF_PAUSE(clNotification aNotification) {
    // Each notification toggles pause.
    this.mSetPause(!pPaused);
  }
  #endregion  
}
