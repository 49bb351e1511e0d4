using AppodealAds.Unity.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// The store: the no-ads purchase and restore through the billing stand-in, and the shop sub-menu.
/// </summary>
public class StoreTests {

	/// <summary>
	/// Read through on every use, because each mStartToMenu builds a new scene with its own popup
	/// manager.
	/// </summary>
	static clPopupManager Popups { get { return clGameRefs.pMenuManager.pScript.pPopupManager; } }

	[Fact]
	public void BuyingNoAdsUnpaidShowsTheStoreWaitThenReportsTheFailureAndBackClosesTheWaitOnly() {
		clTestGame.mStartToMenu(null, RuntimePlatform.Android, DeviceType.Handheld);
		// The callback writes the store's result here; 0 means no answer yet, which the waits
		// below rely on.
		int lResult = 0;
		clGameRefs.pIAPManager.mPurchaseProduct("noads", r => lResult = r);
		clStart.mRun(1);
		// The first popup of this run is found under ID 1; the second purchase's wait appears
		// under ID 2.
		clPopupNoButtons lWait = Assert.IsType<clPopupNoButtons>(Popups.GetPopupInstanceByID(1));
		Assert.Equal("Please wait", lWait.caption.text);
		Assert.Equal("Connecting to the store...", lWait.message.text);
		// mRunUntil gives false if no answer comes within 2 seconds.
		Assert.True(clStart.mRunUntil(() => lResult != 0, 2f));
		Assert.Equal(clIAPManager.cRESULT_FAILED, lResult);
		clStart.mRun(2);
		Assert.Null(Popups.GetPopupInstanceByID(1));

		// Back closes the wait; the store's answer still reaches the caller.
		lResult = 0;
		clGameRefs.pIAPManager.mPurchaseProduct("noads", r => lResult = r);
		clStart.mRun(2);
		Assert.IsType<clPopupNoButtons>(Popups.GetPopupInstanceByID(2));
		Input.HoldKey(KeyCode.Escape, 0.05f);
		clStart.mRun(3);
		Assert.Null(Popups.GetPopupInstanceByID(2));
		// The wait is gone but no result has arrived, so Back closed only the popup and did not
		// cancel the purchase.
		Assert.Equal(0, lResult);
		Assert.True(clStart.mRunUntil(() => lResult != 0, 2f));
		Assert.Equal(clIAPManager.cRESULT_FAILED, lResult);
		Assert.False(clGameRefs.pProfileManager.mGetNoAds());
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void PaidNoAdsHidesTheBannerAndTheNextStartShowsNoBannerNorNews() {
		// The news points to another app, so a request from the next start would show in
		// pRequests.
		using (clNewsServer lServer = new clNewsServer(MenuTests.mNewsFile("market://details?id=com.example.other"))) {
			// The save folder is kept so the second start reuses the stored no-ads flag.
			string lSave = clTestGame.mStartToMenu(null, RuntimePlatform.IPhonePlayer, DeviceType.Handheld, lServer.pURL);
			Assert.True(Appodeal.pBannerShown);
			Sdkbox.IAP.pTestPays = true;
			int lResult = 0;
			clGameRefs.pIAPManager.mPurchaseProduct("noads", r => lResult = r);
			Assert.True(clStart.mRunUntil(() => lResult != 0, 2f));
			Assert.Equal(clIAPManager.cRESULT_OK, lResult);
			Assert.False(Appodeal.pBannerShown);
			Assert.True(clGameRefs.pProfileManager.mGetNoAds());

			clTestGame.mStartToMenu(lSave, RuntimePlatform.IPhonePlayer, DeviceType.Handheld, lServer.pURL);
			// Gives a news request or banner 60 frames to appear before checking that none did.
			clStart.mRun(60);
			Assert.True(clGameRefs.pProfileManager.mGetNoAds());
			Assert.False(Appodeal.pBannerShown);
			Assert.Empty(lServer.pRequests);
			Assert.Null(Popups.GetPopupInstanceByID(1));
			Assert.Null(Engine.lastException);
		}
	}

	[Fact]
	public void RestoreGivesBackOnlyWhatTheStoreHolds() {
		clTestGame.mStartToMenu();
		int lResult = 0;
		clGameRefs.pIAPManager.mRestoreTransactions(r => lResult = r);
		Assert.True(clStart.mRunUntil(() => lResult != 0, 2f));
		Assert.Equal(clIAPManager.cRESULT_FAILED, lResult);
		Assert.False(clGameRefs.pProfileManager.mGetNoAds());

		// The store now holds noads, so the same restore call succeeds.
		Sdkbox.IAP.mTestAddOwned("noads");
		lResult = 0;
		clGameRefs.pIAPManager.mRestoreTransactions(r => lResult = r);
		Assert.True(clStart.mRunUntil(() => lResult != 0, 2f));
		Assert.Equal(clIAPManager.cRESULT_OK, lResult);
		Assert.True(clGameRefs.pProfileManager.mGetNoAds());
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void ShopOpensAfterTheFadeAndItsBackButtonReturnsToTheMainMenu() {
		clTestGame.mStartToMenu();
		clMenuManager lMenu = clGameRefs.pMenuManager.pScript;
		clGameRefs.pGameManager.mEventBtShop();
		// mMenuIdle also needs the fader fully clear, so this waits out the fade as well.
		Assert.True(clStart.mRunUntil(() => clTestGame.mMenuIdle() && lMenu.activeSubMenuIndex == clMenuManager.SUB_IDX_SHOP, 5f));
		clTestGame.mTap(clTestGame.mMenuObject("BtBack"));
		Assert.True(clStart.mRunUntil(() => clTestGame.mMenuIdle() && lMenu.activeSubMenuIndex == clMenuManager.SUB_IDX_MAIN_MENU, 2f));
		Assert.IsType<clSubMain>(lMenu.pSubMenu);
		Assert.Null(Engine.lastException);
	}
}
