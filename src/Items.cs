/*
 * Three clItem subclasses spawn below the play area, rise into place and spin, and clItem_D also
 * fires a projectile and shakes the camera when collected. mDefaults resets position, rotation,
 * collider, shadow and the rise timer, plays the fade-in sound and sets pEnabled. Update runs the
 * base mWarmUp every frame and, while pEnabled is set, mMove and mRotate. The collider and shadow
 * are switched on only when mMove finishes the rise, so the collider is off for the whole rise.
 */
using UnityEngine;

public class clItem_B : clItem 
{
	//--------------------------------------
	// Constants:
	//--------------------------------------
	private const float cDEFAULT_POS_Y = 0.34f;
	/// <summary>
	/// The item eases from this height up to cDEFAULT_POS_Y, covering 0.95 units in 0.25 seconds.
	/// </summary>
	private const float cSTART_POS_Y = -0.61f;

	//--------------------------------------
	// Structs:
	//--------------------------------------
	private struct stMove
	{
		/// <summary>
		/// True from mDefaults until the rise completes; mMove does nothing once it is false.
		/// </summary>
		public bool pEnabled;
		/// <summary>
		/// Seconds since the rise began, accumulated from Time.deltaTime.
		/// </summary>
		public float pTime;
	}

	//--------------------------------------
	// Members:
	//--------------------------------------
	private float pAngle;
	private stMove pMove;

	/// <summary>
	/// mDefaults, mMove and mRotate use these references without null checks, so they must be
	/// assigned on the object.
	/// </summary>
	public BoxCollider pCollider;
	public Transform pShadow;
	public Transform pMesh;

	public override void mDefaults(int aType, int aID, float aPosX, clMonoBase.enSide aSide, clMonoBase.enDirection aDirection, int aBehavior)
	{
		pType = aType;
		pID = aID;

		// z is fixed at 2 and x stays at aPosX; only y is animated afterwards.
		pTransform.position = new Vector3(aPosX, cSTART_POS_Y, 2f);
		// Starts with no spin, keeping the 45 degree tilt about z that mRotate preserves.
		pMesh.localRotation = Quaternion.Euler(0f, 0f, 45f);
		pCollider.enabled = false;
		pShadow.gameObject.SetActive(false);
		pMove.pEnabled = true;
		pMove.pTime = 0f;
		pAngle = 0f;

		// The pitch varies between 0.9 and 1.1 on each spawn.
		float lPitch = Random.Range(0.9f, 1.1f);
		clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_ITEM_FADEIN, false, lPitch);

		pEnabled = true;
	}

	private void mMove()
	{
		if (!pMove.pEnabled) { return; }

		pMove.pTime += Time.deltaTime;

		// This is the rise progress, and SmoothStep clamps it to 0..1. For example, 0.125 s in
		// gives t = 0.5, which eases to 0.5, so y = -0.61 + 0.95 * 0.5 = -0.135.
		float t = pMove.pTime / 0.25f;
		float lPosY = Mathf.SmoothStep(cSTART_POS_Y, cDEFAULT_POS_Y, t);
		pTransform.position = new Vector3(pTransform.position.x, lPosY, pTransform.position.z);

		// Because of the clamp, a frame that overshoots 0.25 s still lands exactly on
		// cDEFAULT_POS_Y; the rise then ends and collision is enabled.
		if (t >= 1f)
		{
			pMove.pEnabled = false;
			pCollider.enabled = true;
			pShadow.gameObject.SetActive(true);
		}
	}

	private void mRotate()
	{
		// Spins at 180 degrees per second, one full turn every 2 seconds regardless of frame rate;
		// the angle is never wrapped.
		pAngle += 180f * Time.deltaTime;
		pMesh.localRotation = Quaternion.Euler(0f, pAngle, 45f);
	}

	//--------------------------------------
	// Updates:
	//--------------------------------------
	private void Update()
	{
		mWarmUp();

		if (pEnabled)
		{
			mMove();		
			mRotate();
		}
	}
}

public class clItem_C : clItem
{
	//--------------------------------------
	// Constants:
	//--------------------------------------
	private const float cDEFAULT_POS_Y = 0.34f;
	/// <summary>
	/// This start is deeper than clItem_B's, so the item covers 2.09 units in the same 0.25 seconds
	/// and rises faster.
	/// </summary>
	private const float cSTART_POS_Y = -1.75f;

	//--------------------------------------
	// Structs:
	//--------------------------------------
	private struct stMove
	{
		public bool pEnabled;
		public float pTime;
	}

	//--------------------------------------
	// Members:
	//--------------------------------------
	private float pAngle;
	private stMove pMove;

	public BoxCollider pCollider;
	public Transform pShadow;
	public Transform pMesh;

	public override void mDefaults(int aType, int aID, float aPosX, clMonoBase.enSide aSide, clMonoBase.enDirection aDirection, int aBehavior)
	{
		pType = aType;
		pID = aID;

		pTransform.position = new Vector3(aPosX, cSTART_POS_Y, 2f);
		pMesh.localRotation = Quaternion.Euler(0f, 0f, 45f);
		pCollider.enabled = false;
		pShadow.gameObject.SetActive(false);
		pMove.pEnabled = true;
		pMove.pTime = 0f;
		pAngle = 0f;

		float lPitch = Random.Range(0.9f, 1.1f);
		clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_ITEM_FADEIN, false, lPitch);

		pEnabled = true;
	}
	private void mMove()
	{
		if (!pMove.pEnabled) { return; }

		pMove.pTime += Time.deltaTime;

		float t = pMove.pTime / 0.25f;
		float lPosY = Mathf.SmoothStep(cSTART_POS_Y, cDEFAULT_POS_Y, t);
		pTransform.position = new Vector3(pTransform.position.x, lPosY, pTransform.position.z);

		if (t >= 1f)
		{
			pMove.pEnabled = false;
			pCollider.enabled = true;
			pShadow.gameObject.SetActive(true);
		}
	}

	private void mRotate()
	{
		pAngle += 180f * Time.deltaTime;
		pMesh.localRotation = Quaternion.Euler(0f, pAngle, 45f);
	}

	//--------------------------------------
	// Updates:
	//--------------------------------------
	private void Update()
	{
		mWarmUp();

		if (pEnabled)
		{
			mMove();		
			mRotate();
		}
	}
}

public class clItem_D : clItem
{
	//--------------------------------------
	// Constants:
	//--------------------------------------
	private const float cDEFAULT_POS_Y = 0.34f;
	private const float cSTART_POS_Y = -1.75f;

	//--------------------------------------
	// Structs:
	//--------------------------------------
	private struct stMove
	{
		public bool pEnabled;
		public float pTime;
	}

	//--------------------------------------
	// Members:
	//--------------------------------------
	private float pAngle;
	private stMove pMove;

	public BoxCollider pCollider;
	public Transform pShadow;
	public Transform pMesh;

	public override void mDefaults(int aType, int aID, float aPosX, clMonoBase.enSide aSide, clMonoBase.enDirection aDirection, int aBehavior)
	{
		pType = aType;
		pID = aID;

		pTransform.position = new Vector3(aPosX, cSTART_POS_Y, 2f);
		pMesh.localRotation = Quaternion.Euler(0f, 0f, 45f);
		pCollider.enabled = false;
		pShadow.gameObject.SetActive(false);
		pMove.pEnabled = true;
		pMove.pTime = 0f;
		pAngle = 0f;

		float lPitch = Random.Range(0.9f, 1.1f);
		clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_ITEM_FADEIN, false, lPitch);

		pEnabled = true;
	}
	private void mMove()
	{
		if (!pMove.pEnabled) { return; }

		pMove.pTime += Time.deltaTime;

		float t = pMove.pTime / 0.25f;
		float lPosY = Mathf.SmoothStep(cSTART_POS_Y, cDEFAULT_POS_Y, t);
		pTransform.position = new Vector3(pTransform.position.x, lPosY, pTransform.position.z);

		if (t >= 1f)
		{
			pMove.pEnabled = false;
			pCollider.enabled = true;
			pShadow.gameObject.SetActive(true);
		}
	}

	private void mRotate()
	{
		pAngle += 180f * Time.deltaTime;
		pMesh.localRotation = Quaternion.Euler(0f, pAngle, 45f);
	}

	/// <summary>
	/// The order is create, then position with identity rotation, then defaults; each step finds
	/// the asset by type and ID.
	/// </summary>
	private void mCreateProjectile(int aType, int aID, Vector3 aPosition)
	{
		clGameRefs.pAssetManager.mCreateAsset(aType, aID, null);
		clGameRefs.pAssetManager.mSetAssetProperties(aType, aID, aPosition, Quaternion.identity);
		clGameRefs.pAssetManager.mSetAssetDefaults(aType, aID);
	}

	//--------------------------------------
	// Updates:
	//--------------------------------------
	private void Update()
	{
		mWarmUp();

		if (pEnabled)
		{
			mMove();		
			mRotate();
		}
	}

	//--------------------------------------
	// Event handlers:
	//--------------------------------------
	public override void mItemCollected()
	{
		// The projectile spawns at x and z zero, at the item's current height, which is
		// cDEFAULT_POS_Y once the rise is done.
		Vector3 lPos = new Vector3(0f, pTransform.position.y, 0f);
		mCreateProjectile(clGameData.cASSET_TYPE_PROJECTILE, clProjectileDefs.cPROJECTILE_D, lPos);

		clGameRefs.pMainCamera.pScript.mSetShake(2, 0.1f, 0.005f, 0f);
	}
}
