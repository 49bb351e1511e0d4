/*
 * Runs an enemy as a per-frame state machine. Start plays Idle, and after 5.5 s it cross-fades to
 * a run toward pPlayer with footsteps. Within 1.5 units it attacks, sounding a whoosh once and
 * going inert when the animator returns to Idle. mDie switches it to Death, which cross-fades a
 * death animation once. Projectiles touching it are deactivated and spawn an impact particle.
 */
using UnityEngine;

public class clEndEnemyBio : clEndEnemy
{
	public Animator pAnimator;
	public Transform pPlayer;
	
	enPrgCtrl pPrgCtrl;
	Transform pTransform;
	
	float pTime;
	float pDelay;
	
	AnimatorStateInfo pAnimLayerState;
	
	/// <summary>
	/// Full-path hashes compared against fullPathHash, so the strings must match the controller's
	/// layer and state names exactly.
	/// </summary>
	readonly int cANIM_STATE_IDLE = Animator.StringToHash("Base Layer.Idle");
	readonly int cANIM_STATE_RUN = Animator.StringToHash("Base Layer.run");
	readonly int cANIM_STATE_ATTACK = Animator.StringToHash("Base Layer.attack");
	readonly int cANIM_STATE_DEATH_01 = Animator.StringToHash("Base Layer.Death_01");
	readonly int cANIM_STATE_DEATH_02 = Animator.StringToHash("Base Layer.Death_02");
	
	bool pPlayAttackSound;
	
	float pStepsVolume;
	float pStepsTime;
	
	// IDLE ////////////////////////////////////////////////////////////////////////
	
	void mIdle()
	{
		pTime += Time.deltaTime;
		if(pTime >= pDelay)
		{
			pTime = 0.0f;
			pAnimator.CrossFade(cANIM_STATE_RUN, 0.25f);
			pPrgCtrl = enPrgCtrl.Run;
		}
	}
	
	// RUN /////////////////////////////////////////////////////////////////////////
	
	void mRun()
	{
		float lDistance = Vector3.Distance(pPlayer.position, pTransform.position);
		
		mSteps();
		
		if(lDistance < 1.5f)
		{
			pAnimator.Play(cANIM_STATE_ATTACK);
			pPrgCtrl = enPrgCtrl.Attack;
		}
		else
		{
			// Moves 4 units per second along its own forward axis and pins y at -0.3. This state
			// never turns toward the player.
			pTransform.Translate(Vector3.forward * (4 * Time.deltaTime));
			pTransform.position = new Vector3(pTransform.position.x, -0.3f, pTransform.position.z);
		}
	}
	
	// ATTACK //////////////////////////////////////////////////////////////////////
	
	void mAttack()
	{
		pAnimLayerState = pAnimator.GetCurrentAnimatorStateInfo(0);
		// The whoosh waits until the attack is 15 percent through. pPlayAttackSound is never
		// cleared, so it sounds once per object.
		if(pAnimLayerState.fullPathHash == cANIM_STATE_ATTACK && !pPlayAttackSound && pAnimLayerState.normalizedTime >= 0.15f)
		{
			clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_WHOOSH);
			pPlayAttackSound = true;
		}
		if(pAnimLayerState.fullPathHash == cANIM_STATE_IDLE)
		{
			pPrgCtrl = enPrgCtrl.Null;
		}
	}
	
	// STEPS ///////////////////////////////////////////////////////////////////////
	
	void mSteps()
	{
		pStepsTime += Time.deltaTime;
		if(pStepsTime >= 0.25f)
		{
			// Volume rises by 200 times deltaTime per step tick, capped at 100. At 60 fps each
			// tick adds about 3.3, so full volume takes about 30 ticks, 7.5 s.
			pStepsVolume += 200.0f * Time.deltaTime;
			if(pStepsVolume > 100.0f) pStepsVolume = 100.0f;
			// Subtracting keeps the overshoot, so ticks stay on a 0.25 s grid.
			pStepsTime = pStepsTime - 0.25f;
			int lID = UnityEngine.Random.Range(clGameDefs.cSOUND_STEP_RUN_1, clGameDefs.cSOUND_STEP_RUN_3 + 1);
			if(!clGameRefs.pSoundManager.mIsSoundPlaying(lID))
			{
				clGameRefs.pSoundManager.mPlaySound(lID, 0, pStepsVolume);
			}
		}
	}
	
	// DEATH ///////////////////////////////////////////////////////////////////////
	
	void mDeath()
	{
		// Runs once, because setting Null right after keeps the cross-fade from restarting each
		// frame.
		pAnimator.CrossFade(cANIM_STATE_DEATH_02, 0.25f);
		pPrgCtrl = enPrgCtrl.Null;
	}
	
	// Public //////////////////////////////////////////////////////////////////////
	
	public override void mDie()
	{
		pPrgCtrl = enPrgCtrl.Death;
	}
	
	// Base ////////////////////////////////////////////////////////////////////////
	
	void Awake()
	{
		pTransform = transform;
	}
	
	void Start()
	{
		pDelay = 5.5f;
		pAnimator.Play(cANIM_STATE_IDLE);
		pPrgCtrl = enPrgCtrl.Idle;
	}
	
	void Update()
	{
		switch(pPrgCtrl)
		{
			case enPrgCtrl.Idle: mIdle(); break;
			case enPrgCtrl.Run: mRun(); break;
			case enPrgCtrl.Attack: mAttack(); break;
			case enPrgCtrl.Death: mDeath(); break;
		}
	}
	
	void OnTriggerEnter(Collider aOther)
	{
		switch(aOther.tag)
		{
			case "Projectile":
				aOther.gameObject.SetActive(false);
				mFireParticle("EnemyImpact", aOther.gameObject.transform.position);
				break;
		}
	}
	
	// Embedded Structures /////////////////////////////////////////////////////////
	
	enum enPrgCtrl
	{
		Null,
		Idle,
		Run,
		Attack,
		Death
	}
}
