/*
 * Scripts a friendly character's end-scene sequence as a per-frame state machine. After 2 s idle,
 * or at once via mSetRun, it runs to pTarget and salutes. Once the animator reaches Idle, it shows
 * its weapon and fires at each pEnemies entry in turn. It then drops the weapon, waves, and runs
 * back to where it started. pTime is a shared timer, and mSteps runs after every state to play
 * footsteps.
 */
using UnityEngine;

public class clEndFriendly : MonoBehaviour
{
	public Animator pAnimator;
	public Transform pTarget;
	
	public stWeapon pWeapon;
	/// <summary>
	/// Shot in array order, and each entry's script gets mDie when its turn ends. mFire indexes
	/// this without a length check, so it needs at least one entry.
	/// </summary>
	public stEnemies[] pEnemies;
	
	enPrgCtrl pPrgCtrl;
	
	Transform pTransform;
	
	AnimatorStateInfo pAnimLayerState;
	readonly int cANIM_STATE_RUN = Animator.StringToHash("Base Layer.runBathroom");
	readonly int cANIM_STATE_SALUTE = Animator.StringToHash("Base Layer.Salute");
	readonly int cANIM_STATE_IDLE = Animator.StringToHash("Base Layer.Idle");
	readonly int cANIM_STATE_MINI_GUN = Animator.StringToHash("Base Layer.MiniGun");
	readonly int cANIM_STATE_MINI_GUN_IDLE = Animator.StringToHash("Base Layer.MiniGun_Idle");
	readonly int cANIM_STATE_MINI_GUN_TRANS_IDLE = Animator.StringToHash("Base Layer.MiniGun_Trans_Idle");
	readonly int cANIM_STATE_TRANS_IDLE = Animator.StringToHash("Base Layer.Trans_Idle");
	readonly int cANIM_STATE_WAVE_HAND = Animator.StringToHash("Base Layer.WaveHand");
	
	/// <summary>
	/// Start point captured when the run begins. Away turns back toward it and stops within 1 unit.
	/// </summary>
	Vector3 pSource;
	
	float pTime;
	
	// Steps ///////////////////////////////////////////////////////////////////////
	
	public struct stSteps
	{
		public bool pEnabled;
		public float pTime;
		public float pVolume;
		public bool pFadeOut;
		public bool pFadeIn;
	}
	/// <summary>
	/// pEnabled gates step ticks. pVolume runs from 0 to 100 and is ramped only while a fade flag
	/// is set; otherwise steps play at default volume.
	/// </summary>
	stSteps pSteps;
	
	// Enemies /////////////////////////////////////////////////////////////////////
	
	int pEnemyTargetIdx;
	
	[System.Serializable]
	public struct stEnemies
	{
		public Transform pTransform;
		public clEndEnemy pScript;
	}
	
	// Weapon //////////////////////////////////////////////////////////////////////
	
	int pSoundWeaponFireID;
	/// <summary>
	/// Seconds since the last shot in Fire.
	/// </summary>
	float pTriggerTime;
	
	[System.Serializable]
	public struct stWeapon
	{
		public Transform pTransform;
		public Transform pFirePivot;
		public clEndWeapon pScript;
	}
	
	// Sounds //////////////////////////////////////////////////////////////////////
	
	int pSoundDummyID;
	
	// Private /////////////////////////////////////////////////////////////////////
	
	void mFireParticle(string aParticle, Vector3 aPosition)
	{
		if(aParticle.Length > 0)
		{
			string lParticlePath = "Particles/PAR_" + aParticle;
			GameObject lParticleObject = Instantiate(Resources.Load(lParticlePath)) as GameObject;
			if(lParticleObject != null)
			{
				lParticleObject.name = aParticle;
				lParticleObject.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clPlayfield.enParent.Particles);
				lParticleObject.transform.position = aPosition;
			}
		}
	}
	
	void mCreateProjectile(int aType, int aID, Vector3 aPosition, Quaternion aRotation)
	{
		clGameRefs.pAssetManager.mCreateAsset(aType, aID, null);
		clGameRefs.pAssetManager.mSetAssetProperties(aType, aID, aPosition, aRotation);
		clGameRefs.pAssetManager.mSetAssetDefaults(aType, aID);
	}
	
	void mSteps()
	{
		if(pSteps.pEnabled)
		{
			pSteps.pTime += Time.deltaTime;
			if(pSteps.pTime >= 0.25f)
			{
				pSteps.pTime = pSteps.pTime - 0.25f;
				int lID = UnityEngine.Random.Range(clGameDefs.cSOUND_STEP_RUN_1, clGameDefs.cSOUND_STEP_RUN_3 + 1);
				if(pSteps.pFadeOut)
				{
					// Volume moves by 500 times deltaTime per step tick, not per second. At 60 fps
					// each tick shifts about 8.3, so a full fade takes about 12 ticks, 3 s.
					pSteps.pVolume -= 500 * Time.deltaTime;
					if(pSteps.pVolume < 0) pSteps.pVolume = 0;
					clGameRefs.pSoundManager.mPlaySound(lID, 0, pSteps.pVolume);
				}
				else if(pSteps.pFadeIn)
				{
					pSteps.pVolume += 500 * Time.deltaTime;
					if(pSteps.pVolume > 100) pSteps.pVolume = 100;
					clGameRefs.pSoundManager.mPlaySound(lID, 0, pSteps.pVolume);
				}
				else
				{
					clGameRefs.pSoundManager.mPlaySound(lID);
				}
			}
		}
	}
	
	void mSetStepsFadeIn()
	{
		pSteps.pFadeIn = true;
		pSteps.pFadeOut = false;
		pSteps.pVolume = 0.0f;
		pSteps.pEnabled = true;
	}
	
	void mSetStepsFadeOut()
	{
		pSteps.pFadeIn = false;
		pSteps.pFadeOut = true;
		pSteps.pVolume = 100;
		pSteps.pEnabled = true;
	}
	
	// IDLE ////////////////////////////////////////////////////////////////////////
	
	void mIdle()
	{
		pTime += Time.deltaTime;
		if(pTime >= 2.0f)
		{
			pTime = 0.0f;
			pSource = pTransform.position;
			mSetStepsFadeIn();
			pPrgCtrl = enPrgCtrl.Run;
		}
	}
	
	// RUN /////////////////////////////////////////////////////////////////////////
	
	void mRun()
	{
		// Moves before measuring, so the checks below use this frame's new position.
		pTransform.Translate(Vector3.forward * (4 * Time.deltaTime));
		pTransform.position = new Vector3(pTransform.position.x, -0.4f, pTransform.position.z);
		
		float lDistance = Vector3.Distance(pTarget.position, pTransform.position);
		// Steering stops inside 2 units, so the last stretch is straight ahead. Arrival within 1
		// unit stops steps and starts the salute.
		if(lDistance > 2.0f)
		{
			Quaternion lLookRotation = Quaternion.LookRotation(pTarget.position - pTransform.position, Vector3.up);
			// Clearing x and z leaves only the y and w parts, a turn about the vertical axis, so
			// the body stays upright.
			lLookRotation.x = 0.0f;
			lLookRotation.z = 0.0f;
			transform.rotation = Quaternion.Slerp(pTransform.rotation, lLookRotation, Time.deltaTime * 2.0f);
		}
		
		if(lDistance <= 1.0f)
		{
			pSteps.pEnabled = false;
			pAnimator.CrossFade(cANIM_STATE_SALUTE, 0.25f);
			pPrgCtrl = enPrgCtrl.Salute;
		}
	}
	
	// SALUTE //////////////////////////////////////////////////////////////////////
	
	void mSalute()
	{
		pAnimLayerState = pAnimator.GetCurrentAnimatorStateInfo(0);
		// Advances only once the animator's current state is Idle.
		if(pAnimLayerState.fullPathHash == cANIM_STATE_IDLE)
		{
			pTime = 0.0f;
			pWeapon.pTransform.gameObject.SetActive(true);
			clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_WEAPON_RELOAD_RIFLE);
			clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_WEAPON_RIFLE, true, 0.1f, ref pSoundWeaponFireID);
			pAnimator.CrossFade(cANIM_STATE_MINI_GUN, 0.25f);
			pPrgCtrl = enPrgCtrl.Fire;
		}
	}
	
	// FIRE ////////////////////////////////////////////////////////////////////////
	
	void mFire()
	{
		pTime += Time.deltaTime;
		
		// Turns toward the current enemy at 6 times deltaTime, three times the run's rate. Shots
		// use this target rotation, so they fly where the body is turning to, not where it faces
		// now.
		Quaternion lLookRotation = Quaternion.LookRotation(pEnemies[pEnemyTargetIdx].pTransform.position - pTransform.position, Vector3.up);
		lLookRotation.x = 0.0f;
		lLookRotation.z = 0.0f;
		pTransform.rotation = Quaternion.Slerp(pTransform.rotation, lLookRotation, Time.deltaTime * 6.0f);
		
		pTriggerTime += Time.deltaTime;
		if(pTriggerTime >= 0.1f)
		{
			// Resetting to 0 drops the frame overshoot, so each shot interval is 0.1 s or slightly
			// more.
			pTriggerTime = 0.0f;
			mCreateProjectile(clGameDefs.cGAME_ELEMENT_PROJECTILE, clProjectileDefs.cPROJECTILE_F, pWeapon.pFirePivot.position, lLookRotation);
			mFireParticle("MuzzleFlashShotgunRight", pWeapon.pFirePivot.position);
		}
		
		// Each enemy gets 0.5 s of fire before mDie, so three enemies take about 1.5 s.
		// Subtracting carries the overshoot into the next turn.
		if(pTime > 0.5f)
		{
			pTime -= 0.5f;
			pEnemies[pEnemyTargetIdx].pScript.mDie();
			pEnemyTargetIdx++;
			if(pEnemyTargetIdx >= pEnemies.Length)
			{
				pTime = 0.0f;
				// Stops the fire sound by its sound number, not by the stored ID.
				clGameRefs.pSoundManager.mStopSound(clGameDefs.cSOUND_WEAPON_RIFLE);
				pAnimator.CrossFade(cANIM_STATE_MINI_GUN_IDLE, 0.25f);
				pPrgCtrl = enPrgCtrl.FireIdle;
			}
		}
	}
	
	// FIRE IDLE ///////////////////////////////////////////////////////////////////
	
	void mFireIdle()
	{
		pTime += Time.deltaTime;
		
		Quaternion lLookRotation = Quaternion.LookRotation(pTarget.position - pTransform.position, Vector3.up);
		lLookRotation.x = 0.0f;
		lLookRotation.z = 0.0f;
		transform.rotation = Quaternion.Slerp(pTransform.rotation, lLookRotation, Time.deltaTime * 2.0f);
		
		// After 0.75 s of turning toward pTarget, the weapon script drops the weapon and the
		// transition animation starts.
		if(pTime >= 0.75f)
		{
			pTime = 0.0f;
			pWeapon.pScript.mDropWeapon();
			clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_DROP_WEAPON);
			pAnimator.CrossFade(cANIM_STATE_MINI_GUN_TRANS_IDLE, 0.25f);
			pPrgCtrl = enPrgCtrl.Come;
		}
	}
	
	// Come ////////////////////////////////////////////////////////////////////////
	
	void mCome()
	{
		pAnimLayerState = pAnimator.GetCurrentAnimatorStateInfo(0);
		// The 0.75 s wait counts only frames already in Trans_Idle, so the delay starts when that
		// state is reached.
		if(pAnimLayerState.fullPathHash == cANIM_STATE_TRANS_IDLE)
		{
			pTime += Time.deltaTime;
			if(pTime >= 0.75f)
			{
				pTime = 0.0f;
				pAnimator.CrossFade(cANIM_STATE_WAVE_HAND, 0.25f);
				pPrgCtrl = enPrgCtrl.WaitForPlayer;
			}
		}
	}
	
	// WAIT FOR PLAYER /////////////////////////////////////////////////////////////
	
	void mWaitForPlayer()
	{
		pTime += Time.deltaTime;
		if(pTime >= 2.0f)
		{
			pTime = 0.0f;
			Quaternion lLookRotation = Quaternion.LookRotation(pSource - pTransform.position, Vector3.up);
			lLookRotation.x = 0.0f;
			lLookRotation.z = 0.0f;
			// Snaps rather than slerps, so the run back starts facing the start point.
			transform.rotation = lLookRotation;
			// The fade-out starts at full volume and lowers on each step tick until silent.
			mSetStepsFadeOut();
			pAnimator.Play(cANIM_STATE_RUN);
			pPrgCtrl = enPrgCtrl.Away;
		}
	}
	
	// Away ////////////////////////////////////////////////////////////////////////
	
	void mAway()
	{
		Quaternion lLookRotation = Quaternion.LookRotation(pSource - pTransform.position, Vector3.up);
		lLookRotation.x = 0.0f;
		lLookRotation.z = 0.0f;
		transform.rotation = Quaternion.Slerp(pTransform.rotation, lLookRotation, Time.deltaTime * 2.0f);
		
		pTransform.Translate(Vector3.forward * (4 * Time.deltaTime));
		pTransform.position = new Vector3(pTransform.position.x, -0.4f, pTransform.position.z);
		
		float lDistance = Vector3.Distance(pSource, pTransform.position);
		// Ends the sequence within 1 unit of the start. Steps stay enabled, so ticks continue at
		// volume 0.
		if(lDistance <= 1.0f)
		{
			pPrgCtrl = enPrgCtrl.Null;
		}
	}
	
	// Events //////////////////////////////////////////////////////////////////////
	
	public void mSetRun()
	{
		// Skips the idle wait; records the start point and enables steps as mIdle does.
		pSource = pTransform.position;
		mSetStepsFadeIn();
		pPrgCtrl = enPrgCtrl.Run;
	}
	
	// Base ////////////////////////////////////////////////////////////////////////
	
	void Awake()
	{
		pTransform = transform;
	}
	
	void Start()
	{
		pPrgCtrl = enPrgCtrl.Idle;
	}
	
	void Update()
	{
		switch(pPrgCtrl)
		{
			case enPrgCtrl.Idle: mIdle(); break;
			case enPrgCtrl.Run: mRun(); break;
			case enPrgCtrl.Salute: mSalute(); break;
			case enPrgCtrl.Fire: mFire(); break;
			case enPrgCtrl.FireIdle: mFireIdle(); break;
			case enPrgCtrl.Come: mCome(); break;
			case enPrgCtrl.WaitForPlayer: mWaitForPlayer(); break;
			case enPrgCtrl.Away: mAway(); break;
		}
		// Runs after the state switch on every frame, even in Null, so footsteps continue across
		// state changes.
		mSteps();
	}
	
	// Embedded Structures /////////////////////////////////////////////////////////
	
	enum enPrgCtrl
	{
		Null,
		Idle,
		Run,
		Salute,
		Fire,
		FireIdle,
		Come,
		WaitForPlayer,
		Away
	}
}
