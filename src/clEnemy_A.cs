/*
 * Drives one walking enemy type. mDefaults places and resets it, and Update then runs Idle until
 * the floor's reaction flag is set and a random delay passes, Walk back and forth between screen
 * limits, Eat after touching the player, or Death, a spinning arc that deactivates the object
 * below the screen. OnTriggerEnter applies damage by projectile ID, starts eating on contact with
 * the player and dies on power-ups. mDie alone updates the floor's enemy count and the score,
 * while mPlayerRevive sends the enemy into Death without either.
 */
using UnityEngine;

public class clEnemy_A : clEnemy
{
    private const float cOFFSET_POSITION_Y = -0.2f;	// A (20 cm)
    
    /// <summary>
    /// Walk speeds are units per frame, since Walk adds pSpeed without deltaTime.
    /// </summary>
    private const float cMOVE_SPEED_MIN = 0.025f;	// 25 milimeters
    private const float cMOVE_SPEED_MAX = 0.040f;	// 40 milimeters
    private const float cJUMP_GRAVITY = 0.50f;		// impulse
    private const float cJUMP_IMPULSE = 0.10f;		// impulse
    
    private const int cLIVE_ENERGY = 100;
    private const int cDEATH_POINTS = 100;

    public Transform pMesh;
    public Transform pShadow;
    public BoxCollider pCollider;
    public Animator pAnimator;

    private enPrgCtrl pPrgCtrl;

    private float pSpeed;
    private float pSpeedMax;

    private readonly int cANIM_STATE_IDLE = Animator.StringToHash("Base Layer.Zombie_Idle");
    private readonly int cANIM_STATE_WALK = Animator.StringToHash("Base Layer.Zombie_Walk");
    private readonly int cANIM_STATE_EAT = Animator.StringToHash("Base Layer.Zombie_Eating");

    private readonly Quaternion cFACING_RIGHT = Quaternion.Euler(new Vector3(0.0f, 134.0f, 0.0f));
    private readonly Quaternion cFACING_LEFT = Quaternion.Euler(new Vector3(0.0f, 230.0f, 0.0f));

    // make enemy visible
    public override void mDefaults(int aType, int aID,
                                   Vector3 aPosition,
                                   clMonoBase.enSide aSide,
                                   clMonoBase.enDirection aDirection,
                                   int aBehavior)
    {
        pType = aType;
        pID = aID;
        pSide = aSide;
        pDirection = aDirection;
        pBehavior = aBehavior;

        pTransform.localPosition = new Vector3(aPosition.x, cOFFSET_POSITION_Y, aPosition.z);
        pTransform.localRotation = Quaternion.identity;

        pMesh.localRotation = (pDirection == enDirection.Right) ? cFACING_RIGHT : cFACING_LEFT;

        // platform Z
        pCollider.center = new Vector3(pCollider.center.x, pCollider.center.y, -(aPosition.z));
        pCollider.enabled = true;

        pShadow.gameObject.SetActive(true);
        pShadow.localScale = new Vector3(0.13f, 0.13f, 0.13f);

        pSpeedMax = Random.Range(cMOVE_SPEED_MIN, cMOVE_SPEED_MAX);
        pSpeed = 0.0f;

        pAnimator.Play(cANIM_STATE_IDLE);
        // Animation speed scales with walk speed: between 1.0 and 1.6, for example 0.032 / 0.025 =
        // 1.28.
        pAnimator.speed = (pSpeedMax * 1.0f) / cMOVE_SPEED_MIN;

        pTime = 0.0f;
        // A random wait of up to 0.5 s keeps enemies on a floor from starting to walk together.
        pReactionDelay = Random.Range(0.0f, 0.5f);

        pEnergy = cLIVE_ENERGY;

        // pForce is the upward step per frame in Death; 0.10 applies unless a projectile raised
        // it.
        pJump.pForce = cJUMP_IMPULSE;
        pJump.pTime = 0.0f;
        pJump.pPosY = pTransform.localPosition.y;
        pJump.pRotZ = 0.0f;

        pPrgCtrl = enPrgCtrl.Idle;
        pEnabled = true;
    }

    private enum enPrgCtrl
    {
        Null,
        Idle,
        Walk,
        Attack,
        Eat,
        Death
    }

    private void mDie()
    {
        pCollider.enabled = false;

        pShadow.gameObject.SetActive(false);

        // Only this path updates the enemy count and score; mPlayerRevive does not.
        clGameData.pFloor.pEnemies--;

        clGameData.pProperties.pScore += cDEATH_POINTS;
        clGameRefs.pHUD.mUpdateScore();

        pPrgCtrl = enPrgCtrl.Death;
    }
    
    private void mPlayerRevive()
    {
        // The Death check stops an enemy that is already falling from being reset again.
        if (clGameData.pPlayer.pRevive && pPrgCtrl != enPrgCtrl.Death)
        {
            pEnergy = 0;

            pCollider.enabled = false;
            pShadow.gameObject.SetActive(false);
            
            pAnimator.CrossFade(cANIM_STATE_IDLE, 0.25f);
            pPrgCtrl = enPrgCtrl.Death;
        }
    }
    
    // Use this for initialization
    void Start()
    {
        pScreenLimit.x = (clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2.0f) - 0.75f;	// -0.75 meters
        pScreenLimit.y = (clGameRefs.pMainCamera.pScript.pViewSize.pHeight / 2.0f) + 1.00f;	// +1.0 meters
    }

    // Update is called once per frame
    void Update()
    {
        mWarmUp();

        if (pEnabled)
        {
            switch (pPrgCtrl)
            {
                case enPrgCtrl.Idle:
                    if (clGameData.pFloor.pReaction)
                    {
                        pTime += Time.deltaTime;
                        if (pTime >= pReactionDelay)
                        {
                            pTime = 0.0f;

                            pAnimator.CrossFade(cANIM_STATE_WALK, 0.25f);
                            pPrgCtrl = enPrgCtrl.Walk;
                        }
                    }
                    break;

                case enPrgCtrl.Walk:
                    // pSpeed rises by 0.10 per second up to pSpeedMax: at 60 fps each frame adds
                    // about 0.0017, reaching 0.03 in about 18 frames.
                    pSpeed += cJUMP_IMPULSE * Time.deltaTime;
                    if (pSpeed > pSpeedMax)
                    {
                        pSpeed = pSpeedMax;
                    }

                    switch (pDirection)
                    {
                        case enDirection.Right:
                            float lRightX = pTransform.localPosition.x + pSpeed;
                            
                            // limit right side
                            if (lRightX > pScreenLimit.x)
                            {
                                // clamp
                                lRightX = pScreenLimit.x;

                                pDirection = enDirection.Left;
                                pMesh.localRotation = cFACING_LEFT;
                            }

                            pTransform.localPosition = new Vector3(lRightX, cOFFSET_POSITION_Y, pTransform.localPosition.z);
                            break;

                        case enDirection.Left:
                            float lLeftX = pTransform.localPosition.x + -pSpeed;

                            // limit left side
                            if (lLeftX < -pScreenLimit.x)
                            {
                                // clamp
                                lLeftX = -pScreenLimit.x;

                                pDirection = enDirection.Right;
                                pMesh.localRotation = cFACING_RIGHT;
                            }
                            
                            pTransform.localPosition = new Vector3(lLeftX, cOFFSET_POSITION_Y, pTransform.localPosition.z);
                            break;
                    }
                    break;

                case enPrgCtrl.Eat:
                    // Eat does nothing further, so the enemy stays in place until mPlayerRevive
                    // moves it to Death.
                    break;

                case enPrgCtrl.Death:
                    // Here pSpeed is scaled by deltaTime: 6 from a rocket hit gives 6 units per
                    // second, while a plain hit keeps the small walk speed and barely moves the
                    // enemy.
                    float len = pSpeed * Time.deltaTime;
                    
                    switch (pDirection)
                    {
                        case enDirection.Right:
                            // The enemy is pushed opposite its facing and spins 180 degrees per
                            // second.
                            float lRightX = pTransform.localPosition.x + -len;
                            pTransform.localPosition = new Vector3(lRightX, pTransform.localPosition.y, pTransform.localPosition.z);

                            pJump.pRotZ += 180 * Time.deltaTime;
                            pTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, pJump.pRotZ);
                            break;

                        case enDirection.Left:
                            float lLeftX = pTransform.localPosition.x + len;
                            pTransform.localPosition = new Vector3(lLeftX, pTransform.localPosition.y, pTransform.localPosition.z);
                            
                            pJump.pRotZ -= 180 * Time.deltaTime;
                            pTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, pJump.pRotZ);
                            break;
                    }
                    
                    // Gravity lowers pForce by 0.5 per second: starting at 0.2 at 60 fps, it loses
                    // about 0.0083 per frame, so the enemy rises for about 24 frames before
                    // falling.
                    pJump.pForce -= cJUMP_GRAVITY * Time.deltaTime;
                    pTransform.localPosition = new Vector3(pTransform.localPosition.x, pTransform.localPosition.y + pJump.pForce, pTransform.localPosition.z);
                    // Uses world y against the limit of half the view height plus 1, so the object
                    // is deactivated only once fully below the screen.
                    if (pTransform.position.y < -pScreenLimit.y)
                    {
                        gameObject.SetActive(false);
                    }
                    break;
            }

            // Runs after the state step each frame, so a revive takes effect on the frame the flag
            // is seen.
            mPlayerRevive();
        }
    }

    // Collision
    void OnTriggerEnter(Collider aOther)
    {
        if (!pEnabled)
        {
            return;
        }
        
        // Ignoring hits while dying stops mDie from running twice and counting the enemy twice.
        if (pPrgCtrl == enPrgCtrl.Death)
        {
            return;
        }

        switch (aOther.tag)
        {
            case "Projectile":
                clProjectile projectile = aOther.gameObject.GetComponent<clProjectile>();
                if (projectile != null)
                {
                    switch (projectile.pID)
                    {
                        // Four of these hits remove the 100 starting energy.
                        case 0:
                            pEnergy -= 25;
                            mFireParticle("EnemyImpact",
                                          new Vector3(pParHitPivot.pCharacter.position.x,
                                                      aOther.gameObject.transform.position.y,
                                                      pTransform.position.z),
                                          Quaternion.identity,
                                          false);

                            aOther.gameObject.SetActive(false);
                            break;

                        case 1:
                            pEnergy -= 100;
                            mFireParticle("EnemyImpact",
                                          new Vector3(pParHitPivot.pCharacter.position.x,
                                                      aOther.gameObject.transform.position.y,
                                                      pTransform.position.z),
                                          Quaternion.identity,
                                          false);

                            aOther.gameObject.SetActive(false);
                            break;

                        // A kill that also knocks the enemy away at 6 units per second with a
                        // higher arc and tells the projectile it hit.
                        case 2:
                            pEnergy -= 100;
                            pSpeed = 6.0f;
                            pJump.pForce = 0.2f;

                            projectile.mTargetHit();

                            mFireParticle("ImpactRpg",
                                          new Vector3(pParHitPivot.pCharacter.position.x,
                                                      aOther.gameObject.transform.position.y,
                                                      pTransform.position.z),
                                          Quaternion.identity,
                                          false);
                            
                            aOther.gameObject.SetActive(false);
                            break;
                        
                        // IDs 3 and 4 kill without a particle and leave the projectile active.
                        case 3:
                            pEnergy = 0;	// one shoot one kill
                            pSpeed = 3.0f;
                            pJump.pForce = 0.2f;
                            break;

                        case 4:
                            pEnergy = 0;	// one shoot one kill
                            pSpeed = 3.0f;
                            pJump.pForce = 0.2f;
                            break;
                    }
                }

                // An unlisted projectile ID changes nothing, so this check only passes if energy
                // was already 0 or below.
                if (pEnergy <= 0)
                {
                    mDie();
                }
                break;

            case "Player":
                // Disabling the collider stops further triggers while the enemy eats.
                pCollider.enabled = false;

                pAnimator.CrossFade(cANIM_STATE_EAT, 1.0f);
                pPrgCtrl = enPrgCtrl.Eat;
                break;

            case "PowerUp":
                clPowerUp powerUp = aOther.gameObject.GetComponent<clPowerUp>();
                if (powerUp != null)
                {
                    clMonoBase.enDirection toiletDirection = powerUp.mGetDirection();
                    mFireParticlePowerUp(toiletDirection);
                }

                mPlaySoundPowerUp();

                // A power-up kills whatever the energy, with or without a clPowerUp component.
                mDie();
                break;
        }
    }
}
