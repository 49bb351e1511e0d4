using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: the host's part of a Unity player. It sets the screen, platform and save folder,
/// creates the scene objects that no code of the project creates, and runs the frames.
/// </summary>
public static class clStart {

	public const float cFRAME_TIME = 1f / 30f;
	/// <summary>
	/// The news feed's server: on this machine, never the host that the game names.
	/// </summary>
	public const string cNEWS_URL = "http://127.0.0.1:8765/";
	public static readonly string[] cSUB_MENUS = { "SubMain", "SubOptions", "SubGameOver", "SubTutorial", "SubPause", "SubShop", "SubMissions" };
	public static readonly string[] cPOPUPS = { "PopupOk", "PopupYesNo", "PopupYesNoCancel", "PopupNoButtons", "PopupOkPitch",
		"PopupSpinner", "PopupUnlockChar", "PopupEarnedStars", "PopupJustSpinner", "PopupSocialShare", "PopupNewsfeed",
		"PopupHint", "PopupMissionReward", "PopupRevive", "PopupTutorial" };

	private static Dictionary<FieldInfo, object> pStatics;

	/// <summary>
	/// A new start of the player begins with the game's static fields as a new process has them:
	/// the first start records them, each later one (the tests' restarts) puts them back.
	/// </summary>
	private static void mResetStatics() {
		bool lFirst = pStatics == null;
		if (lFirst) pStatics = new Dictionary<FieldInfo, object>();
		foreach (Type lType in typeof(clLoader).Assembly.GetTypes()) {
			if (lType.IsGenericTypeDefinition) continue;
			foreach (FieldInfo lField in lType.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (lField.IsLiteral || lField.IsInitOnly) continue;
				if (lFirst) pStatics[lField] = mCopy(lField.GetValue(null));
				else lField.SetValue(null, mCopy(pStatics[lField]));
			}
		}
	}

	private static object mCopy(object aValue) {
		if (aValue is Array) return ((Array)aValue).Clone();
		if (aValue is IList && aValue.GetType().IsGenericType) return Activator.CreateInstance(aValue.GetType(), aValue);
		return aValue;
	}

	private static GameObject mObject(string aName, Vector3 aPosition) {
		GameObject lObject = new GameObject(aName);
		lObject.SetActive(false);
		lObject.transform.position = aPosition;
		return lObject;
	}

	private static Camera mCamera(GameObject aObject) {
		Camera lCamera = aObject.AddComponent<Camera>();
		lCamera.orthographicSize = 5f;
		return lCamera;
	}

	/// <summary>
	/// Builds the scene of a new start of the player, as Unity loads the first scene.
	/// </summary>
	public static void mBuildScene(string aSaveFolder, RuntimePlatform aPlatform, DeviceType aDevice, string aNewsURL = cNEWS_URL) {
		Engine.Reset();
		mResetStatics();
		clNewsManager.cURL = aNewsURL;
		Screen.width = 1280;
		Screen.height = 640;
		Application.platform = aPlatform;
		SystemInfo.deviceType = aDevice;
		Directory.CreateDirectory(aSaveFolder);
		Application.persistentDataPath = Application.dataPath = Path.GetFullPath(aSaveFolder);

		GameObject lMainCamera = mObject("Main Camera", new Vector3(0f, 0f, -10f));
		lMainCamera.tag = "MainCamera";
		mCamera(lMainCamera);
		lMainCamera.AddComponent<clMainCamera>();

		GameObject lMenuCamera = mObject("Menu Camera", new Vector3(0f, 0f, -10f));
		mCamera(lMenuCamera);
		lMenuCamera.AddComponent<clMenuCamera>();

		GameObject lArmory = mObject("Armory", Vector3.zero);
		lArmory.AddComponent<clArmory>();

		GameObject lDeal = mObject("Deal", Vector3.zero);
		clDeal lDeals = lDeal.AddComponent<clDeal>();
		lDeals.deals = new clDeal.stDeal[3];
		string[] lNames = { "MACHINE GUN", "RPG", "SHOTGUN" };
		string[] lDescs = { "+100 rounds next game", "+5 rockets next game", "+25 shells next game" };
		for (int i = 0; i < 3; i++) {
			lDeals.deals[i].dealName = lNames[i];
			lDeals.deals[i].dealDesc = lDescs[i];
			lDeals.deals[i].productID = i;
			lDeals.deals[i].dealIco = new Sprite();
		}

		GameObject lMenu = mObject("MenuManager", Vector3.zero);
		clMenuManager lMenuManager = lMenu.AddComponent<clMenuManager>();
		clPopupManager lPopupManager = lMenu.AddComponent<clPopupManager>();
		lMenuManager.pSubMenus = cSUB_MENUS;
		lMenuManager.pPopupManager = lPopupManager;
		lMenuManager.SubMenuShadowPrefab = Resources.Load("Menus/Shadow") as GameObject;
		lPopupManager.pPopupDefinitions = cPOPUPS;
		lPopupManager.pShadowPrefab = lMenuManager.SubMenuShadowPrefab.GetComponent<clFadeShadow>();

		GameObject lStore = mObject("Store", Vector3.zero);
		lStore.AddComponent<Sdkbox.IAP>();
		lStore.AddComponent<clIAPManager>();

		GameObject lLoader = mObject("Loader", Vector3.zero);
		clLoader lLoad = lLoader.AddComponent<clLoader>();
		lLoad.pSplashTitle = new GameObject("Splash").AddComponent<GUITexture>();
		lLoad.pText = new GameObject("LoadText").AddComponent<GUIText>();

		foreach (GameObject lObject in new[] { lMainCamera, lMenuCamera, lArmory, lDeal, lMenu, lStore, lLoader }) {
			lObject.SetActive(true);
		}
	}

	/// <summary>
	/// Runs frames of 1/30 s without waiting: the tests' clock.
	/// </summary>
	public static void mRun(int aFrames) {
		for (int i = 0; i < aFrames; i++) {
			Engine.Frame(cFRAME_TIME);
		}
	}

	/// <summary>
	/// Runs frames until the condition holds, at most aMaxSeconds of game time; true if it held.
	/// </summary>
	public static bool mRunUntil(Func<bool> aCondition, float aMaxSeconds) {
		for (int i = 0; i < aMaxSeconds / cFRAME_TIME; i++) {
			if (aCondition()) return true;
			Engine.Frame(cFRAME_TIME);
		}
		return aCondition();
	}
}
