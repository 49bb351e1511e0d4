/*
 * Starts the built scene, taps Play and drives a run with simulated key holds and screen taps,
 * advancing frames through clStart and reading the player, HUD, control box, building and engine
 * state. The small finders look their object up again on each call, and mEngineState reads the
 * engine's private pPrgCtrl by reflection. mStartRun turns the tutorial off before Play and waits
 * until the controls are on and the elevator has stopped, so the tests that use it begin with the
 * player in control.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A run: Play from the main menu, the first-run tutorial, moving, firing, switching weapons and
/// riding the floors.
/// </summary>
public class RunTests {

	static clEngine mEngine() { return clGameRefs.pEngine.pScript; }
	static clCtrlBox mCtrlBox() { return Object.FindObjectOfType<clCtrlBox>(); }
	static clPlayer mPlayer() { return Object.FindObjectOfType<clPlayer>(); }
	static clHUD mHUD() { return Object.FindObjectOfType<clHUD>(); }
	static clBuilding mBuilding() { return Object.FindObjectOfType<clBuilding>(); }

	static string mEngineState() {
		return typeof(clEngine).GetField("pPrgCtrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mEngine()).ToString();
	}

	/// <summary>Taps Play on the main menu and runs until the run has started.</summary>
	static void mTapPlay() {
		clTestGame.mTap(clTestGame.mMenuObject("MainPivot/BtPlay"));
		Assert.True(clStart.mRunUntil(() => clGameRefs.pEngine != null && clGameRefs.pEngine.pScript != null && mCtrlBox() != null, 5f));
	}

	/// <summary>From a new start, with the tutorial already seen, to a run under the player's control.</summary>
	static void mStartRun() {
		clTestGame.mStartToMenu();
		// With the tutorial marked seen the run opens in Normal mode, not behind the tutorial
		// overlay.
		clGameRefs.pProfileManager.mSetTutorial(false);
		mTapPlay();
		Assert.True(clStart.mRunUntil(() => mCtrlBox().pEnabled && !clGameData.pFloor.pElevator, 10f));
	}

	static void mHold(KeyCode aKey, float aSeconds) {
		Input.HoldKey(aKey, aSeconds);
		// Runs the frames the hold lasts, truncated, plus two, so the hold is over before the
		// caller checks.
		clStart.mRun((int)(aSeconds / clStart.cFRAME_TIME) + 2);
	}

	static void mTapAt(Vector2 aPoint, int aFrames = 3) {
		Input.Tap(aPoint.x, aPoint.y);
		clStart.mRun(aFrames);
	}

	static Transform mActiveProjectile() {
		// Spent projectiles stay as children of their folder but are switched off, so the first
		// active child is the shot in flight; null when none is.
		foreach (Transform lChild in clGameRefs.pPlayfield.mGetParentFolder(clGameData.cASSET_TYPE_PROJECTILE)) {
			if (lChild.gameObject.activeSelf) return lChild;
		}
		return null;
	}

	[Fact]
	public void PlayStartsARunWithThePlayerInControl() {
		clTestGame.mStartToMenu();
		clGameRefs.pProfileManager.mSetTutorial(false);
		mTapPlay();
		Assert.Null(clGameRefs.pMenuManager.pScript.pSubMenu);
		Assert.True(clStart.mRunUntil(() => mCtrlBox().pEnabled && !clGameData.pFloor.pElevator, 10f));

		Assert.Equal("Process", mEngineState());
		Assert.True(clGameData.pGame.pRunning);
		Assert.Equal(clGameData.enGameMode.Normal, clGameData.pGame.pMode);
		Assert.Null(GameObject.Find("Game/StartRoom"));
		// A run begins at x 0 on floor 19, and the building's display shows the same number.
		Assert.Equal(0f, mPlayer().transform.position.x);
		Assert.Equal(19, clGameData.pFloor.pNumber);
		Assert.Equal("19", mBuilding().pTextDisplay.pText.text);
		Assert.Equal("0", mHUD().pScore.pValue.text);
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void FirstRunShowsTheTutorialUntilSpaceAndSavesItSeen() {
		string lSave = clTestGame.mStartToMenu();
		Assert.True(clGameRefs.pProfileManager.mGetTutorial());
		mTapPlay();
		Assert.Equal(clGameData.enGameMode.Tutorial, clGameData.pGame.pMode);
		// Kept now so it can be checked hidden once Space has ended the tutorial.
		GameObject lInfo = mCtrlBox().pTutorial.pInfo[0].pTransform.gameObject;
		Assert.True(clStart.mRunUntil(() => mCtrlBox().pTutorial.pButton.pTransform.gameObject.activeSelf, 10f));
		Assert.True(lInfo.activeSelf);
		Assert.Equal(1f, mCtrlBox().pTutorial.pInfo[0].pRenderer.color.a);

		// The elevator waits under the overlay and the controls stay off.
		float lFloorY = mBuilding().pTransform.localPosition.y;
		clStart.mRun(60);
		Assert.Equal(lFloorY, mBuilding().pTransform.localPosition.y);
		Assert.False(mCtrlBox().pEnabled);

		mHold(KeyCode.Space, 0.1f);
		Assert.True(clStart.mRunUntil(() => mCtrlBox().pEnabled, 2f));
		Assert.False(lInfo.activeSelf);
		Assert.Equal(clGameData.enGameMode.Normal, clGameData.pGame.pMode);
		Assert.True(clStart.mRunUntil(() => clGameData.pFloor.pNumber == 19, 4f));

		clTestGame.mStartToMenu(lSave);
		Assert.False(clGameRefs.pProfileManager.mGetTutorial());
		mTapPlay();
		Assert.Equal(clGameData.enGameMode.Normal, clGameData.pGame.pMode);
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void KeysMoveFireAndSwitchWeapons() {
		mStartRun();
		// The floor's zombies leave, so that nothing stops the shot or the player.
		foreach (Transform lChild in clGameData.pFloor.pCorridor) lChild.gameObject.SetActive(false);
		clPlayer lPlayer = mPlayer();

		mHold(KeyCode.RightArrow, 0.5f);
		Assert.True(lPlayer.transform.position.x > 0.3f);
		// Scale x is the facing: 1 after moving right, -1 after moving left.
		Assert.Equal(1f, lPlayer.transform.localScale.x);
		float lX = lPlayer.transform.position.x;
		mHold(KeyCode.LeftArrow, 1f);
		Assert.True(lPlayer.transform.position.x < lX);
		Assert.Equal(-1f, lPlayer.transform.localScale.x);

		clStart.mRun(30);
		// No frames follow the hold here; mRunUntil runs them until a shot appears.
		Input.HoldKey(KeyCode.Space, 0.1f);
		Assert.True(clStart.mRunUntil(() => mActiveProjectile() != null, 0.5f));
		Transform lShot = mActiveProjectile();
		float lStart = lShot.position.x;
		clStart.mRun(2);
		// The player faces left, so the shot's x falls, and it is switched off past x -9.
		Assert.True(lShot.position.x < lStart);
		Assert.True(clStart.mRunUntil(() => !lShot.gameObject.activeSelf, 2f));
		Assert.True(lShot.position.x < -9f);
		Assert.NotEqual("300", mHUD().pWeapon.pValue.text);

		// Each LeftControl press moves to the next weapon: the second shows 015 and the third 003,
		// with the matching HUD icon on.
		mHold(KeyCode.LeftControl, 0.1f);
		Assert.Equal("015", mHUD().pWeapon.pValue.text);
		Assert.True(mHUD().pWeapons[1].activeSelf);
		Assert.False(mHUD().pWeapons[0].activeSelf);
		mHold(KeyCode.LeftControl, 0.1f);
		Assert.Equal("003", mHUD().pWeapon.pValue.text);
		Assert.True(mHUD().pWeapons[2].activeSelf);
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void TouchesCountOnlyInsideTheControlRectangles() {
		clTestGame.mStartToMenu(aDevice: DeviceType.Handheld);
		mTapPlay();
		Assert.True(clStart.mRunUntil(() => mCtrlBox().pTutorial.pButton.pTransform.gameObject.activeSelf, 10f));
		// A touch on the button, under the middle of the screen, dismisses the tutorial.
		mTapAt(new Vector2(640, 153.6f));
		Assert.True(clStart.mRunUntil(() => mCtrlBox().pEnabled, 2f));
		Assert.True(clStart.mRunUntil(() => !clGameData.pFloor.pElevator, 4f));

		// Left, Right, ActionB, ActionA: 2 x 2 units around their places for a 2:1 screen.
		clCtrlBox.stControl[] lControls = mCtrlBox().pControls;
		// Each rectangle is 128 pixels square, two units at 64 pixels a unit, from y 89.6 to
		// 217.6, so the centres are x 192, 332.8, 947.2 and 1088 at y 153.6, the points tapped
		// below.
		float[] lLeftX = { 128, 268.8f, 883.2f, 1024 };
		for (int i = 0; i < 4; i++) {
			Assert.Equal(lLeftX[i], lControls[i].pRect.x, 2);
			Assert.Equal(89.6f, lControls[i].pRect.y, 2);
			Assert.Equal(128f, lControls[i].pRect.width, 2);
			Assert.Equal(128f, lControls[i].pRect.height, 2);
		}

		clPlayer lPlayer = mPlayer();
		// x 640 falls between Right's edge at 396.8 and ActionB's at 883.2, and y 300 is above the
		// tops at 217.6, so neither tap moves or fires.
		mTapAt(new Vector2(640, 150), 20);
		mTapAt(new Vector2(1100, 300), 20);
		Assert.Equal(0f, lPlayer.transform.position.x);
		Assert.Null(mActiveProjectile());

		// The release inside Right reads as its up on that frame only, and as no other's.
		Input.Tap(332.8f, 153.6f);
		// After one frame Right is not yet up; the next frame reports it up.
		clStart.mRun(1);
		Assert.False(mCtrlBox().mIsControlUp(clCtrlBox.enControlButton.Right));
		clStart.mRun(1);
		Assert.True(mCtrlBox().mIsControlUp(clCtrlBox.enControlButton.Right));
		Assert.False(mCtrlBox().mIsControlUp(clCtrlBox.enControlButton.Left));
		clStart.mRun(18);
		Assert.True(lPlayer.transform.position.x > 0f);
		mTapAt(new Vector2(192, 153.6f), 20);
		Assert.Equal(-1f, lPlayer.transform.localScale.x);
		// ActionA fires at once, checked after one frame; ActionB then switches to the 015 weapon
		// as LeftControl does.
		mTapAt(new Vector2(1088, 153.6f), 1);
		Assert.NotNull(mActiveProjectile());
		mTapAt(new Vector2(947.2f, 153.6f));
		Assert.Equal("015", mHUD().pWeapon.pValue.text);
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void AClearedFloorClosesTheDoorsAndRidesOneFloorDown() {
		mStartRun();
		clBuilding lBuilding = mBuilding();
		// The first door's vertex at y 1.3 is the open door; after the advance both the mesh and
		// the collider path sit at -1.3.
		Assert.Equal(1.3f, lBuilding.pFloors[0].pDoors[0].pMeshFilter.mesh.vertices[1].y);
		Assert.Equal(0, clGameData.pFloor.pIndex);

		lBuilding.mAdvanceNextFloor();
		Assert.True(clGameData.pFloor.pElevator);
		// Ten frames in, the doors have shut but the floor number still reads 19; it drops to 18
		// only when the ride ends.
		clStart.mRun(10);
		Assert.Equal(-1.3f, lBuilding.pFloors[0].pDoors[0].pMeshFilter.mesh.vertices[1].y);
		Assert.Equal(-1.3f, lBuilding.pFloors[0].pDoors[0].pCollider.GetPath(0)[2].y);
		Assert.Equal(19, clGameData.pFloor.pNumber);

		Assert.True(clStart.mRunUntil(() => !clGameData.pFloor.pElevator, 3f));
		Assert.Equal(18, clGameData.pFloor.pNumber);
		Assert.Equal("18", lBuilding.pTextDisplay.pText.text);
		Assert.Equal(1, clGameData.pFloor.pIndex);
		// The building has moved to local y -30.8 for the new floor index 1.
		Assert.Equal(-30.8f, lBuilding.pTransform.localPosition.y, 3);
		Assert.Null(Engine.lastException);
	}
}
