using System;
using System.IO;
using AppodealAds.Unity.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// The end of a run: death with the revive offer, the game over screen, the deal, victory and the
/// end room, and the passive ads.
/// </summary>
public class EndTests {

	/// <summary>Taps Play on the main menu and runs until the run is under way.</summary>
	private static void mPlay() {
		clTestGame.mTap(clTestGame.mMenuObject("MainPivot/BtPlay"));
		Assert.True(clStart.mRunUntil(() => clGameData.pGame.pRunning && clGameRefs.pEngine.pScript != null, 10f));
		clStart.mRun(60);
	}

	/// <summary>
	/// The run's score is aScore, as kills would make it, and an object tagged Enemy touches the
	/// player, as an enemy does; runs until the revive popup or the game over screen is up.
	/// </summary>
	private static void mDie(int aScore) {
		clGameData.pProperties.pScore = aScore;
		GameObject lEnemy = new GameObject("Enemy");
		lEnemy.tag = "Enemy";
		lEnemy.AddComponent<BoxCollider>();
		lEnemy.transform.position = GameObject.FindObjectOfType<clPlayer>().transform.position + new Vector3(0f, 1f, 0f);
		clStart.mRun(2);
		UnityEngine.Object.Destroy(lEnemy);
		Assert.True(clStart.mRunUntil(() => GameObject.FindObjectOfType<clPopupRevive>() != null || mGameOverIdle(), 10f), "no revive offer nor game over screen");
		clStart.mRun(30);
	}

	private static bool mGameOverIdle() {
		clSubGameOver lOver = clGameRefs.pMenuManager.pScript.pSubMenu as clSubGameOver;
		return lOver != null && clTestGame.mMenuIdle() && lOver.hasEnabledButton;
	}

	private static void mTapPopup(string aPath) {
		clTestGame.mTap(GameObject.FindObjectOfType<clPopup>().transform.Find(aPath).gameObject);
	}

	private static int mPopups() {
		return clGameRefs.pMenuManager.pScript.pPopupManager.GetComponentsInChildren<clPopup>().Length;
	}

	[Fact]
	public void DeathThenAWatchedVideoRevivesWithTheScoreSavedAndReset() {
		clTestGame.mStartToMenu();
		mPlay();
		mDie(300);
		Assert.NotNull(GameObject.FindObjectOfType<clPopupRevive>());
		clStart.mRun(12);
		mTapPopup("Pivot/BtKeepGoing");
		Assert.True(clStart.mRunUntil(() => clGameData.pPlayer.pContinue, 5f), "not revived");
		clStart.mRun(2);
		Assert.True(clGameData.pGame.pRunning);
		Assert.Equal(0, clGameData.pProperties.pScore);
		Assert.Equal(300, clGameRefs.pProfileManager.mGetScoreBest());
		Assert.Equal(0, mPopups());
		// A second death in the same run is offered no revive.
		mDie(400);
		Assert.True(mGameOverIdle());
		Assert.Null(Engine.lastException);
	}

	[Theory]
	[InlineData("game over")]
	[InlineData("gauge runs out")]
	[InlineData("video fails to load")]
	[InlineData("video closed early")]
	public void ReviveOfferNotTakenEndsInGameOver(string aWay) {
		clTestGame.mStartToMenu();
		mPlay();
		mDie(300);
		clStart.mRun(12);
		Appodeal.pTestVideoFailsToLoad = aWay == "video fails to load";
		Appodeal.pTestVideoClosedEarly = aWay == "video closed early";
		if (aWay == "game over") mTapPopup("Pivot/BtGameOver");
		else if (aWay != "gauge runs out") mTapPopup("Pivot/BtKeepGoing");
		Assert.True(clStart.mRunUntil(mGameOverIdle, 10f), "no game over screen");
		clStart.mRun(30);
		Assert.Equal(0, mPopups());
		Assert.False(clGameData.pGame.pRunning);
		Assert.Equal("300", clTestGame.mMenuObject("MainPivot/Score").GetComponent<TextMesh>().text);
		Assert.Null(Engine.lastException);
	}

	/// <summary>
	/// The best of an earlier game is set through the profile as that game's over screen left it.
	/// </summary>
	[Theory]
	[InlineData(0, 0, false, false)]
	[InlineData(300, 0, true, false)]
	[InlineData(800, 1000, false, true)]
	[InlineData(700, 1000, false, false)]
	public void ReviveIsOfferedForAScoreNearTheBestWithAVideoLoaded(int aScore, int aBest, bool aNoVideo, bool aOffered) {
		clTestGame.mStartToMenu();
		int lPrevious = 0, lCurrent = 0, lBest = 0;
		bool lNewBest = false;
		clGameRefs.pProfileManager.mSetScore(aBest);
		clGameRefs.pProfileManager.mGetScore(ref lPrevious, ref lCurrent, ref lBest, ref lNewBest);
		Appodeal.pTestNoRewardedVideo = aNoVideo;
		mPlay();
		mDie(aScore);
		Assert.Equal(aOffered, GameObject.FindObjectOfType<clPopupRevive>() != null);
		Assert.Equal(!aOffered, mGameOverIdle());
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void GameOverScreenCountsUpAndANewBestSurvivesARestart() {
		string lSave = clTestGame.mStartToMenu();
		Appodeal.pTestNoRewardedVideo = true;
		mPlay();
		mDie(1234);
		Assert.Equal("1,234", clTestGame.mMenuObject("MainPivot/Score").GetComponent<TextMesh>().text);
		Assert.Equal("1,234", clTestGame.mMenuObject("MainPivot/Best").GetComponent<TextMesh>().text);
		Assert.False(clTestGame.mMenuObject("MainPivot/DealPivot").activeSelf);

		clTestGame.mStartToMenu(lSave);
		Assert.Equal(1234, clGameRefs.pProfileManager.mGetScoreBest());
		Appodeal.pTestNoRewardedVideo = true;
		mPlay();
		mDie(500);
		Assert.Equal("500", clTestGame.mMenuObject("MainPivot/Score").GetComponent<TextMesh>().text);
		Assert.Equal("1,234", clTestGame.mMenuObject("MainPivot/Best").GetComponent<TextMesh>().text);
		clTestGame.mTap(clTestGame.mMenuObject("MainPivot/BtMenu"));
		Assert.True(clStart.mRunUntil(() => clTestGame.mMenuIdle() && clGameRefs.pMenuManager.pScript.pSubMenu is clSubMain, 10f));
		Assert.Null(Engine.lastException);
	}

	/// <summary>
	/// Three games in a row, each ended by death and retried from the game over screen.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BannerAtStartAndAnInterstitialEveryThirdGameOverUnlessNoAds(bool aNoAds) {
		string lSave = clTestGame.mStartToMenu(null, RuntimePlatform.IPhonePlayer, DeviceType.Handheld);
		if (aNoAds) {
			clGameRefs.pProfileManager.mSetNoAds();
			clGameRefs.pProfileManager.mSaveData();
		}
		StringWriter lScreen = new StringWriter();
		TextWriter lOut = Console.Out;
		Console.SetOut(lScreen);
		try {
			clTestGame.mStartToMenu(lSave, RuntimePlatform.IPhonePlayer, DeviceType.Handheld);
			Assert.Equal(!aNoAds, Appodeal.pBannerShown);
			Appodeal.pTestNoRewardedVideo = true;
			mPlay();
			for (int i = 1; i <= 3; i++) {
				mDie(100);
				Assert.Equal(!aNoAds && i == 3, lScreen.ToString().Contains("Appodeal: show interstitial"));
				if (i == 3) break;
				clTestGame.mTap(clTestGame.mMenuObject("MainPivot/BtRetry"));
				Assert.True(clStart.mRunUntil(() => clGameData.pGame.pRunning, 10f), "no new run");
				Assert.Null(clGameRefs.pMenuManager.pScript.pSubMenu);
				clStart.mRun(60);
			}
		}
		finally {
			Console.SetOut(lOut);
		}
		Assert.Null(Engine.lastException);
	}

	/// <summary>The ad service may report the video closed before it reports it finished.</summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DealVideoGivesBonusAmmoForTheNextRun(bool aClosedFirst) {
		clTestGame.mStartToMenu();
		mPlay();
		mDie(0);
		Appodeal.pTestVideoClosedFirst = aClosedFirst;
		clTestGame.mTap(clTestGame.mMenuObject("MainPivot/DealPivot/BtDeal"));
		Assert.True(clStart.mRunUntil(() => GameObject.FindObjectOfType<clPopupOk>() != null, 5f), "no reward popup");
		int lProduct = clDeal.instance.deals[clDeal.lastDealIndex].productID;
		Assert.Equal(new[] { 100, 5, 25 }[lProduct], clGameRefs.pArmory.mGetWeaponAmmo(new[] { clArmory.cWEAPON_RIFFLE, clArmory.cWEAPON_RPG, clArmory.cWEAPON_SHOTGUN }[lProduct]));
		mTapPopup("BtA");
		clTestGame.mTap(clTestGame.mMenuObject("MainPivot/BtMenu"));
		Assert.True(clStart.mRunUntil(() => clTestGame.mMenuIdle() && clGameRefs.pMenuManager.pScript.pSubMenu is clSubMain, 10f));
		Assert.Equal(lProduct, clSubMain.extraType);
		mPlay();
		Assert.Equal(0, clGameRefs.pArmory.mGetWeaponAmmo(clArmory.cWEAPON_SHOTGUN) + clGameRefs.pArmory.mGetWeaponAmmo(clArmory.cWEAPON_RPG) + clGameRefs.pArmory.mGetWeaponAmmo(clArmory.cWEAPON_RIFFLE));
		Assert.Null(Engine.lastException);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DealVideoClosedEarlyOrFailedGivesNothing(bool aFails) {
		clTestGame.mStartToMenu();
		mPlay();
		mDie(0);
		Appodeal.pTestVideoClosedEarly = !aFails;
		Appodeal.pTestVideoFailsToLoad = aFails;
		clTestGame.mTap(clTestGame.mMenuObject("MainPivot/DealPivot/BtDeal"), 60);
		Assert.NotNull(GameObject.FindObjectOfType<clPopupOk>());
		Assert.Equal(1, mPopups());
		Assert.Equal(0, clGameRefs.pArmory.mGetWeaponAmmo(clArmory.cWEAPON_SHOTGUN) + clGameRefs.pArmory.mGetWeaponAmmo(clArmory.cWEAPON_RPG) + clGameRefs.pArmory.mGetWeaponAmmo(clArmory.cWEAPON_RIFFLE));
		Assert.Null(Engine.lastException);
	}

	/// <summary>
	/// The run starts on floor 1 (clGameData's floor number set as the last floor's ride leaves it),
	/// so the first ride of the elevator goes to floor 0.
	/// </summary>
	[Fact]
	public void VictoryPlaysTheEndRoomSavesTheScoreAndReturnsToTheMainMenu() {
		clTestGame.mStartToMenu();
		clTestGame.mTap(clTestGame.mMenuObject("MainPivot/BtPlay"));
		Assert.True(clStart.mRunUntil(() => clGameData.pGame.pRunning, 10f));
		clGameData.pFloor.pNumber = 1;
		clGameData.pProperties.pScore = 5000;
		Assert.True(clStart.mRunUntil(() => clGameData.pPlayer.pVictory, 30f), "no victory");
		Assert.True(clStart.mRunUntil(() => clGameRefs.pEndRoom != null && clGameRefs.pEndRoom.pScript != null, 10f), "no end room");
		GameObject lRoom = clGameRefs.pEndRoom.pObject;
		Assert.Equal(5000, clGameRefs.pProfileManager.mGetScoreBest());
		// The ally told to run before its idle wait is over still comes back to where it started.
		clEndFriendly lFriendly = lRoom.transform.Find("Friendly").GetComponent<clEndFriendly>();
		Vector3 lStart = lFriendly.transform.position;
		clStart.mRun(2);
		lFriendly.mSetRun();
		Assert.True(clStart.mRunUntil(() => Vector3.Distance(lFriendly.transform.position, lStart) > 2f, 3f));
		Assert.True(clStart.mRunUntil(() => Vector3.Distance(lFriendly.transform.position, lStart) <= 1f, 12f), "the ally did not run back to its start");
		Assert.True(clStart.mRunUntil(() => lRoom == null && clTestGame.mMenuIdle(), 40f), "no main menu after the end room");
		Assert.IsType<clSubMain>(clGameRefs.pMenuManager.pScript.pSubMenu);
		Assert.Null(Engine.lastException);
	}
}
