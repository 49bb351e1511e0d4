using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the start does and steps its frames; each test gets a new save folder.
/// </summary>
public static class clTestGame {

	public static string mNewSaveFolder() {
		return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	/// <summary>
	/// A new start of the program in aSave (a new folder by default), run until the main menu is
	/// idle.
	/// </summary>
	public static string mStartToMenu(string aSave = null, RuntimePlatform aPlatform = RuntimePlatform.LinuxPlayer,
		DeviceType aDevice = DeviceType.Desktop, string aNewsURL = clStart.cNEWS_URL) {
		aSave = aSave ?? mNewSaveFolder();
		AppodealAds.Unity.Api.Appodeal.mTestReset();
		Sdkbox.IAP.mTestReset();
		clStart.mBuildScene(aSave, aPlatform, aDevice, aNewsURL);
		UnityEngine.Random.InitState(7);
		Assert.True(clStart.mRunUntil(() => mMenuIdle(), 30f), "the main menu did not come up");
		Assert.Null(Engine.lastException);
		return aSave;
	}

	public static bool mMenuIdle() {
		return clGameRefs.pMenuManager != null && clGameRefs.pMenuManager.pScript != null
			&& clGameRefs.pMenuManager.pScript.pCurrentState == clMenuManager.STATE.IDLE
			&& clGameRefs.pMenuManager.pScript.pSubMenu != null && clScreenFader.pAlpha <= 0f;
	}

	/// <summary>
	/// Taps the middle of an object through the menu camera, as a player would, and runs a few
	/// frames.
	/// </summary>
	public static void mTap(GameObject aObject, int aFrames = 3) {
		Vector3 lPoint = clGameRefs.pMenuCamera.pScript.pCamera.WorldToScreenPoint(aObject.transform.position);
		Input.Tap(lPoint.x, lPoint.y);
		clStart.mRun(aFrames);
	}

	/// <summary>
	/// What aAction prints on the console.
	/// </summary>
	public static string mConsoleOf(Action aAction) {
		StringWriter lOut = new StringWriter();
		TextWriter lConsole = Console.Out;
		Console.SetOut(lOut);
		try {
			aAction();
		} finally {
			Console.SetOut(lConsole);
		}
		return lOut.ToString();
	}

	/// <summary>
	/// An object of the sub-menu on show, by its path inside it.
	/// </summary>
	public static GameObject mMenuObject(string aPath) {
		return clGameRefs.pMenuManager.pScript.pSubMenu.transform.Find(aPath).gameObject;
	}
}
