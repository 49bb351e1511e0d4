/*
 * Drives an end-scene zombie. Start picks a random idle delay of 1.8 to 2.5 s, after which it
 * cross-fades to a walk that steers toward pPlayer. mDie switches it to Death, which tips the body
 * forward 90 degrees over half a second and then freezes the animator. Projectile hits are handled
 * as in the other end enemies.
 */
using UnityEngine;

public class clEndEnemyZombie : clEndEnemy
{
	public Animator pAnimator;
	public Transform pPlayer;
	
	enPrgCtrl pPrgCtrl;
	Transform pTransform;
	
	float pDelay;
	float pTime;
	
	bool pAnimRIP;
	
	readonly int cANIM_STATE_IDLE = Animator.StringToHash("Base Layer.Zombie_Idle");
	readonly int cANIM_STATE_WALK = Animator.StringToHash("Base Layer.Zombie_Walk");
	
	// WALK ////////////////////////////////////////////////////////////////////////
	
	void mWalk()
	{
		float lDistance = Vector3.Distance(pPlayer.position, pTransform.position);
		if(lDistance > 2.0f)
		{
			// Steers only while farther than 2 units; closer, it keeps walking straight along its
			// current facing.
			Quaternion lLookRotation = Quaternion.LookRotation(pPlayer.transform.position - pTransform.position, Vector3.up);
			transform.rotation = Quaternion.Slerp(pTransform.rotation, lLookRotation, Time.deltaTime * 2.0f);
		}
		
		// Moves 1.1 units per second forward, with y pinned at -0.4.
		pTransform.Translate(Vector3.forward * 1.1f * Time.deltaTime);
		pTransform.position = new Vector3(pTransform.position.x, -0.4f, pTransform.position.z);
	}
	
	// DEATH ///////////////////////////////////////////////////////////////////////
	
	void mDeath()
	{
		pTime += Time.deltaTime;
		
		// pTime was zeroed when Idle ended and Walk never touches it, so the fall times from 0. At
		// 0.25 s lTime is 0.5 and the x tilt is 45 degrees.
		float lTime = pTime / 0.5f;
		float lValueX = Mathf.SmoothStep(0.0f, 90.0f, lTime);
		Vector3 lEulerAngles = transform.rotation.eulerAngles;
		transform.rotation = Quaternion.Euler(lValueX, lEulerAngles.y, lEulerAngles.z);
		
		// At the halfway point the idle pose is cross-faded in, and pAnimRIP keeps this to once.
		if(lTime >= 0.5f && !pAnimRIP)
		{
			pAnimator.CrossFade(cANIM_STATE_IDLE, 0.25f);
			pAnimRIP = true;
		}
		
		if(lTime >= 1.0f)
		{
			// Speed 0 holds the animator on its current pose after the fall completes.
			pAnimator.speed = 0.0f;
			pPrgCtrl = enPrgCtrl.Null;
		}
	}
	
	// IDLE ////////////////////////////////////////////////////////////////////////
	
	void mIdle()
	{
		pTime += Time.deltaTime;
		if(pTime >= pDelay)
		{
			pTime = 0.0f;
			pAnimator.CrossFade(cANIM_STATE_WALK, 0.25f);
			pPrgCtrl = enPrgCtrl.Walk;
		}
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
		pDelay = UnityEngine.Random.Range(1.8f, 2.5f);
		pPrgCtrl = enPrgCtrl.Idle;
	}
	
	void Update()
	{
		switch(pPrgCtrl)
		{
			case enPrgCtrl.Idle: mIdle(); break;
			case enPrgCtrl.Walk: mWalk(); break;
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
		Walk,
		Run,
		Death
	}
}
