using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the classes that the game's files used and did not hold.
/// </summary>
public class ClassTests {

	[Fact]
	public void NotificationsReachHandlersWithOrWithoutDataAndSkipDestroyedObservers() {
		clTestGame.mStartToMenu();
		Component lSender = clGameRefs.pGameManager;
		clGameRefs.pNewsManager.pStoreURL = "market://details?id=news";
		clNotificationCenter.PostNotification(lSender, "NTF_NEWSFEED_RESULT", new Hashtable { { "result", 0 } });
		Assert.Equal("market://details?id=news", Application.lastOpenedURL);

		clNotificationCenter.PostNotification(lSender, "NTF_BTN_RATE_APP");
		Assert.Equal("market://details?id=com.example.app", Application.lastOpenedURL);

		Object.Destroy(clGameRefs.pMenuManager.pScript.pSubMenu.gameObject);
		clStart.mRun(1);
		Application.lastOpenedURL = null;
		clNotificationCenter.PostNotification(lSender, "NTF_BTN_RATE_APP");
		Assert.Null(Application.lastOpenedURL);
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void FadeIsTrueWhileRunningThenFalseAndTheNextCallStartsAnother() {
		clStart.mBuildScene(clTestGame.mNewSaveFolder(), RuntimePlatform.LinuxPlayer, DeviceType.Desktop);
		int lFrames = 0;
		while (clScreenFader.mFade(-10, Color.black, 0f, 1f, 0.5f, false)) { clStart.mRun(1); lFrames++; }
		Assert.InRange(lFrames, 14, 16);
		Assert.Equal(1f, clScreenFader.pAlpha);
		Assert.True(clScreenFader.pVisible);
		Assert.True(clScreenFader.mFade(-10, Color.black, 1f, 0f, 0.5f, true));
		Assert.Equal(1f, clScreenFader.pAlpha);
		while (clScreenFader.mFade(-10, Color.black, 1f, 0f, 0.5f, true)) clStart.mRun(1);
		Assert.False(clScreenFader.pVisible);
	}

	[Fact]
	public void BestScoreSurvivesARestartAndALowerScoreIsNoNewBest() {
		string lSave = clTestGame.mStartToMenu();
		clProfileManager lProfile = clGameRefs.pProfileManager;
		lProfile.mSetScore(500);
		int lPrevious = 0, lCurrent = 0, lBest = 0;
		bool lNewBest = false;
		lProfile.mGetScore(ref lPrevious, ref lCurrent, ref lBest, ref lNewBest);
		Assert.Equal((0, 500, 500, true), (lPrevious, lCurrent, lBest, lNewBest));
		lProfile.mSaveData();

		clTestGame.mStartToMenu(lSave);
		lProfile = clGameRefs.pProfileManager;
		Assert.Equal(500, lProfile.mGetScoreBest());
		lProfile.mSetScore(300);
		lProfile.mGetScore(ref lPrevious, ref lCurrent, ref lBest, ref lNewBest);
		Assert.Equal((500, 300, 500, false), (lPrevious, lCurrent, lBest, lNewBest));
	}

	[Fact]
	public void APivotWakesAndSpringsOverFrames() {
		clStart.mBuildScene(clTestGame.mNewSaveFolder(), RuntimePlatform.LinuxPlayer, DeviceType.Desktop);
		GameObject lObject = new GameObject("Pivot");
		clMenuPositionComponent lPivot = lObject.AddComponent<clMenuPositionComponent>();
		Assert.Equal(new Vector3(0f, 10f, 0f), lObject.transform.localPosition);
		lPivot.SpringToShowingPosition();
		Assert.False(lPivot.IsIdle());
		clStart.mRun(15);
		Assert.True(lPivot.IsIdle());
		Assert.Equal(Vector3.zero, lObject.transform.localPosition);
	}
}
