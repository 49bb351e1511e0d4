/*
 * A walking melee enemy driven by a per-frame state machine. mDefaults resets it to Idle, Update
 * runs the handler for the current state, and OnTriggerEnter applies projectile and power-up hits.
 * Idle waits for the floor's reaction flag plus a random delay. Walk then patrols between the
 * screen limits and switches to Attack when a short ray toward its facing side hits the player
 * layer, and Attack repeats while the player stays in range. A kill from mDie or mPlayerRevive
 * disables the colliders and hands over to mDeath, which flings and spins the body until it drops
 * below the screen. Start sets the layer mask and screen limits that walking and the ray rely on.
 */
using System;
using UnityEngine;

public class clEnemy_F : clEnemy
{
    /// <summary>
    /// Idle waits, Walk patrols, Attack swings and Death flings the body off screen; Null stops the
    /// state step, and only the revive check still runs.
    /// </summary>
    private enum enPrgCtrl
    {
        Null = 0,
        Idle,
        Walk,
        Attack,
        Death
    };

    /// <summary>
    /// Walking rewrites y to this value every frame; only mDeath lets y change.
    /// </summary>
    private const float cOFFSET_POSITION_Y = -0.2f;
    private const float cMOVE_SPEED = 0.8f;
    private const float cJUMP_GRAVITY = 0.5f;
    /// <summary>
    /// Launch rise in units per frame for the death arc. Gravity drains it at 0.5 per second, so at
    /// 60 fps the upward push ends after about 12 frames.
    /// </summary>
    private const float cJUMP_IMPULSE = 0.1f;

    private const int cLIVE_ENERGY = 100;
   
    private const int cDEATH_POINTS = 2000;

    private enPrgCtrl pPrgCtrl;

    /// <summary>
    /// mWalk sets this to a per-frame walk step, but hits overwrite it with a per-second knockback
    /// speed that mDeath uses; a hit that kills leaves its value in place because mWalk no longer
    /// runs.
    /// </summary>
    private float pSpeed;
    private float pSpeedMax;

    /// <summary>
    /// Bit mask for the Player layer only, built in Start; the proximity ray ignores every other
    /// layer.
    /// </summary>
    private int pLayerMask;


    private AnimatorStateInfo pAnimLayerState;

    /// <summary>
    /// One-shot guards: the attack flag is re-armed for each swing, and the enter flag once per
    /// spawn.
    /// </summary>
    private bool pPlaySoundAttack;
    private bool pPlaySoundEnter;

    /// <summary>
    /// Full-path hashes compared against fullPathHash, so they must match the animator's state
    /// names exactly or the state checks never succeed.
    /// </summary>
    private readonly int cANIM_STATE_IDLE = Animator.StringToHash("Base Layer.Idle");
    private readonly int cANIM_STATE_WALK = Animator.StringToHash("Base Layer.mutant walk");
    private readonly int cANIM_STATE_ATTACK = Animator.StringToHash("Base Layer.Melee_OneHanded");

    public Transform pMesh;
    public Transform pShadow;
    public BoxCollider pCollider;
    public Animator pAnimator;


    /// <summary>
    /// Enabled only while attacking; it is switched off on spawn, when walking resumes and on
    /// death.
    /// </summary>
    public BoxCollider pHandCollider;


    // Rotation values
    readonly Quaternion cFACING_RIGHT = Quaternion.Euler(new Vector3(0, 130f, 0));
    readonly Quaternion cFACING_LEFT = Quaternion.Euler(new Vector3(0, 230f, 0));

    private bool pSoundEnter;

    /// <summary>
    /// Resets every per-life field, so a reused instance starts Idle with full energy, no speed and
    /// a fresh random reaction delay.
    /// </summary>
    public override void mDefaults(int aType, int aID, Vector3 aPosition, enSide aSide, enDirection aDirection, int aBehavior)
    {
        // Object properties
        pType = aType;
        pID = aID;
        pSide = aSide;
        pDirection = aDirection;
        pBehavior = aBehavior;

        // Position
        pTransform.localPosition = new Vector3(aPosition.x, cOFFSET_POSITION_Y, aPosition.z);
        pTransform.localRotation = Quaternion.identity;
        pMesh.localRotation = pDirection == enDirection.Right ? cFACING_RIGHT : cFACING_LEFT;
        // Only z of the center is overwritten, with the negated spawn depth, so repeated spawns do
        // not accumulate. With the identity rotation set above, this pulls the collider back
        // toward the parent's z = 0 plane while the mesh keeps its depth.
        pCollider.center = new Vector3(pCollider.center.x, pCollider.center.y, -aPosition.z); ;
        pCollider.enabled = true;
        pHandCollider.enabled = false;
        pShadow.gameObject.SetActive(true);

        // Movement
        pSpeed = 0;

        // Animator    
        pAnimator.Play(cANIM_STATE_IDLE);
        pAnimator.speed = 1;

        // behavior
        pTime = 0;
        // A 0 to 0.5 s stagger, so enemies on one floor do not all start walking on the same
        // frame.
        pReactionDelay = UnityEngine.Random.Range(0, 0.5f);

        // Health
        pEnergy = cLIVE_ENERGY;

        // Sounds
        pPlaySoundAttack = false;
        pPlaySoundEnter = false;

        // Jump  
        pJump.pForce = cJUMP_IMPULSE;
        // The launch force and spin angle are reset here so the next death arc starts from zero
        // rotation.
        pJump.pTime = 0;
        pJump.pPosY = pTransform.localPosition.y;
        pJump.pRotZ = 0;

        // activate
        pPrgCtrl = enPrgCtrl.Idle;
        pEnabled = true;
    }

    /// <summary>
    /// Casts a 1-unit ray along the facing side, from one unit above the pivot and at world z = 0;
    /// it returns true only when a Player-layer collider is hit.
    /// </summary>
    bool mCheckProximity()  
    {
        Vector3 lDirection;

        if (pDirection == enDirection.Right)
        {         
            lDirection = pTransform.right;
        }
        else
        {        
            lDirection = -pTransform.right;
        }
      
        Vector3 lOrigin = new Vector3(pTransform.position.x, pTransform.position.y + 1f, 0);
        float lMaxDistance = 1f;
        Ray lRay = new Ray(lOrigin, lDirection);
        RaycastHit lRaycastHit;
     
        return Physics.Raycast(lRay, out lRaycastHit, lMaxDistance, pLayerMask);
    }

    void mIdle()
    {
        // The timer only advances while the floor's reaction flag is set. With a 0.3 s delay at 60
        // fps, walking starts after about 18 flagged frames.
        if (clGameData.pFloor.pReaction)
        {
            pTime += Time.deltaTime;

            if (pTime >= pReactionDelay)
            {
                pTime = 0;
                pAnimator.CrossFade(cANIM_STATE_WALK, 0.25f);
                pPrgCtrl = enPrgCtrl.Walk;
            }
        }
    }

    void mWalk()
    {
        // 0.8 units per second, about 0.0133 units per frame at 60 fps.
        pSpeed = cMOVE_SPEED * Time.deltaTime;

        switch (pDirection)
        {
            case enDirection.Right:
                float lX;

                lX = pTransform.localPosition.x + pSpeed;
                // Clamping to the limit and flipping direction and mesh together makes the enemy
                // bounce back and forth across the screen.
                if (lX > pScreenLimit.x)
                {
                    lX = pScreenLimit.x;

                    pDirection = enDirection.Left;
                    pMesh.localRotation = cFACING_LEFT;
                }

                pTransform.localPosition = new Vector3(lX, cOFFSET_POSITION_Y, pTransform.localPosition.z);
                break;
            case enDirection.Left:
                lX = pTransform.localPosition.x + -pSpeed;
                if (lX < -pScreenLimit.x)
                {
                    lX = -pScreenLimit.x;

                    pDirection = enDirection.Right;
                    pMesh.localRotation = cFACING_RIGHT;
                }

                // Sound enter
                if (!pPlaySoundEnter && lX < (clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2) - 0.25f)
                {
                    // Plays once per spawn and is checked only in the leftward branch; with a
                    // 10-unit view the threshold is x < 4.75.
                    clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_MONSTER_ENTER);
                    pPlaySoundEnter = true;
                }

                pTransform.localPosition = new Vector3(lX, cOFFSET_POSITION_Y, pTransform.localPosition.z);
                break;
        }

        // While the player is dead, the enemy falls back to idle and parks in Null instead of
        // checking range.
        if (!clGameData.pPlayer.pDead)
        {
            if (mCheckProximity())
            {
                pHandCollider.enabled = true;
                pAnimator.CrossFade(cANIM_STATE_ATTACK, 0.25f);
                pPlaySoundAttack = false;
                pPrgCtrl = enPrgCtrl.Attack;
            }
        }
        else
        {
            pAnimator.CrossFade(cANIM_STATE_IDLE, 0.25f);
            pPrgCtrl = enPrgCtrl.Null;
        }
    }

    void mAttack()
    {
        // Layer 0 state drives both the whoosh and the swing's end. The whoosh plays once per
        // swing, when the attack clip is 30% through.
        pAnimLayerState = pAnimator.GetCurrentAnimatorStateInfo(0);

        // Play sound
        if (pAnimLayerState.fullPathHash == cANIM_STATE_ATTACK && !pPlaySoundAttack && pAnimLayerState.normalizedTime >= 0.3f)
        {
            clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_WHOOSH_DARK);
            pPlaySoundAttack = true;
        }

        // The decision waits until the animator reports Idle, after the swing. Out of range
        // resumes walking; in range restarts the attack and re-arms the whoosh.
        if (pAnimLayerState.fullPathHash == cANIM_STATE_IDLE)
        {
            if (!clGameData.pPlayer.pDead)
            {
                if (!mCheckProximity())
                {
                    pHandCollider.enabled = false;
                    pAnimator.CrossFade(cANIM_STATE_WALK, 0.25f);
                    pPrgCtrl = enPrgCtrl.Walk;
                }
                else if (mCheckProximity())
                {
                    pHandCollider.enabled = true;
                    pAnimator.CrossFade(cANIM_STATE_ATTACK, 0.25f);
                    pPlaySoundAttack = false;
                }
            }
            else
            {
                // The player died mid-swing, so this enemy parks in Null; the revive check in
                // Update can still kill it.
                pPrgCtrl = enPrgCtrl.Null;
            }
        }
    }

    /// <summary>
    /// Knockback away from the facing side: facing right moves toward -x at pSpeed units per second
    /// and rolls +180° per second about z, and facing left mirrors both.
    /// </summary>
    void mDeath()
    {
        float lSpeed = pSpeed * Time.deltaTime;

        switch (pDirection)
        {
            case enDirection.Right:
                float lX = pTransform.localPosition.x + -lSpeed;
              
                pTransform.localPosition = new Vector3(lX, pTransform.localPosition.y, pTransform.localPosition.z);
                pJump.pRotZ += (180 * Time.deltaTime);
                pTransform.localRotation = Quaternion.Euler(0, 0, pJump.pRotZ);
                break;
            case enDirection.Left:
                lX = pTransform.localPosition.x + lSpeed;
   
                pTransform.localPosition = new Vector3(lX, pTransform.localPosition.y, pTransform.localPosition.z);
                pJump.pRotZ -= (180 * Time.deltaTime);
                pTransform.localRotation = Quaternion.Euler(0, 0, pJump.pRotZ);
                break;
        }

        // Gravity lowers the per-frame rise by 0.5 per second. A rocket's 0.2 at 60 fps keeps
        // rising for about 24 frames, then falls faster each frame.
        pJump.pForce -= cJUMP_GRAVITY * Time.deltaTime;
        pTransform.localPosition = new Vector3(pTransform.localPosition.x, pTransform.localPosition.y + pJump.pForce, pTransform.localPosition.z);

        // Deactivates once world y is below minus the vertical limit (half the view height plus
        // one); the state stays Death.
        if (pTransform.position.y < -pScreenLimit.y)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Kill path for hits: awards 2000 points, lowers the floor's enemy count and plays the death
    /// sound before mDeath takes over.
    /// </summary>
    void mDie()
    {
        pCollider.enabled = false;
        pHandCollider.enabled = false;
        pShadow.gameObject.SetActive(false);
        clGameData.pFloor.pEnemies--;

        clGameData.pProperties.pScore += cDEATH_POINTS;
        clGameRefs.pHUD.mUpdateScore();

        clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_MONSTER_DEATH);

        pPrgCtrl = enPrgCtrl.Death;
    }

    void mPlayerRevive()
    {
        // A player revive kills each living enemy without scoring or changing the floor's enemy
        // count; the Death check keeps this to one run.
        if (clGameData.pPlayer.pRevive && pPrgCtrl != enPrgCtrl.Death)
        {
            pEnergy = 0;
            pCollider.enabled = false;
            pHandCollider.enabled = false;
            pShadow.gameObject.SetActive(false);

            clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_MONSTER_DEATH);

            pPrgCtrl = enPrgCtrl.Death;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        // Shifts a single bit to the Player layer's index, so the raycast tests that layer alone.
        pLayerMask = 1 << LayerMask.NameToLayer("Player");
        // With a 10-unit-wide view the walk limit is ±4.25; the vertical limit is half the height
        // plus one.
        pScreenLimit.x = (clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2) - 0.75f;
        pScreenLimit.y = (clGameRefs.pMainCamera.pScript.pViewSize.pHeight / 2) + 1;
    }

    // Update is called once per frame
    private void Update()
    {
        mWarmUp();

        if (pEnabled)
        {
            switch (pPrgCtrl)
            {
                case enPrgCtrl.Idle:
                    mIdle();
                    break;
                case enPrgCtrl.Walk:
                    mWalk();
                    break;
                case enPrgCtrl.Attack:
                    mAttack();
                    break;
                case enPrgCtrl.Death:
                    mDeath();
                    break;
            }

            // Runs every enabled frame after the state step, including in Null.
            mPlayerRevive();
        }
    }

    private void OnTriggerEnter(Collider aOther)
    {
        if (!pEnabled)
        {
            return;
        }

        if (pPrgCtrl == enPrgCtrl.Death)
        {
            return;
        }

        switch (aOther.tag)
        {
            case "Projectile":
                clProjectile lProjectile = aOther.gameObject.GetComponent<clProjectile>();

                if (lProjectile != null)
                {
                    // Damage by id from 100 energy: 3 per hit (34 hits to kill), 10 (10 hits), 50
                    // (2 hits), and the grenade zeroes it. Pistol and MP1 set knockback 1 with the
                    // small launch, rocket 6 and grenade 3 with a 0.2 launch; other ids change
                    // nothing.
                    switch (lProjectile.pID)
                    {
                        case 0: // Pistol
                            pEnergy -= 3;
                            pSpeed = 1;
                            pJump.pForce = cJUMP_IMPULSE;
                            aOther.gameObject.SetActive(false);
                            // The particle takes x from the hit pivot, y from the projectile's
                            // height and z from the enemy.
                            mFireParticle("EnemyImpact", new Vector3(pParHitPivot.pCharacter.position.x, aOther.gameObject.transform.position.y, pTransform.position.z), Quaternion.identity, false);
                            break;
                        case 1: // MP1
                            pEnergy -= 10;
                            pSpeed = 1;
                            pJump.pForce = cJUMP_IMPULSE;
                            aOther.gameObject.SetActive(false);
                            mFireParticle("EnemyImpact", new Vector3(pParHitPivot.pCharacter.position.x, aOther.gameObject.transform.position.y, pTransform.position.z), Quaternion.identity, false);
                            break;
                        case 2: // Rocket
                            pEnergy -= 50;
                            pSpeed = 6;
                            pJump.pForce = 0.2f;

                            lProjectile.mTargetHit();

                            // The hurt sound plays only when the rocket leaves energy above zero;
                            // the first rocket takes 100 to 50, the second kills.
                            if (pEnergy > 0)
                            {
                                clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_MONSTER_HURT);
                            }
                          
                            mFireParticle("ImpactRpg", new Vector3(pParHitPivot.pCharacter.position.x, aOther.gameObject.transform.position.y, pTransform.position.z), Quaternion.identity, false);
                            aOther.gameObject.SetActive(false);
                            break;
                        case 3: // Grenade
                            // Unlike the other cases, the grenade object is not deactivated here.
                            pEnergy = 0;
                            pSpeed = 3;
                            pJump.pForce = 0.2f;
                            break;
                    }
                }

                // Checked even when the projectile component is missing; energy is then unchanged.
                if (pEnergy <= 0)
                {
                    mDie();
                }

                break;
            // A power-up kills outright whatever the energy, firing particles along the power-up's
            // direction when it carries the component.
            case "PowerUp":
                clPowerUp lPowerUp = aOther.gameObject.GetComponent<clPowerUp>();

                if (lPowerUp != null)
                {
                    clMonoBase.enDirection lDirection = lPowerUp.mGetDirection();
                    mFireParticlePowerUp(lDirection);     
                }

                // Sound
                mPlaySoundPowerUp();

                mDie();
                break;
        }
    }
}
