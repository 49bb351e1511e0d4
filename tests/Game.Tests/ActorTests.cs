using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The pooled actors in a run: enemies shot and scored, floor items, ammo and reward boxes,
/// survivors, and the enemy that reaches the player.
/// </summary>
public class ActorTests {

	/// <summary>
	/// Starts the program, taps Play and runs until the first run's tutorial waits in the
	/// elevator: the HUD and player are up, and no floor enemy is out yet.
	/// </summary>
	private static void mStartRun() {
		clTestGame.mStartToMenu();
		Input.Tap(640, 256);
		Assert.True(clStart.mRunUntil(() => clGameData.pGame.pMode == clGameData.enGameMode.Tutorial && clGameData.pFloor.pElevator, 20f));
		Assert.NotNull(clGameRefs.pHUD);
	}

	/// <summary>
	/// Dismisses the tutorial with Space and runs until the doors of floor 19 open.
	/// </summary>
	private static void mPlayFloor19() {
		Assert.True(clStart.mRunUntil(() => {
			if (clGameData.pGame.pMode == clGameData.enGameMode.Tutorial) Input.HoldKey(KeyCode.Space, 0.1f);
			return clGameData.pFloor.pReaction && !clGameData.pFloor.pElevator;
		}, 30f));
	}

	/// <summary>
	/// Spawns from the pool as clBuilding.mCreateAsset does, under the corridor.
	/// </summary>
	private static GameObject mSpawn(int aType, int aID, float aPosX, clMonoBase.enDirection aDirection) {
		clAssetManager lAssets = clGameRefs.pAssetManager;
		lAssets.mCreateAsset(aType, aID, clGameData.pFloor.pCorridor);
		lAssets.mSetAssetProperties(aType, aID, Vector3.zero);
		GameObject lObject = lAssets.mGetAssetGameObject();
		if (aType == 6) lAssets.mSetAssetDefaults(aType, aID, new Vector3(aPosX, 0, 0), clMonoBase.enSide.Null, aDirection, 0);
		else lAssets.mSetAssetDefaults(aType, aID, aPosX, clMonoBase.enSide.Null, aDirection, 0);
		return lObject;
	}

	/// <summary>
	/// Fires one projectile of aID into the middle of a collider, as clPlayer creates them, and
	/// runs two frames, so the pool's next shot is a new trigger hit.
	/// </summary>
	private static void mShoot(int aID, BoxCollider aTarget) {
		clAssetManager lAssets = clGameRefs.pAssetManager;
		lAssets.mCreateAsset(100, aID, null);
		lAssets.mSetAssetProperties(100, aID, aTarget.transform.TransformPoint(aTarget.center), Quaternion.Euler(0, 180, 0));
		lAssets.mSetAssetDefaults(100, aID);
		clStart.mRun(2);
	}

	private static object mField(object aObject, string aName) {
		return aObject.GetType().GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(aObject);
	}

	private static clPlayer mPlayer() {
		return (clPlayer)mField(clGameRefs.pEngine.pScript, "pPlayer");
	}

	private static int mAmmo(int aWeapon) {
		Array lWeapons = (Array)mField(mPlayer(), "pWeapon");
		return (int)mField(lWeapons.GetValue(aWeapon), "pAmmo");
	}

	private static string mText(string aHUDChild) {
		return clGameRefs.pHUD.transform.Find(aHUDChild).GetComponent<TextMesh>().text;
	}

	[Fact]
	public void ShootingAnEnemyScoresItsPointsOnTheHUD() {
		mStartRun();
		mPlayFloor19();
		int lEnemies = clGameData.pFloor.pEnemies;
		// Face left, where zombies of floor 19 stand, and keep firing the rifle.
		Input.HoldKey(KeyCode.LeftArrow, 0.05f);
		Assert.True(clStart.mRunUntil(() => {
			Input.HoldKey(KeyCode.Space, 0.1f);
			return clGameData.pProperties.pScore > 0;
		}, 10f));
		Assert.Equal(100, clGameData.pProperties.pScore);
		Assert.Equal(lEnemies - 1, clGameData.pFloor.pEnemies);
		Assert.Equal("100", mText("Score"));
		// The hit's effect is removed a short time after it appears.
		Transform lEffect = clGameRefs.pPlayfield.mGetParentFolder(clPlayfield.enParent.Particles).Find("EnemyImpact");
		Assert.NotNull(lEffect);
		clStart.mRun(90);
		Assert.True(lEffect == null);
		// So is one that sets its systems' layer and has an entry with no system.
		GameObject lLayered = new GameObject("Layered");
		lLayered.SetActive(false);
		clAutoDestructParticleSystem lParticles = lLayered.AddComponent<clAutoDestructParticleSystem>();
		lParticles.overrideLayer = true;
		lParticles.sortingLayerName = "Effects";
		lParticles.particles = new[] { new clParticleData(), new clParticleData { particleSystem = lLayered.AddComponent<ParticleSystem>(), autoDestruct = true } };
		lLayered.AddComponent<Renderer>();
		lLayered.SetActive(true);
		Assert.Equal("Effects", lLayered.GetComponent<Renderer>().sortingLayerName);
		clStart.mRun(90);
		Assert.True(lLayered == null);
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void EachEnemyTypeTakesItsOwnRifleHitsAndScoresItsOwnPoints() {
		mStartRun();
		// Enemy id, rifle bullets to kill, points.
		int[,] lRules = { { 0, 4, 100 }, { 1, 3, 200 }, { 2, 4, 100 }, { 3, 20, 1000 }, { 5, 34, 2000 } };
		for (int i = 0; i < lRules.GetLength(0); i++) {
			GameObject lEnemy = mSpawn(6, lRules[i, 0], 6f, clMonoBase.enDirection.Right);
			BoxCollider lBody = lEnemy.GetComponent<BoxCollider>();
			int lScore = clGameData.pProperties.pScore, lEnemies = clGameData.pFloor.pEnemies, lShots = 0;
			while (lBody.enabled && lShots < 100) { mShoot(0, lBody); lShots++; }
			Assert.Equal(lRules[i, 1], lShots);
			Assert.Equal(lScore + lRules[i, 2], clGameData.pProperties.pScore);
			Assert.Equal(lEnemies - 1, clGameData.pFloor.pEnemies);
		}
		Assert.Equal(clAuxFunctions.mFormatValue(clGameData.pProperties.pScore), mText("Score"));
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void ThePusherLosesItsWeaponFirstThenDiesForItsPoints() {
		mStartRun();
		GameObject lEnemy = mSpawn(6, 4, 6f, clMonoBase.enDirection.Left);
		BoxCollider lBody = lEnemy.GetComponent<BoxCollider>();
		GameObject lWeapon = lEnemy.transform.Find("Weapon").gameObject;
		int lEnemies = clGameData.pFloor.pEnemies;
		for (int i = 0; i < 34; i++) mShoot(0, lBody);
		Assert.False(lWeapon.activeSelf);
		Assert.Equal(0, clGameData.pProperties.pScore);
		clStart.mRun(10);
		for (int i = 0; i < 4; i++) mShoot(0, lBody);
		Assert.False(lBody.enabled);
		Assert.Equal(1500, clGameData.pProperties.pScore);
		Assert.Equal(lEnemies - 1, clGameData.pFloor.pEnemies);
		// One that turns round at the view's edge and then loses its weapon is hit where its
		// character is, and a blast in the pause after the loss kills it.
		lEnemy = mSpawn(6, 4, 8.5f, clMonoBase.enDirection.Right);
		lBody = lEnemy.GetComponent<BoxCollider>();
		clStart.mRun(70);
		for (int i = 0; i < 34; i++) mShoot(0, lBody);
		Assert.Equal(lEnemy.transform.Find("Character").position.x, lBody.transform.TransformPoint(lBody.center).x, 2);
		mShoot(3, lBody);
		Assert.False(lBody.enabled);
		Assert.Equal(3000, clGameData.pProperties.pScore);
		// The next pusher's loop sound starts.
		mSpawn(6, 4, 6f, clMonoBase.enDirection.Left);
		Assert.True(clGameRefs.pSoundManager.mIsSoundPlaying((int)clSoundManager.enSoundID.Move_Enemy));
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void RocketsBlastsAndTheHelperKillAtOnce() {
		mStartRun();
		// A rocket kills a zombie at once, the bomb's blast a mutant, and the helper a forklift.
		GameObject lZombie = mSpawn(6, 0, 6f, clMonoBase.enDirection.Right);
		mShoot(2, lZombie.GetComponent<BoxCollider>());
		Assert.Equal(100, clGameData.pProperties.pScore);
		GameObject lMutant = mSpawn(6, 5, 6f, clMonoBase.enDirection.Left);
		mShoot(3, lMutant.GetComponent<BoxCollider>());
		Assert.Equal(2100, clGameData.pProperties.pScore);
		GameObject lForklift = mSpawn(6, 3, -4f, clMonoBase.enDirection.Right);
		mSpawn(4, 0, -12f, clMonoBase.enDirection.Right);
		Assert.True(clStart.mRunUntil(() => !lForklift.GetComponent<BoxCollider>().enabled, 3f));
		Assert.Equal(3100, clGameData.pProperties.pScore);
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void AmmoPickupsFillTheirWeaponUpTo999AndARewardBoxFillsAll() {
		mStartRun();
		int lRifle = mAmmo(0), lShotgun = mAmmo(1), lRPG = mAmmo(2);
		// The player stands at x 0 in the elevator; a pickup there rises and is collected.
		mSpawn(3, 1, 0f, clMonoBase.enDirection.Null);
		clStart.mRun(15);
		Assert.Equal(lShotgun + 5, mAmmo(1));
		for (int i = 0; i < 10; i++) { mSpawn(3, 0, 0f, clMonoBase.enDirection.Null); clStart.mRun(15); }
		Assert.Equal(999, mAmmo(0));
		Assert.Equal("999", mText("Weapon"));
		mSpawn(7, 0, 0f, clMonoBase.enDirection.Null);
		clStart.mRun(20);
		Assert.Equal(999, mAmmo(0));
		Assert.Equal(lShotgun + 15, mAmmo(1));
		Assert.Equal(lRPG + 2, mAmmo(2));
		Assert.True(lRifle < 999);
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void ARescuedSurvivorScores500AndLeavesARewardBox() {
		mStartRun();
		GameObject lSurvivor = mSpawn(1, 0, -3f, clMonoBase.enDirection.Right);
		clGameData.pFloor.pFriendlies = 1;
		Assert.True(clStart.mRunUntil(() => !lSurvivor.activeSelf, 5f));
		Assert.Equal(500, clGameData.pProperties.pScore);
		Assert.Equal(0, clGameData.pFloor.pFriendlies);
		Transform lReward = clGameData.pFloor.pCorridor.Find("Reward_A");
		Assert.True(lReward != null && lReward.gameObject.activeSelf);
		Assert.Equal("500", mText("Score"));
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void AnEnemyThatReachesThePlayerKillsHim() {
		mStartRun();
		// A still body on the player's layer in a blade's reach: the blade is live only from 20% to
		// 30% of each swing, the swings after the first too.
		GameObject lStill = new GameObject("Still");
		lStill.layer = LayerMask.NameToLayer("Player");
		lStill.AddComponent<BoxCollider>();
		lStill.transform.position = new Vector3(4f, 1f, 0f);
		GameObject lBlader = mSpawn(6, 1, 8f, clMonoBase.enDirection.Left);
		Animator lSwing = lBlader.transform.Find("Mesh").GetComponent<Animator>();
		BoxCollider lBlade = lBlader.transform.Find("WeaponHit").GetComponent<BoxCollider>();
		int lLive = 0;
		for (int i = 0; i < 90; i++) {
			clStart.mRun(1);
			AnimatorStateInfo lState = lSwing.GetCurrentAnimatorStateInfo(0);
			if (!lBlade.enabled) continue;
			lLive++;
			Assert.True(lState.IsName("Base Layer.attack") && lState.normalizedTime >= 0.2f && lState.normalizedTime < 0.34f);
		}
		Assert.True(lLive >= 6);
		lBlader.SetActive(false);
		UnityEngine.Object.Destroy(lStill);
		GameObject lPusher = mSpawn(6, 4, 6f, clMonoBase.enDirection.Left);
		mSpawn(6, 1, -4f, clMonoBase.enDirection.Right);
		Assert.True(clStart.mRunUntil(() => clGameData.pPlayer.pDead, 5f));
		Assert.Equal("GameOver", mField(clGameRefs.pEngine.pScript, "pPrgCtrl").ToString());
		// A pusher out at the death that the helper then breaks leaves the next pusher's loop sound.
		mSpawn(4, 0, -12f, clMonoBase.enDirection.Right);
		Assert.True(clStart.mRunUntil(() => !lPusher.transform.Find("Weapon").gameObject.activeSelf, 5f));
		mSpawn(6, 4, 6f, clMonoBase.enDirection.Left);
		Assert.True(clGameRefs.pSoundManager.mIsSoundPlaying((int)clSoundManager.enSoundID.Move_Enemy));
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void WalkingIntoAFloorItemLightsTheElevator() {
		mStartRun();
		mPlayFloor19();
		clBuilding lBuilding = (clBuilding)mField(clGameRefs.pEngine.pScript, "pBuilding");
		// The floor's first item, a light, set down just right of the player as clBuilding.mItems does.
		Transform lItem = mSpawn(2, 0, clGameData.pPlayer.pPosition.x + 1.5f, clMonoBase.enDirection.Null).transform;
		Assert.True(clStart.mRunUntil(() => {
			Input.HoldKey(KeyCode.RightArrow, 0.1f);
			return !lItem.gameObject.activeSelf || clGameData.pPlayer.pDead;
		}, 3f));
		Assert.False(clGameData.pPlayer.pDead);
		Assert.Equal(1, (int)mField(mField(lBuilding, "pElevator"), "pCount"));
		Assert.Null(Engine.lastException);
	}

	/// <summary>
	/// Collects an item of aID at the player in the elevator, with the building's current item
	/// set to aID as its floor list would.
	/// </summary>
	private static void mCollectItem(clBuilding aBuilding, int aID) {
		FieldInfo lField = typeof(clBuilding).GetField("pItems", BindingFlags.Instance | BindingFlags.NonPublic);
		object lItems = lField.GetValue(aBuilding);
		lItems.GetType().GetField("pID").SetValue(lItems, aID);
		lItems.GetType().GetField("pAmount").SetValue(lItems, 5f);
		lField.SetValue(aBuilding, lItems);
		mSpawn(2, aID, 0f, clMonoBase.enDirection.Null);
		clStart.mRun(15);
	}

	[Fact]
	public void EachItemActsByItsID() {
		mStartRun();
		clBuilding lBuilding = (clBuilding)mField(clGameRefs.pEngine.pScript, "pBuilding");
		MeshRenderer[] lLights = lBuilding.pElevator.pLights;
		Material[] lColours = lBuilding.pElevator.pMaterials;
		// The lights are grey and none is lit, as when a floor's doors open.
		lBuilding.pElevator.pCount = 0;
		// 0 light and 1 key: the next elevator light turns yellow.
		mCollectItem(lBuilding, 0);
		mCollectItem(lBuilding, 1);
		Assert.Same(lColours[1], lLights[0].material);
		Assert.Same(lColours[1], lLights[1].material);
		// 2 helper: the power-up runs in from an edge and kills the enemies it touches.
		GameObject lZombie = mSpawn(6, 0, 6f, clMonoBase.enDirection.Left);
		mCollectItem(lBuilding, 2);
		Assert.True(clGameData.pFloor.pCorridor.Find("PowerUp_A").gameObject.activeSelf);
		Assert.True(clStart.mRunUntil(() => !lZombie.GetComponent<BoxCollider>().enabled, 5f));
		Assert.Null(Engine.lastException);
	}

	[Fact]
	public void TheBombKillsEveryEnemyInTheViewForItsPoints() {
		mStartRun();
		mPlayFloor19();
		clBuilding lBuilding = (clBuilding)mField(clGameRefs.pEngine.pScript, "pBuilding");
		// A mutant and a pusher, and zombies near both edges of the view, beside the floor's own.
		mSpawn(6, 5, -6f, clMonoBase.enDirection.Right);
		mSpawn(6, 2, 6f, clMonoBase.enDirection.Left);
		mSpawn(6, 0, -9.2f, clMonoBase.enDirection.Right);
		mSpawn(6, 0, 9.2f, clMonoBase.enDirection.Left);
		Assert.Equal(0, clGameData.pProperties.pScore);
		mCollectItem(lBuilding, 3);
		// Every enemy out, the floor's own too, is dead and has scored its points (by enemy id).
		int[] lPoints = { 100, 200, 100, 1000, 1500, 2000 };
		int lScore = 0;
		foreach (clEnemy lEnemy in clGameData.pFloor.pCorridor.GetComponentsInChildren<clEnemy>()) {
			Assert.False(lEnemy.GetComponent<BoxCollider>().enabled);
			lScore += lPoints[lEnemy.pID];
		}
		Assert.True(lScore >= 2300);
		Assert.Equal(lScore, clGameData.pProperties.pScore);
		Assert.NotNull(clGameRefs.pPlayfield.mGetParentFolder(101).Find("LevelExplode"));
		Assert.Null(Engine.lastException);
	}
}
