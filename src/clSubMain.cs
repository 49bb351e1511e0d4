/*
 * Runs the main menu. Springing in shows the main and top pivots and, when extraType holds a deal
 * product id, the extra pivot with that deal's sprite; springing out hides them again. Button
 * notifications registered in RegisterObservers start play, open options, a tutorial popup or a
 * leaderboard, or open social and store pages. ValidateInternetWithWarningPopup is static and
 * shared with the game-over menu.
 */
using UnityEngine;

public class clSubMain : clSubMenu
{
	public clMenuPositionComponent pMainPivot;
	public clMenuPositionComponent pTopPivot;
	public clMenuPositionComponent pExtraPivot;
	
	/// <summary>
	/// True between SpringInComponents and SpringOutComponents.
	/// </summary>
	public static bool canPlayFakePlayerSound;
	/// <summary>
	/// -1 means there is no reward to show. clSubGameOver sets it to a deal product id after a
	/// completed video, and NTF_BTN_PLAY clears it.
	/// </summary>
	public static int extraType = -1;
	
	public clMenuScaler missionsScaler;
	public clMenuScaler rateScaler;
	
	public GameObject missionCounterPivot;
	public TextMesh txtMissionCounter;
	public SpriteRenderer[] themedSprites;
	
	public clMenuColorFader tapToPlayFader;
	public SpriteRenderer logoSprite;
	
	public SpriteRenderer extraSprite;
	public Sprite sprDealShotgun;
	public Sprite sprDealRpg;
	public Sprite sprDealMachinegun;
	/// <summary>
	/// Lets SpringOutComponents hide the extra pivot only if EvaluateExtraPivot showed it.
	/// </summary>
	private bool didShowExtra;
	
	
	
	// Use this for initialization
	void Start ()
	{
		if(pMainPivot == null)
		{
			Debug.Log("ERROR: Main Pivot is null");
		}
		clSubGameOver.PlayMusic();
	}
	
	
	public override void SpringInComponents()
	{
		pMainPivot.SpringToShowingPosition();
		pTopPivot.SpringToShowingPosition();
		
		EvaluateExtraPivot();
		
		canPlayFakePlayerSound = true;
	}
	
	public override void SpringOutComponents()
	{
		pMainPivot.SpringToHiddenPosition();
		pTopPivot.SpringToHiddenPosition();
		if(didShowExtra)
		{
			pExtraPivot.SpringToHiddenPosition();
		}
		canPlayFakePlayerSound = false;
	}
	
	public override void RegisterObservers()
	{
		base.RegisterObservers();
		clNotificationCenter.AddObserver(this, "NTF_BTN_PLAY");
		clNotificationCenter.AddObserver(this, "NTF_BTN_OPTIONS");
		clNotificationCenter.AddObserver(this, "NTF_BTN_LIKE");
		clNotificationCenter.AddObserver(this, "NTF_BTN_RATE_APP");
		clNotificationCenter.AddObserver(this, "NTF_BTN_TUTORIAL");
		clNotificationCenter.AddObserver(this, "NTF_BTN_GAME_CENTER");
	}
	
	public override void UnRegisterObservers()
	{
		base.UnRegisterObservers();
		clNotificationCenter.RemoveObserver(this,"NTF_BTN_PLAY");
		clNotificationCenter.RemoveObserver(this,"NTF_BTN_OPTIONS");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_LIKE");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_RATE_APP");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_TUTORIAL");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_GAME_CENTER");
	}
	
	
	
	
	
	/// <summary>
	/// Any other extraType, including -1, leaves the extra pivot and sprite untouched.
	/// </summary>
	private void EvaluateExtraPivot()
	{
		switch(extraType)
		{
			case clDeal.cDEAL_SHOTGUN:{
				extraSprite.sprite = sprDealShotgun;
				pExtraPivot.SpringToShowingPosition();
				didShowExtra = true;
			}break;
				
			case clDeal.cDEAL_RPG:{
				extraSprite.sprite = sprDealRpg;
				pExtraPivot.SpringToShowingPosition();
				didShowExtra = true;
			}break;
			
			
			case clDeal.cDEAL_MACHINEGUN:{
				extraSprite.sprite = sprDealMachinegun;
				pExtraPivot.SpringToShowingPosition();
				didShowExtra = true;
			}break;
		}
	}
	
	
	
	public void NTF_BTN_PLAY()
	{
		// Clearing it first keeps the extra pivot hidden on later visits until another reward sets
		// extraType.
		extraType = -1;
		clGameRefs.pGameManager.mEventMainMenuBtPlay();
	}
	
	public void NTF_BTN_TUTORIAL()
	{
		clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_TUTORIAL, string.Empty, string.Empty, string.Empty, string.Empty, true);
	}
	
	
	public void NTF_BTN_OPTIONS()
	{
		clGameRefs.pMenuManager.pScript.RequestMenuIndex( clMenuManager.SUB_IDX_OPTIONS );
	}
	
	public void NTF_BTN_GAME_CENTER()
	{
		clGameCenterWrapper.pInstance.mShowLeaderboard();
	}
	
	
	
	
	public void NTF_BTN_LIKE()
	{
		if(!ValidateInternetWithWarningPopup())
		{
			return;	
		}
		clAndroidTools.mCallFacebook();
	}
	
	
	public void NTF_BTN_RATE_APP()
	{
		Application.OpenURL("market://details?id=com.example.app");
		clGameRefs.pProfileManager.mSetRate(1);
	}
	
	
	
	
	
	/// <summary>
	/// Loads "Particles/PAR_" plus the name from Resources and instantiates it. The instance is
	/// named after the particle and placed at aPosition local to theParent; an empty name does
	/// nothing.
	/// </summary>
	protected void mFireParticle(string aParticle, Vector3 aPosition, Transform theParent)
	{
		if(aParticle.Length > 0)
		{
			string res = "Particles/PAR_"+ aParticle;
			
			GameObject _NewParticle = Instantiate(Resources.Load(res)) as GameObject;
			
			if (_NewParticle != null)
			{
				_NewParticle.name = aParticle;
				_NewParticle.transform.parent = theParent;
				_NewParticle.transform.localPosition = aPosition;
			}
		}
	}
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Returns false after showing an error popup when clAndroidTools reports no connection;
	/// callers return early on false.
	/// </summary>
	public static bool ValidateInternetWithWarningPopup()
	{
		if(!clAndroidTools.mIsConnected())
		{
			clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx], "no internet?", clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx], string.Empty, true);
			return false;
		}
		return true;
	}
}
