/*
 * Drives a sword-carrying enemy. mDefaults places it and Update then steps it each frame through
 * the state held in pPrgCtrl. It runs toward the screen edges and turns back from them, and it
 * raycasts ahead for the player. When the ray finds the player it starts a swing, and the weapon's
 * trigger collider is live for only part of that swing. Once the player is dead it slows to a walk
 * and halts near them. OnTriggerEnter subtracts energy on hits and calls mDie, which pays score
 * and hands off to mDeath for the tumbling fall, and mPlayerRevive knocks it into that fall when
 * the player revives.
 */
using UnityEngine;
//
//  CLASS: clEnemy_B
//
public class clEnemy_B : clEnemy
{
	/// <summary>
	/// States read by Update. Idle and Null have no case there, so an enemy in either state stands
	/// still until mDefaults runs again.
	/// </summary>
	private enum enPrgCtrl
	{
		Null = 0,
		Idle,
		Walk,
		Run,
		Attack,
		Death,
	}
	/// <summary>
	/// Serializable so the sword's transform and hit collider can be assigned in the inspector
	/// through the public pWeapon field.
	/// </summary>
	[System.Serializable]
	public struct stWeapon
	{
		public Transform	pTransform;
		public BoxCollider	pCollider;
	}
	/// <summary>
	/// Flags for one slowdown in mWalk: pChangeAnim stops the walk crossfade from being restarted
	/// every frame, and pSpeedDown marks the slowdown as finished. Both are cleared in mDefaults.
	/// </summary>
	public struct stWalkCtrl
	{
		public bool			pSpeedDown;
		public bool			pChangeAnim;
	}
	//
	//
	//  ATRIBUTES
	//
	#region __ATTRIBUTES__
	private const float		cOFFSET_POSITION_Y	= -0.24f;
	//
	// Jump
	//
	private const float		cJUMP_GRAVITY			= 0.5f;
	/// <summary>
	/// Starting upward step for the death fall. mDeath adds pJump.pForce to y once per frame and
	/// subtracts cJUMP_GRAVITY per second from it.
	/// </summary>
	private const float		cJUMP_IMPULSE			= 0.1f;
	//
	// Speed
	//
	private const float		cSPEED_WALK			= 1f;
	/// <summary>
	/// Units per second. mRun and mWalk multiply these by Time.deltaTime before moving.
	/// </summary>
	private const float		cSPEED_RUN			= 4f;
	//
	// Health
	//
	private const int		cLIVE_ENERGY		= 100;
	//
	// Score
	//
	private const int		cDEATH_POINTS		= 200;
	//
	// Animation state hashs.
	//
	private readonly int	cANIM_STATE_IDLE		= Animator.StringToHash( "Base Layer.Idle" );
	/// <summary>
	/// These are compared against AnimatorStateInfo.fullPathHash in mAttack, so the layer prefix
	/// and the exact case of each state name must match the animator controller.
	/// </summary>
	private readonly int	cANIM_STATE_WALK		= Animator.StringToHash( "Base Layer.Walk" );
	private readonly int	cANIM_STATE_RUN			= Animator.StringToHash( "Base Layer.run" );
	private readonly int	cANIM_STATE_ATTACK		= Animator.StringToHash( "Base Layer.attack" );
	private readonly int	cANIM_STATE_DEATH_01	= Animator.StringToHash( "Base Layer.Death_01" );
	private readonly int	cANIM_STATE_DEATH_02	= Animator.StringToHash( "Base Layer.Death_02" );
	//
	// Orientation
	//
	private readonly Quaternion	cFACING_RIGHT		= Quaternion.Euler( new Vector3( 0f, 134f, 0f ) );
	/// <summary>
	/// Both yaw angles are applied to pMesh only. pTransform is set to identity in mDefaults, so
	/// mCheckProximity can use pTransform.right while the enemy is alive.
	/// </summary>
	private readonly Quaternion	cFACING_LEFT		= Quaternion.Euler( new Vector3( 0f, 230f, 0f ) );
	//
	// Collider Weapon Limits
	//
	public readonly float[]	cWEAPON_COLLIDER_POSX	= new float[]{ 0f, 2.25f, 4f };
	//
	// Program
	//
	private enPrgCtrl		pPrgCtrl;
	/// <summary>
	/// Has three meanings. In Run it is a per-second speed. mWalk overwrites it with a per-frame
	/// step already scaled by deltaTime. Hit cases set it as the per-second knockback speed that
	/// mDeath uses.
	/// </summary>
	private float			pSpeed;
	/// <summary>
	/// Built in Start so the proximity raycast only sees colliders on the Player layer.
	/// </summary>
	private int				pLayerMask;
	private AnimatorStateInfo		pAnimLayerState;
	private stWalkCtrl		pWalkCtrl;
	/// <summary>
	/// Makes the whoosh play once per swing. It is cleared whenever a new attack animation is
	/// started.
	/// </summary>
	private bool			pPlayAttackSound;
	//
	// External game objects
	//
	public Transform		pMesh;
	public Transform		pShadow;
	public BoxCollider		pCollider;
	public Animator			pAnimator;
	public stWeapon			pWeapon;
	#endregion
	//
	//
	//  BUILT-IN FUNCTION
	//
	#region __BUILT_IN__
	public override void mDefaults( int aType, int aID, Vector3 aPosition, enSide aSide, enDirection aDirection, int aBehavior )
	{
		// Resets every per-life value so the instance can be reused. The enemy always starts in
		// Run at full speed with 100 energy, facing aDirection.
		pType				= aType;
		pID					= aID;
		pSide				= aSide;
		pDirection			= aDirection;
		pBehavior			= aBehavior;
		//
		//
		//
		pTransform.localPosition		= new Vector3( aPosition.x, cOFFSET_POSITION_Y, aPosition.z );
		pTransform.localRotation		= Quaternion.identity;
		pMesh.localRotation			= ( pDirection == enDirection.Right ) ? cFACING_RIGHT : cFACING_LEFT;
		//
		// Collider
		//
		pCollider.center		= new Vector3( pCollider.center.x, pCollider.center.y, -aPosition.z );
		pCollider.enabled		= true;
		//
		// Weapon
		//
		pWeapon.pCollider.center		= new Vector3( ( pDirection == enDirection.Left ) ? -1.2f : 1.2f, pWeapon.pCollider.center.y, -aPosition.z );
		pWeapon.pCollider.enabled		= false;
		pWeapon.pTransform.localRotation			= Quaternion.Euler( 0f, 90f, 90f );
		pWeapon.pTransform.gameObject.SetActive( true );
		//
		// Shadow
		//
		pShadow.gameObject.SetActive( true );
		//
		//
		//
		pAnimator.Play( cANIM_STATE_RUN );
		pAnimator.speed		= 1f;
		//
		//
		//
		pSpeed				= cSPEED_RUN;
		pTime				= 0f;
		pReactionDelay		= 0f;
		pEnergy				= cLIVE_ENERGY;
		pPlayAttackSound	= false;
		//
		// Jump
		//
		pJump.pForce		= cJUMP_IMPULSE;
		pJump.pTime			= 0f;
		pJump.pPosY			= pTransform.localPosition.y;
		pJump.pRotZ			= 0f;
		//
		// Walk Control
		//
		pWalkCtrl.pSpeedDown	= false;
		pWalkCtrl.pChangeAnim	= false;
		//
		// 
		//
		pPrgCtrl			= enPrgCtrl.Run;
		pEnabled				= true;
	}
	#endregion
	//
	//
	//  CUSTOM FUNCTION
	//
	#region __CUSTOM__
	//
	// Checks for player's proximity
	//
	private bool mCheckProximity()
	{
		// Casts a ray one unit long from one unit above the enemy's origin, at z zero, along the
		// facing direction. It returns true if anything on the Player layer is within reach, and
		// the hit details are discarded.
		Vector3	lDirection;
		if( pDirection == enDirection.Right ) {
			lDirection	= pTransform.right;
		} else {
			lDirection	= -pTransform.right;
		}
		//
		Vector3 lRayOrigin	= new Vector3( pTransform.position.x, pTransform.position.y + 1f, 0f );
		float lRayLength	= 1f;
		//
		Ray lRay		= new Ray( lRayOrigin, lDirection );
		RaycastHit lRayHit;
		//
		return Physics.Raycast( lRay, out lRayHit, lRayLength, pLayerMask );
	}
	//
	// Create asset.
	//
	private void mCreateAsset( int aType, int aID, enDirection aDirection )
	{
		// A type of -1 means there is nothing to spawn.
		if( aType == -1 ) {
			return;
		}
		//
		clGameRefs.pAssetManager.mCreateAsset( aType, aID, null );
		clGameRefs.pAssetManager.mSetAssetProperties( aType, aID, pWeapon.pTransform.position, pWeapon.pTransform.rotation );
		clGameRefs.pAssetManager.mSetAssetDefaults( aType, aID, 0f, clMonoBase.enSide.Null, aDirection, 0 );
	}
	//
	// Changes speed and animation.
	//
	private void mWalk()
	{
		// Eases from run speed to walk speed over 0.25 s, starting from the pTime that mRun reset.
		// Example: at pTime 0.125 lPercent is 0.5, the speed is 2.5 units/s and the walk crossfade
		// starts. At 0.25 the slowdown ends and animator speed returns to 1. Mathf.SmoothStep
		// clamps the fraction, so later frames stay at walk speed.
		pTime	+= Time.deltaTime;
		//
		float lTimeMax	= 0.25f;
		float lPercent	= pTime / lTimeMax;
		//
		pSpeed	= Mathf.SmoothStep( cSPEED_RUN, cSPEED_WALK, lPercent ) * Time.deltaTime;
		//
		if( !pWalkCtrl.pSpeedDown )
		{
			// The animator slows from 1 to 0.25 over the same fraction, so the run cycle drags
			// before the walk clip takes over.
			float lValue	= Mathf.SmoothStep( 1f, 0.25f, lPercent );
			pAnimator.speed	= lValue;
			//
			if( lPercent >= 0.5f )
			{
				if( !pWalkCtrl.pChangeAnim ) {
					pAnimator.CrossFade( cANIM_STATE_WALK, 0.5f );
					pWalkCtrl.pChangeAnim	= true;
				}
			}
			//
			if( lPercent >= 1f ) 
			{
				if( !pWalkCtrl.pChangeAnim ) {
					pAnimator.CrossFade( cANIM_STATE_WALK, 0.25f );
				}
				pWalkCtrl.pSpeedDown	= true;
				pAnimator.speed			= 1f;
			}
		}
		//
		switch( pDirection )
		{
			case enDirection.Right	: pTransform.localPosition	= new Vector3( pTransform.localPosition.x + pSpeed, cOFFSET_POSITION_Y, pTransform.localPosition.z );
									  //
									  // limit
									  //
									  if( pTransform.position.x + 2.25f >= clGameData.pPlayer.pPosition.x ) {
									  	pAnimator.CrossFade( cANIM_STATE_IDLE, 0.25f );
									  	pAnimator.speed	= 1f;
										pPrgCtrl		= enPrgCtrl.Idle;
									  }
									  //
									  break;

			case enDirection.Left	: pTransform.localPosition	= new Vector3( pTransform.localPosition.x + -pSpeed, cOFFSET_POSITION_Y, pTransform.localPosition.z );
									  //
									  // limit
									  // 
									  if( pTransform.position.x + -2.25f <= clGameData.pPlayer.pPosition.x ) {
									  	pAnimator.CrossFade( cANIM_STATE_IDLE, 0.25f );
									  	pAnimator.speed	= 1f;
										pPrgCtrl		= enPrgCtrl.Idle;
									  }
									  //
									  break;
		}
	}
	//
	// Moves forward
	//
	private void mRun()
	{
		// Moves at 4 units/s and bounces off the limits computed in Start. In the same frame, x is
		// clamped to the edge, the direction is flipped and the mesh is turned.
		float lSpeed	= cSPEED_RUN * Time.deltaTime;
		//
		switch( pDirection )
		{
			case enDirection.Right	: float lRightX	= pTransform.localPosition.x + lSpeed;
									  //
									  if( lRightX > pScreenLimit.x )
									  {
										//
										lRightX		= pScreenLimit.x;
										//
										pDirection	= enDirection.Left;
										pMesh.localRotation	= cFACING_LEFT;
									  }
									  //
									  pTransform.localPosition	= new Vector3( lRightX, cOFFSET_POSITION_Y, pTransform.localPosition.z );
									  //
									  break;

			case enDirection.Left	: float lLeftX	= pTransform.localPosition.x + -lSpeed;
									  //
									  if( lLeftX < -pScreenLimit.x )
									  {
										//
										lLeftX		= -pScreenLimit.x;
										//
										pDirection	= enDirection.Right;
										pMesh.localRotation	= cFACING_RIGHT;
									  }
									  //
									  pTransform.localPosition	= new Vector3( lLeftX, cOFFSET_POSITION_Y, pTransform.localPosition.z );
									  //
									  break;
		}
		//
		// Check possible look at player state
		//
		bool lPlayerDead	= clGameData.pPlayer.pDead;
		//
		if( !lPlayerDead ) {
			// While the player is alive, a hit from the proximity ray puts the sword in its
			// striking pose and starts the attack animation. mAttack then runs the swing.
			if( mCheckProximity() ) {
				//
				pWeapon.pTransform.localRotation	= Quaternion.Euler( 0f, 90f, -90f );
				//
				pAnimator.CrossFade( cANIM_STATE_ATTACK, 0.25f );
				pPlayAttackSound	= false;	
				pPrgCtrl			= enPrgCtrl.Attack;
				//
			}
		} else if( lPlayerDead == true ) {
			// Once the player is dead the enemy keeps running for 0.25 s. pTime is then reset to
			// zero so mWalk starts its slowdown from the beginning.
			pTime	+= Time.deltaTime;
			//
			if( pTime >= 0.25f ) {
				pTime	= 0f;
				pPrgCtrl		= enPrgCtrl.Walk;
			}
		}
	}
	//
	// Manages attack.
	//
	private void mAttack()
	{
		//
		pAnimLayerState	= pAnimator.GetCurrentAnimatorStateInfo( 0 );
		//
		if( pAnimLayerState.fullPathHash == cANIM_STATE_ATTACK ) {
			// The whoosh plays once, when the attack clip reaches 15% of its length.
			if( !pPlayAttackSound ) {
				if( pAnimLayerState.normalizedTime >= 0.15f ) {
					clGameRefs.pSoundManager.mPlaySound( clGameDefs.cSOUND_WHOOSH );
					pPlayAttackSound	= true;
				}
			}
			// The sword collider is turned on only while normalizedTime is in [0.2, 0.3) and
			// turned off from 0.3. This is the only window in which the swing can hit.
			if( !pWeapon.pCollider.enabled ) {
				//
				if( pAnimLayerState.normalizedTime >= 0.2f && pAnimLayerState.normalizedTime < 0.3f ) {
					pWeapon.pCollider.enabled		= true;
				}
			}
			if( pWeapon.pCollider.enabled ) {
				//
				if( pAnimLayerState.normalizedTime >= 0.3f ) {
					pWeapon.pCollider.enabled		= false;
				}
			}
		}
		//
		// When attack ends.
		//
		if( pAnimLayerState.fullPathHash == cANIM_STATE_IDLE ) {
			//
			pWeapon.pTransform.localRotation	= Quaternion.Euler( 0f, 90f, 90f );
			//
			if( !clGameData.pPlayer.pDead ) {
				//
				// Check player proximity
				//
				bool lProximity	= mCheckProximity();
				//
				if( !lProximity ) {
					//
					pWeapon.pCollider.enabled		= false;
					//
					pAnimator.Play( cANIM_STATE_RUN );
					// Being back in Idle means the attack clip has finished. If the player is out
					// of reach, the enemy resumes running in its current direction.
					pPrgCtrl		= enPrgCtrl.Run;
					//
				} else if( lProximity ) {
					//
					pWeapon.pCollider.enabled			= false;
					// If the player is still in reach, the swing restarts directly with Play. The
					// sword pose and sound flag are reset so the next cycle behaves like the
					// first.
					pWeapon.pTransform.localRotation	= Quaternion.Euler( 0f, 90f, -90f );
					//
					pAnimator.Play( cANIM_STATE_ATTACK );
					pPlayAttackSound	= false;
					//
				} 
				//
			} else {
				// If the player died during the swing the enemy drops to Null, which Update
				// ignores, leaving it standing in idle.
				pPrgCtrl	= enPrgCtrl.Null;
			}
			//
			//
		}
		//
	}
	//
	// Manages death instance.
	//
	private void mDie()
	{
		//
		pCollider.enabled			= false;
		// Disables both hit boxes first so that no further triggers or sword hits register. It
		// then picks one of two death clips at roughly even odds.
		pWeapon.pCollider.enabled	= false;
		//
		// Shadow
		//
		pShadow.gameObject.SetActive( false );
		//
		// Death animation random.
		//
		float	lAleaValue	= Random.Range( 0f, 1f );
		//
		if( lAleaValue >= 0.5f ) {
			pAnimator.CrossFade( cANIM_STATE_DEATH_01, 0.25f );
		} else {
			pAnimator.CrossFade( cANIM_STATE_DEATH_02, 0.25f );
		}
		//
		// Create Prop
		//
		mCreateAsset( clGameDefs.cGAME_ELEMENT_PROP, clPropDefs.cPROP_A, pDirection );
		pWeapon.pTransform.gameObject.SetActive( false );
		//
		//	Game Control
		//
		clGameData.pFloor.pEnemies--;
		clGameData.pProperties.pScore	+= cDEATH_POINTS;
		clGameRefs.pHUD.mUpdateScore();
		//
		//	Program Control
		//
		pPrgCtrl	= enPrgCtrl.Death;
	}
	//
	// Manages death by player.
	//
	private void mDeath()
	{
		//
		float lSpeed	= pSpeed * Time.deltaTime;
		//
		switch( pDirection ) {
			// Knockback moves opposite the facing direction at pSpeed units per second, as set by
			// the last hit or state, while the body spins 180 degrees per second.
			case enDirection.Right	: float lRightX	= pTransform.localPosition.x + -lSpeed;
									  pTransform.localPosition = new Vector3( lRightX, pTransform.localPosition.y, pTransform.localPosition.z );
									  //
									  pJump.pRotZ	+= 180f * Time.deltaTime;
									  pTransform.localRotation 	= Quaternion.Euler( 0f, 0f, pJump.pRotZ );
									  //
									  break;
			
			case enDirection.Left	: float lLeftX	= pTransform.localPosition.x + lSpeed;
									  pTransform.localPosition = new Vector3( lLeftX, pTransform.localPosition.y, pTransform.localPosition.z );
									  //
									  pJump.pRotZ	-= 180f * Time.deltaTime;
			 						  pTransform.localRotation 	= Quaternion.Euler( 0f, 0f, pJump.pRotZ );
									  break;
		}
		//
		pJump.pForce			-= cJUMP_GRAVITY * Time.deltaTime;
		pTransform.localPosition	= new Vector3( pTransform.localPosition.x, pTransform.localPosition.y + pJump.pForce, pTransform.localPosition.z );
		//
		// out screen
		//
		if( pTransform.position.y < -pScreenLimit.y ) {
			// Leaving the bottom screen limit set in Start is the only exit from Death shown here.
			gameObject.SetActive( false );
		}
		//
	}
	//
	// Checks for player revive
	//
	private void mPlayerRevive()
	{
		// When the player revives, every living enemy gets the same hit boxes, visuals and prop
		// drop as in mDie, but the floor's enemy count and the score are left unchanged. pSpeed
		// keeps whatever value the current state left, so the knockback speed depends on that
		// state.
		if( clGameData.pPlayer.pRevive )
		{
			if( pPrgCtrl != enPrgCtrl.Death ) {
				//
				pEnergy		= 0;
				//
				pCollider.enabled			= false;
				pWeapon.pCollider.enabled	= false;
				//
				// Shadow
				//
				pShadow.gameObject.SetActive( false );
				//
				// Death animation random.
				//
				float	lAleaValue	= Random.Range( 0f, 1f );
				//
				if( lAleaValue >= 0.5f ) {
					pAnimator.CrossFade( cANIM_STATE_DEATH_01, 0.25f );
				} else {
					pAnimator.CrossFade( cANIM_STATE_DEATH_02, 0.25f );
				}
				//
				// Create Prop
				//
				mCreateAsset( clGameDefs.cGAME_ELEMENT_PROP, clPropDefs.cPROP_A, pDirection );
				pWeapon.pTransform.gameObject.SetActive( false );
				//
				//
				//
				pPrgCtrl	= enPrgCtrl.Death;
				//
			}
		}
	}
	#endregion
	//
	//
	//  CALLBACK
	//
	#region __CALLBACK__
	//
	//
	//
	private void Start()
	{
		//
		//
		//
		pLayerMask				= 1 << LayerMask.NameToLayer( "Player" );
		//
		//
		//
		pScreenLimit.x	= clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2f - 0.75f;
		pScreenLimit.y	= clGameRefs.pMainCamera.pScript.pViewSize.pHeight / 2f + 1f;
	}
	//
	//
	//
	private void Update()
	{
		//
		mWarmUp();
		//
		if( pEnabled )
		{
			//
			// Program Control
			//
			switch( pPrgCtrl ) {
				//
				case enPrgCtrl.Walk		: mWalk();
										  break;
				//
				case enPrgCtrl.Run		: mRun();
										  break;
				//
				case enPrgCtrl.Attack	: mAttack();
										  break;
				//
				case enPrgCtrl.Death	: mDeath();
										  break;
			}
			//
			// Revive player.
			//
			mPlayerRevive();
		}
	}
	//
	// Trigger collisions
	//
	private void OnTriggerEnter( Collider aOther )
	{
		//
		if( !pEnabled ) {
			// Ignores triggers while disabled or already dying, so mDie and its score run at most
			// once for each death.
			return;
		}
		//
		if( pPrgCtrl == enPrgCtrl.Death ) {
			return;
		}
		//
		//
		//
		switch( aOther.tag )
		{
			//
			// Player projectile impact
			//
			case "Projectile"	: clProjectile lProjectile	= aOther.gameObject.GetComponent<clProjectile>();
								  //
								  if( lProjectile != null ) {
									  //
									  switch( lProjectile.pID ) 
									  { 
										  //
										  // Projectile
										  //
										  case 0	: pEnergy	-= 34;
						  									  //
														  pSpeed					= cSPEED_WALK;
														  //
									  					  aOther.gameObject.SetActive( false );
														  //
									  					  mFireParticle( "EnemyImpact", new Vector3( pParHitPivot.pCharacter.position.x, aOther.gameObject.transform.position.y, pTransform.position.z ), Quaternion.identity, false );
									  					  break;
										  //
										  // Blast
										  //
										  case 1	: pEnergy	-= cLIVE_ENERGY;
										  					  //
									  					  pSpeed					= cSPEED_WALK;
										  					  // A blast takes all 100 energy, so one hit always
										  					  // kills. Like the basic shot, the projectile is
										  					  // deactivated and an impact effect fires at the hit
										  					  // height.
										  					  aOther.gameObject.SetActive( false );
										  					  //
									  					  mFireParticle( "EnemyImpact", new Vector3( pParHitPivot.pCharacter.position.x, aOther.gameObject.transform.position.y, pTransform.position.z ), Quaternion.identity, false );
										  					  break;
										  //
										  // Rpg
										  //
										  case 2	: pEnergy	-= cLIVE_ENERGY;
										  					  //
									  					  pSpeed					= 6f;
														  //
										  					  pJump.pForce			= 0.2f;
										  					  //
															  lProjectile.mTargetHit();
										  					  //
									  					  mFireParticle( "ImpactRpg", new Vector3( pParHitPivot.pCharacter.position.x, aOther.gameObject.transform.position.y, pTransform.position.z ), Quaternion.identity, false );
										  					  // The Rpg also notifies the projectile before it is
										  					  // deactivated, and it gives the strongest knockback:
										  					  // 6 units/s with a 0.2 upward step.
										  					  aOther.gameObject.SetActive( false );
										  					  break;
										  //
										  // Explosion Car 01
										  //
										  case 3	: pEnergy	= 0;
										  					  //
									  					  pSpeed					= 3f;
										  					  //
														  pJump.pForce			= 0.2f;
                                                          // Car explosions kill outright with a 3 units/s
                                                          // knockback, but they leave the colliding object
                                                          // active and fire no effect.
                                                          break;
                                          //
                                          // Explosion Car 02
                                          //
                                          case 4	: pEnergy = 0;
                                                          //
                                                      pSpeed					= 3f;
                                                          //
                                                      pJump.pForce			= 0.2f;
                                                      break;
									  }
								  }
								  //
								  // Check die.
								  //
								  if( pEnergy <= 0 ) {
								  	// Any hit that drops energy to zero or below calls mDie. For
								  	// example, basic shots at 34 each take energy 100, 66, 32, -2,
								  	// so the third one kills.
								  	mDie();
								  }
								  //
                                  break;
            //
			// Power Up collision
			//
			case "PowerUp"		: clPowerUp lPowerUp	= aOther.gameObject.GetComponent<clPowerUp>();
								  //
								  if( lPowerUp != null ) {
									  // A power-up kills whatever the energy. Its particle effect
									  // uses the direction the power-up reports and fires only
									  // when that component is found, while the sound and mDie
									  // always follow.
									  enDirection lDirection	= lPowerUp.mGetDirection();
									  mFireParticlePowerUp( lDirection );
								  }
								  //
								  mPlaySoundPowerUp();
								  mDie();
								  break;
		}
		//
	}
	#endregion
}
