/*
 * Drives the built scene through clTestGame and clStart: each test starts to the main menu, taps a
 * menu, HUD or popup object, runs frames until a sub-menu or popup shows, and checks the menu
 * manager, profile, console text or Application.lastOpenedURL. Popup results reach the test
 * through clResult. The newsfeed tests hand the start a clNewsServer's URL, poll on the machine's
 * clock, and pass the save folder one start returns to the next start as a later launch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's jobs: options, how to play, rate, like, leaderboard, pause and the newsfeed;
/// the tutorial and missions sub-menus and the popups that no code requests.
/// </summary>
public class MenuTests {

	/// <summary>
	/// Read on each use, not kept, so it gives the menu manager clGameRefs holds at that moment,
	/// also after a test has started the game again.
	/// </summary>
	static clMenuManager Menu { get { return clGameRefs.pMenuManager.pScript; } }

	static GameObject mPopupButton(int aID, string aName = "BtA") {
		return Menu.pPopupManager.GetPopupInstanceByID(aID).transform.Find(aName).gameObject;
	}

	static bool mShows(int aIndex) {
		return clTestGame.mMenuIdle() && Menu.activeSubMenuIndex == aIndex;
	}

	[Fact]
	public void OptionsOpensAndItsBackButtonReturnsToTheMainMenu() {
		clTestGame.mStartToMenu();
		clTestGame.mTap(clTestGame.mMenuObject("MainPivot/BtOptions"));
		Assert.True(clStart.mRunUntil(() => mShows(clMenuManager.SUB_IDX_OPTIONS), 2f));
		clTestGame.mTap(clTestGame.mMenuObject("BtBack"));
		Assert.True(clStart.mRunUntil(() => mShows(clMenuManager.SUB_IDX_MAIN_MENU), 2f));
		Assert.IsType<clSubMain>(Menu.pSubMenu);
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void HowToPlayOpensTheTutorialPopupAndItsButtonClosesIt() {
		clTestGame.mStartToMenu();
		clTestGame.mTap(clTestGame.mMenuObject("MainPivot/BtTutorial"));
		// After a fresh start the popup opened here is found under id 1; once its BtA is tapped
		// the same lookup gives null.
		Assert.IsType<clPopupTutorial>(Menu.pPopupManager.GetPopupInstanceByID(1));
		clTestGame.mTap(mPopupButton(1));
		Assert.Null(Menu.pPopupManager.GetPopupInstanceByID(1));
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void RateOpensTheMarketAndSetsTheRateFlag() {
		clTestGame.mStartToMenu();
		clTestGame.mTap(clTestGame.mMenuObject("MainPivot/BtRate"));
		Assert.Equal("market://details?id=com.example.app", Application.lastOpenedURL);
		object lData = typeof(clProfileManager).GetField("pData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(clGameRefs.pProfileManager);
		Assert.Equal(1, ((clProfileManager.clData)lData).pRate);
	}

	[Theory]
	[InlineData(RuntimePlatform.LinuxPlayer, DeviceType.Desktop)]
	[InlineData(RuntimePlatform.Android, DeviceType.Handheld)]
	public void LikeOffLineShowsNoInternetAndOkClosesIt(RuntimePlatform aPlatform, DeviceType aDevice) {
		clTestGame.mStartToMenu(null, aPlatform, aDevice);
		clTestGame.mTap(clTestGame.mMenuObject("MainPivot/BtLike"));
		clPopupOk lPopup = Assert.IsType<clPopupOk>(Menu.pPopupManager.GetPopupInstanceByID(1));
		Assert.Equal("Error", lPopup.caption.text);
		Assert.Equal("no internet?", lPopup.message.text);
		Assert.Equal("OK", lPopup.buttonAText.text);
		clTestGame.mTap(mPopupButton(1));
		Assert.Null(Menu.pPopupManager.GetPopupInstanceByID(1));
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void LeaderboardOnAndroidAsksForSignInAndPostsNoScoreWhileSignedOut() {
		// The launch, the tap and a direct post all run inside mConsoleOf, and the text it returns
		// is searched for the platform's log lines.
		string lLog = clTestGame.mConsoleOf(() => {
			clTestGame.mStartToMenu(null, RuntimePlatform.Android, DeviceType.Handheld);
			clTestGame.mTap(clTestGame.mMenuObject("MainPivot/BtGameCenter"));
			clGameRefs.pGameManager.mGameCenterPostScore();
		});
		// One sign-in at load and one for the leaderboard; neither opens the board or posts.
		Assert.Equal(2, lLog.Split("PlayGamesPlatform: not signed in").Length - 1);
		Assert.DoesNotContain("show leaderboard", lLog);
		Assert.DoesNotContain("PlayGamesPlatform: score", lLog);
		Assert.False(clGameCenterWrapper.pInstance.mIsUserAuthenticated());
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void PauseButtonFreezesTheRunAndResumeGoesOn() {
		clTestGame.mStartToMenu();
		clTestGame.mTap(clTestGame.mMenuObject("MainPivot/BtPlay"));
		// The HUD slides down into view when the player walks in.
		Assert.True(clStart.mRunUntil(() => clGameRefs.pHUD != null && clGameRefs.pHUD.transform.position.y == 0f && clScreenFader.pAlpha <= 0f, 15f));
		clTestGame.mTap(clGameRefs.pHUD.transform.Find("BtPause").gameObject);
		// While the pause sub-menu shows, the game is marked paused with Time.timeScale at 0;
		// Resume must return the menu to OFFLINE and the scale to 1.
		Assert.True(clStart.mRunUntil(() => mShows(clMenuManager.SUB_IDX_PAUSE), 1f));
		Assert.True(clGameData.pPaused);
		Assert.Equal(0f, Time.timeScale);
		clTestGame.mTap(clTestGame.mMenuObject("BtResume"));
		Assert.True(clStart.mRunUntil(() => Menu.pCurrentState == clMenuManager.STATE.OFFLINE, 1f));
		Assert.False(clGameData.pPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void TutorialAndMissionsSubMenusOpenAndGoBackToTheMainMenu() {
		clTestGame.mStartToMenu();
		clGameRefs.pGameManager.mEventBtTutorial();
		Assert.True(clStart.mRunUntil(() => mShows(clMenuManager.SUB_IDX_TUTORIAL), 2f));
		clTestGame.mTap(clTestGame.mMenuObject("BtBack"));
		Assert.True(clStart.mRunUntil(() => mShows(clMenuManager.SUB_IDX_MAIN_MENU), 2f));
		Menu.RequestMenuIndex(clMenuManager.SUB_IDX_MISSIONS);
		Assert.True(clStart.mRunUntil(() => mShows(clMenuManager.SUB_IDX_MISSIONS), 2f));
		Assert.IsType<clSubMissions>(Menu.pSubMenu);
		clTestGame.mTap(clTestGame.mMenuObject("BtBack"));
		Assert.True(clStart.mRunUntil(() => mShows(clMenuManager.SUB_IDX_MAIN_MENU), 2f));
		Assert.Null(Engine.lastException);
	}

	/// <summary>Observes the result notification of the popups that a test requests.</summary>
	public class clResult : MonoBehaviour {
		/// <summary>
		/// Static, so it outlives the component and is shared by every test; the popup test clears
		/// it before its caller is created.
		/// </summary>
		public static readonly List<int> pResults = new List<int>();
		/// <summary>
		/// Registers under the same name the test passes to RequestPopupOK, and the method below
		/// carries that name, so the popup's result notification reaches it.
		/// </summary>
		void Awake() { clNotificationCenter.AddObserver(this, "NTF_TEST_RESULT"); }
		public void NTF_TEST_RESULT(clNotification aNotification) { pResults.Add((int)aNotification.pData[clPopupManager.HASH_RESULT]); }
	}

	/// <summary>
	/// aShares holds pairs of a button name and the text its handler writes to the console; rows
	/// without them press only BtA.
	/// </summary>
	[Theory]
	// The share popup's other buttons (name, then what its handler logs) run their own handlers.
	[InlineData(clPopupManager.POPUP_ID_SOCIAL_SHARE, typeof(clPopupSocialShare), 1, "BtFreeGames", "FREE GAMES",
		"BtGooglePlus", "G+", "BtFacebook", "FACEBOOK", "BtTwitter", "TWITTER", "BtFriends", "SHARE")]
	[InlineData(clPopupManager.POPUP_ID_HINT, typeof(clPopupOk), 1)]
	// The mission reward's first press loads the next mission; the second closes it.
	[InlineData(clPopupManager.POPUP_ID_MISSION_REWARD, typeof(clPopupMissionReward), 2)]
	public void UnrequestedPopupsOpenAndTheirButtonReportsToTheCaller(int aType, Type aClass, int aPresses, params string[] aShares) {
		clTestGame.mStartToMenu();
		clResult.pResults.Clear();
		// Unity runs Awake inside AddComponent, so the observer is registered before the popup is
		// requested.
		new GameObject("Caller").AddComponent<clResult>();
		int lID = Menu.pPopupManager.RequestPopupOK(aType, "Title", "Text", "OK", "NTF_TEST_RESULT");
		Assert.IsType(aClass, Menu.pPopupManager.GetPopupInstanceByID(lID));
		clStart.mRun(30);
		// i steps by two over the pairs: for the share row, i = 0 taps BtFreeGames and expects
		// FREE GAMES, up to i = 8 with BtFriends and SHARE.
		for (int i = 0; i < aShares.Length; i += 2)
			Assert.Equal(aShares[i + 1], clTestGame.mConsoleOf(() => clTestGame.mTap(mPopupButton(lID, aShares[i]))).Trim());
		// The list is checked empty before each press, so with two presses the first one reports
		// nothing and only the last reports.
		for (int i = 0; i < aPresses; i++) {
			Assert.Empty(clResult.pResults);
			clTestGame.mTap(mPopupButton(lID));
		}
		// Exactly one result, button A, and the popup is gone.
		Assert.Equal(new[] { clPopupManager.RESULT_BTN_A }, clResult.pResults);
		Assert.Null(Menu.pPopupManager.GetPopupInstanceByID(lID));
		Assert.Null(Engine.lastException);
	}

	//--------------------------------------------------------------------------
	// Newsfeed

	static bool mNewsShown() {
		return Menu.pPopupManager.GetPopupInstanceByID(1) is clPopupNewsfeed;
	}

	/// <summary>
	/// The download runs on the machine's clock, not the frames': frames go on until the popup is
	/// offered or five seconds have passed.
	/// </summary>
	static bool mRunForNews() {
		DateTime lUntil = DateTime.Now.AddSeconds(5);
		while (!mNewsShown() && DateTime.Now < lUntil) clStart.mRun(1);
		return mNewsShown();
	}

	/// <summary>nf_N.jpg as the news server keeps it: an image whose last 130 bytes start with the two store links.</summary>
	public static byte[] mNewsFile(string aGoogleURL) {
		// Writes 200 zero bytes, then a 130-byte tail: the two links, each as BinaryWriter's
		// length prefix and UTF-8 text, then zero padding. Here the links take 31 and 38 bytes, so
		// the padding is 61 and the file 330 bytes. Links over 130 bytes together would make the
		// padding size negative.
		MemoryStream lStream = new MemoryStream();
		BinaryWriter lWriter = new BinaryWriter(lStream);
		lWriter.Write(new byte[200]);
		long lTail = lStream.Position;
		lWriter.Write("https://apps.example.com/other");
		lWriter.Write(aGoogleURL);
		lWriter.Write(new byte[130 - (lStream.Position - lTail)]);
		return lStream.ToArray();
	}

	[Fact]
	public void SecondLaunchDownloadsTheNewsAndYesOpensItsGoogleLink() {
		using (clNewsServer lServer = new clNewsServer(mNewsFile("market://details?id=com.example.other"))) {
			string lSave = clTestGame.mStartToMenu(null, RuntimePlatform.LinuxPlayer, DeviceType.Desktop, lServer.pURL);
			// The first launch with a new save offers no news; the second, on the same save
			// folder, fetches nf_0.jpg and offers it.
			Assert.False(mRunForNews());
			clTestGame.mStartToMenu(lSave, RuntimePlatform.LinuxPlayer, DeviceType.Desktop, lServer.pURL);
			Assert.True(mRunForNews());
			Assert.Equal(new[] { "/nf_0.jpg" }, lServer.pRequests);
			clTestGame.mTap(mPopupButton(1, "BtA"));
			Assert.Equal("market://details?id=com.example.other", Application.lastOpenedURL);
			Assert.Null(Menu.pPopupManager.GetPopupInstanceByID(1));
			Assert.Null(Engine.lastException);
		}
	}

	[Fact]
	public void NewsIsFetchedEveryOtherLaunchAndNoClosesIt() {
		using (clNewsServer lServer = new clNewsServer(mNewsFile("market://details?id=com.example.other"))) {
			// One save folder for all four launches, so the launch count carries over between
			// them.
			string lSave = clTestGame.mNewSaveFolder();
			for (int lLaunch = 0; lLaunch < 4; lLaunch++) {
				// Cleared at each launch, so the check after the loop shows the last popup, closed
				// with BtB, opened no link.
				Application.lastOpenedURL = null;
				clTestGame.mStartToMenu(lSave, RuntimePlatform.LinuxPlayer, DeviceType.Desktop, lServer.pURL);
				bool lShown = mRunForNews();
				// Launches 0 and 2 show nothing and 1 and 3 show the news; the two fetches ask for
				// nf_0 and then nf_1.
				Assert.Equal(lLaunch % 2 == 1, lShown);
				if (lShown) {
					clTestGame.mTap(mPopupButton(1, "BtB"));
					Assert.Null(Menu.pPopupManager.GetPopupInstanceByID(1));
				}
			}
			Assert.Equal(new[] { "/nf_0.jpg", "/nf_1.jpg" }, lServer.pRequests);
			Assert.Null(Application.lastOpenedURL);
			Assert.Null(Engine.lastException);
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ShortFileOrUnreachableServerShowsNoNews(bool aServerUp) {
		using (clNewsServer lServer = new clNewsServer(new byte[100])) {
			string lURL = lServer.pURL;
			// Stopping the server before the start leaves its URL pointing at a port no listener
			// answers.
			if (!aServerUp) lServer.Dispose();
			string lSave = clTestGame.mStartToMenu(null, RuntimePlatform.LinuxPlayer, DeviceType.Desktop, lURL);
			clTestGame.mStartToMenu(lSave, RuntimePlatform.LinuxPlayer, DeviceType.Desktop, lURL);
			Assert.False(mRunForNews());
			// A reachable server still gets its short file saved as newsfeed.jpg, though no popup
			// follows; an unreachable one leaves no file.
			Assert.Equal(aServerUp, File.Exists(Path.Combine(lSave, "newsfeed.jpg")));
			Assert.Null(Engine.lastException);
		}
	}
}

/// <summary>
/// A news server on 127.0.0.1 for one test: it answers every path with the same file and keeps
/// the paths asked for. Dispose stops it.
/// </summary>
public sealed class clNewsServer : IDisposable {
	readonly HttpListener pListener = new HttpListener();
	readonly byte[] pFile;
	public readonly List<string> pRequests = new List<string>();
	public readonly string pURL;

	public clNewsServer(byte[] aFile) {
		pFile = aFile;
		// Port 0 makes the system choose a free loopback port; it is read and the socket stopped
		// so the HttpListener can bind that port instead.
		TcpListener lPort = new TcpListener(IPAddress.Loopback, 0);
		lPort.Start();
		pURL = "http://127.0.0.1:" + ((IPEndPoint)lPort.LocalEndpoint).Port + "/";
		lPort.Stop();
		pListener.Prefixes.Add(pURL);
		pListener.Start();
		Task.Run(mServe);
	}

	async Task mServe() {
		try {
			while (pListener.IsListening) {
				// Close makes the pending GetContextAsync throw, which ends the loop through the
				// catch below.
				HttpListenerContext lContext = await pListener.GetContextAsync();
				pRequests.Add(lContext.Request.Url.AbsolutePath);
				lContext.Response.OutputStream.Write(pFile, 0, pFile.Length);
				lContext.Response.Close();
			}
		} catch (Exception) {
			// Stopped.
		}
	}

	/// <summary>
	/// Set on the first Dispose so a second one, as when a test disposes early inside its using
	/// block, does nothing.
	/// </summary>
	bool pStopped;

	public void Dispose() {
		if (pStopped) return;
		pStopped = true;
		pListener.Close();
	}
}
