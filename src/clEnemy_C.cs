/*
 * Drives a slow zombie enemy that mDefaults places idle with a randomly rolled top speed, after
 * which Update steps it through pPrgCtrl. Once the floor signals a reaction and a random delay
 * passes, it walks, accelerating up to its own speed and turning back at the screen edges.
 * Touching the player switches it into an eating state that Update does not advance.
 * OnTriggerEnter removes energy on hits and calls mDie for the score, then mDeath plays the
 * tumbling fall, which mPlayerRevive also forces on every living zombie when the player revives.
 */
using UnityEngine;
//
//  CLASS: clEnemy_C
//
public class clEnemy_C : clEnemy
{
	/// <summary>
	/// Eat has an empty case in Update, so an eating zombie stays in place.
	/// </summary>
	private enum enPrgCtrl
	{
		Null = 0,
		Idle,
		Walk,
		Attack,
		Eat,
		Death,
	}
	//
	//
	//  ATRIBUTES
	//
	#region __ATTRIBUTES__
	private const float		cOFFSET_POSITION_Y	= -0.2f; 
	//
	private const float		cMOVE_SPEED_MIN		= 0.025f;
	/// <summary>
	/// Bounds for pSpeedMax. They are per-frame steps, because mWalk adds pSpeed to x without
	/// deltaTime.
	/// </summary>
	private const float		cMOVE_SPEED_MAX		= 0.04f;
	//
	// Jump
	//
	private const float		cJUMP_GRAVITY		= 0.5f;
	/// <summary>
	/// Besides seeding the death jump, this value is also the walking acceleration: mWalk adds 0.1
	/// per second to pSpeed.
	/// </summary>
	private const float		cJUMP_IMPULSE		= 0.1f;
	//
	// Health
	//
	private const int		cLIVE_ENERGY		= 100;
	//
	// Score
	//
	private const int		cDEATH_POINTS		= 100;
	//
	// Animation state hashs.
	//
	private readonly int	cANIM_STATE_IDLE	= Animator.StringToHash( "Base Layer.Zombie_Idle" );
	private readonly int	cANIM_STATE_WALK	= Animator.StringToHash( "Base Layer.Zombie_Walk" );
	private readonly int	cANIM_STATE_EAT		= Animator.StringToHash( "Base Layer.Zombie_Eating" );
	//
	// Orientation
	//
	private readonly Quaternion	cFACING_RIGHT		= Quaternion.Euler( new Vector3( 0f, 134f, 0f ) );
	private readonly Quaternion	cFACING_LEFT		= Quaternion.Euler( new Vector3( 0f, 230f, 0f ) );
	//
	// Program
	//
	private enPrgCtrl			pPrgCtrl;
	private float				pSpeed;
	/// <summary>
	/// Per-instance cap for pSpeed, rolled in mDefaults so that zombies walk at different paces.
	/// </summary>
	private float				pSpeedMax;
	//
	// External game objects
	//
	public Transform			pMesh;
	public Transform			pShadow;
	public BoxCollider			pCollider;
	public Animator				pAnimator;
	#endregion
	//
	//
	//  BUILT-IN FUNCTION
	//
	#region __BUILT_IN__
	public override void mDefaults( int aType, int aID, Vector3 aPosition, enSide aSide, enDirection aDirection, int aBehavior )
	{
		// Resets the zombie to a fresh idle life with 100 energy and zero speed.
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
		pMesh.localRotation				= ( pDirection == enDirection.Right ) ? cFACING_RIGHT : cFACING_LEFT;
		//
		//
		pCollider.center	= new Vector3( pCollider.center.x, pCollider.center.y, -aPosition.z );
		pCollider.enabled	= true;
		//
		//
		pShadow.gameObject.SetActive( true );
		//
		//
		//
		pSpeedMax			= Random.Range( cMOVE_SPEED_MIN, cMOVE_SPEED_MAX );
		pSpeed				= 0f;
		//
		//
		//
		pAnimator.Play( cANIM_STATE_IDLE );
		// Animation speed scales with the rolled cap. A cap of 0.032 gives 0.032 / 0.025 = 1.28,
		// and the full range runs from 1 to 1.6.
		pAnimator.speed		= pSpeedMax * 1f / cMOVE_SPEED_MIN;
		//
		//
		//
		pTime				= 0f;
		// Random wait of up to 0.5 s that mIdle counts after the floor reaction, so zombies start
		// moving at staggered times.
		pReactionDelay		= Random.Range( 0f, 0.5f );
		pEnergy				= cLIVE_ENERGY;
		//
		// Jump
		//
		pJump.pForce		= cJUMP_IMPULSE;
		pJump.pTime			= 0f;
		pJump.pPosY			= pTransform.localPosition.y;
		pJump.pRotZ			= 0f;
		//
		// 
		//
		pPrgCtrl			= enPrgCtrl.Idle;
		pEnabled			= true;
	}
	#endregion
	//
	//
	//  CUSTOM FUNCTION
	//
	#region __CUSTOM__
	//
	// Manages static state
	//
	private void mIdle()
	{
		// Does nothing until the floor's pReaction flag is set. It then counts pTime up to
		// pReactionDelay, crossfades into the walk clip and switches to Walk.
		if( clGameData.pFloor.pReaction ) {
			//
			pTime	+= Time.deltaTime;
			//
			if( pTime >= pReactionDelay ) 
			{
				pTime	= 0f;
				pAnimator.CrossFade( cANIM_STATE_WALK, 0.25f );
				//
				pPrgCtrl	= enPrgCtrl.Walk;
				//
			}
			//
		}
	}
	//
	// Moves forward
	//
	private void mWalk()
	{
		//
		pSpeed	+= cJUMP_IMPULSE * Time.deltaTime;
		//
		if( pSpeed > pSpeedMax ) {
			// pSpeed grows from zero by 0.1 per second and is capped at pSpeedMax. With a cap of
			// 0.03, the cap is reached after 0.3 s.
			pSpeed	= pSpeedMax;
		}
		//
		switch( pDirection )
		{
			// At either edge the x is clamped to the limit, the direction flipped and the mesh
			// turned, all in the same frame.
			case enDirection.Right	: float lRightX	= pTransform.localPosition.x + pSpeed;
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

			case enDirection.Left	: float lLeftX	= pTransform.localPosition.x + -pSpeed;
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

	}
	//
	// Manages death instance.
	//
	private void mDie()
	{
		//
		pCollider.enabled	= false;
		//
		// Shadow
		//
		pShadow.gameObject.SetActive( false );
		//
		//	Game Control
		//
		clGameData.pFloor.pEnemies--;
		// Bookkeeping: one fewer enemy, 100 points and a HUD refresh. The Death guard in
		// OnTriggerEnter keeps this from repeating.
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
			// Knockback runs opposite the facing side at pSpeed per second. A kill by basic shots
			// or a blast leaves pSpeed at its small walking step, so the body barely drifts, while
			// Rpg and car hits set 6 and 3.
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
		//
		pJump.pForce			-= cJUMP_GRAVITY * Time.deltaTime;
		pTransform.localPosition	= new Vector3( pTransform.localPosition.x, pTransform.localPosition.y + pJump.pForce, pTransform.localPosition.z );
		//
		// out screen
		//
		if( pTransform.position.y < -pScreenLimit.y ) {
			// Leaving the bottom screen limit is the only exit from Death shown here.
			gameObject.SetActive( false );
		}
		//
	}
	//
	// Checks for player revive
	//
	private void mPlayerRevive()
	{
		// Update calls this outside the pEnabled check, so it runs every frame. Unlike mDie, it
		// leaves the enemy count and score unchanged and crossfades to idle rather than to a death
		// clip, including for a zombie that is eating.
		if( clGameData.pPlayer.pRevive )
		{
			if( pPrgCtrl != enPrgCtrl.Death ) {
				//
				pEnergy		= 0;
				//
				pCollider.enabled	= false;
				//
				// Shadow
				//
				pShadow.gameObject.SetActive( false );
				//
				pAnimator.CrossFade( cANIM_STATE_IDLE, 0.25f );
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
		pScreenLimit.x	= clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2f - 0.75f;
		// The horizontal limit is 0.75 units inside half the view width, and the vertical limit is
		// one unit below the bottom edge. Both are read once.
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
				case enPrgCtrl.Idle 	: mIdle();
										  break;	
				//
				case enPrgCtrl.Walk 	: mWalk();
										  break;
				//
				case enPrgCtrl.Eat 		: break;
				//
				case enPrgCtrl.Death	: mDeath();
										  break;
			}
		}
		//
		// Revive player.
		//
		mPlayerRevive();
		//
	}
	//
	// Trigger collisions
	//
	private void OnTriggerEnter( Collider aOther )
	{
		//
		if( !pEnabled ) {
			// Together with the Death check below, this keeps hits on a dying zombie from calling
			// mDie a second time.
			return;
		}
		//
		if( pPrgCtrl == enPrgCtrl.Death ) {
			return;
		}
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
										  case 0	: pEnergy	-= 25;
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
										  				      // Rpg Impact Callback
										  					  //
															  lProjectile.mTargetHit();
										  					  //
									  					  mFireParticle( "ImpactRpg", new Vector3( pParHitPivot.pCharacter.position.x, aOther.gameObject.transform.position.y, pTransform.position.z ), Quaternion.identity, false );
										  					  // The Rpg reports the hit to the projectile before
										  					  // deactivating it and sets the fastest knockback, 6
										  					  // units/s with a 0.2 upward step.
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
									  					  // Car explosions zero the energy and set a 3 units/s
									  					  // knockback without removing the colliding object.
									  					  break;
									  //
									  // Explosion Car 02
									  //
									  case 4			: pEnergy = 0;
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
								  	// Four basic shots kill, taking energy 100, 75, 50, 25, 0,
								  	// since zero already counts. Blast and Rpg remove the full 100
								  	// in one hit.
								  	mDie();
								  }
								  //
                                  break;
            //
            // Player's collision.
            //
            case "Player"		: pCollider.enabled	= false;
            					  pAnimator.CrossFade( cANIM_STATE_EAT, 1f );
            					  pPrgCtrl			= enPrgCtrl.Eat;
            					  break;
            //
			// Power Up collision
			//
			case "PowerUp"		: clPowerUp lPowerUp	= aOther.gameObject.GetComponent<clPowerUp>();
								  //
								  if( lPowerUp != null ) {
									  // Power-up contact kills whatever the energy, with the
									  // effect aimed along the power-up's reported direction when
									  // the component is found.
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
