/*
 * Drives one enemy that pushes a spinning weapon back and forth across the screen until it is
 * disarmed, then flees or is killed. mDefaults arms the instance and sets the Push state, and
 * Update then calls one handler per frame according to pPrgCtrl. Hits arrive through
 * OnTriggerEnter, which lowers pEnergy and calls mDie when it reaches zero. mDie moves the enemy
 * from the weapon stage to the character stage, and from the character stage into the death
 * tumble. A static counter shared by every instance keeps a single movement sound playing while at
 * least one enemy is pushing.
 */
using UnityEngine;

public class clEnemy_E : clEnemy {
    //-_-_-_-_-_-_-_-_-_-_-_-_- Private Serialized -_-_-_-_-_-_-_-_-_-_-_-_-_-_-
    private enum enPrgCtrl {
        /// <summary>
        /// Update has no handler for Null or Idle, so an enemy parked here stands still; Null is
        /// where a pusher goes when the player dies.
        /// </summary>
        Null,
        Idle,
        Push,
        Defeat,
        Run,
        Death
    }

    private enum enStatus {
        /// <summary>
        /// Tells which part currently takes hits: the weapon while armed, then the character after
        /// mDie drops the weapon.
        /// </summary>
        Null,
        Weapon,
        Character
    }

    [System.Serializable]
    public struct stCharacter {
        public Transform pTransform;
        public Transform pMesh;
        public Animator pAnimator;
        public Transform pShadow;
    }

    [System.Serializable]
    public struct stWeapon {
        public Transform pTransform;
        public Transform pMesh;
        public Transform pShadow;
    }

    public struct stSoundShare {
        /// <summary>
        /// pID is the handle of the movement sound started by the first pusher, and pCount is the
        /// number of instances still in the Push state.
        /// </summary>
        public int pID;
        public int pCount;
    }

    //-_-_-_-_-_-_-_-_-_-_-_-_- Private _-_-_-_-_-_-_-_-_-_-_-_-_-_-_-
    private readonly int cANIM_STATE_IDLE = Animator.StringToHash("Base Layer.Idle");
    /// <summary>
    /// Full "Layer.State" hashes, as passed to Animator.Play and CrossFade.
    /// </summary>
    private readonly int cANIM_STATE_PUSH = Animator.StringToHash("Base Layer.push");
    private readonly int cANIM_STATE_RUN = Animator.StringToHash("Base Layer.run");
    private readonly int cANIM_STATE_DEATH = Animator.StringToHash("Base Layer.Death_01");

    /// <summary>
    /// Every move except the death tumble rewrites the root's y to this value, so knockback never
    /// lifts a living enemy.
    /// </summary>
    private const float cOFFSET_POSITION_Y = -0.24f;
    private const float cPUSH_SPEED = 1.0f;
    private const float cRUN_SPEED = 4.0f;

    /// <summary>
    /// Degrees per second that the weapon mesh spins about z while pushing.
    /// </summary>
    private const float cWEAPON_ROTATION_SPEED = 80.0f;

    /// <summary>
    /// Yaw angles for the character and weapon meshes; only the mesh children turn, never the root.
    /// </summary>
    private readonly Quaternion cFACING_RIGHT = Quaternion.Euler(new Vector3(0.0f, 134.0f, 0.0f));
    private readonly Quaternion cFACING_LEFT = Quaternion.Euler(new Vector3(0.0f, 230.0f, 0.0f));

    /// <summary>
    /// Gravity is scaled by time, but pForce is added to y once per frame without scaling, as
    /// mDeath does it.
    /// </summary>
    private const float cJUMP_GRAVITY = 0.5f;
    private const float cJUMP_IMPULSE = 0.1f;

    /// <summary>
    /// Each stage, armed and unarmed, starts with this much energy; mDie refills it when the weapon
    /// is lost.
    /// </summary>
    private const int cLIVE_ENERGY = 100;
    private const int cDEATH_POINTS = 1500;

    /// <summary>
    /// Set to Push only by mDefaults; Update dispatches on it each frame.
    /// </summary>
    private enPrgCtrl pPrgCtrl = enPrgCtrl.Null;
    private enStatus pStatus = enStatus.Null;

    /// <summary>
    /// Has two roles: while pushing it holds the distance moved this frame, and after a hit it
    /// holds the knockback speed that mDeath uses for its drift.
    /// </summary>
    private float pSpeed = 0.0f;
    private float pRotation = 0.0f;

    //-_-_-_-_-_-_-_-_-_-_-_-_- Public Serialized -_-_-_-_-_-_-_-_-_-_-_-_-_-_-
    [Header("Set-Up: (BON0021)")]
    public stCharacter pCharacter = new stCharacter();
    public stWeapon pWeapon = new stWeapon();
    /// <summary>
    /// Moved between the weapon and the character as the enemy loses its weapon, and disabled on
    /// death.
    /// </summary>
    public BoxCollider pCollider = null;

    //-_-_-_-_-_-_-_-_-_-_-_-_- Public _-_-_-_-_-_-_-_-_-_-_-_-_-_-_-
    public static stSoundShare pSoundShare;

    //-_-_-_-_-_-_-_-_-_-_-_-_- Public Methods -_-_-_-_-_-_-_-_-_-_-_-_-_-_-
    public override void mDefaults(int aType, int aID, Vector3 aPosition, enSide aSide, enDirection aDirection, int aBehavior) {
        // Resets a pooled instance. The root is placed 1.5 units behind aPosition and the weapon
        // 0.75 ahead of the root, so the weapon leads in the direction of travel. Example: with
        // Left and aPosition.x = 3, the root goes to 4.5, the character to local +0.75 and the
        // weapon to local −0.75.
        pType = aType;
        pID = aID;
        pSide = aSide;
        pDirection = aDirection;
        pBehavior = aBehavior;

        switch(pDirection) {
            case enDirection.Left:
                pTransform.localPosition = new Vector3(aPosition.x + 1.5f, cOFFSET_POSITION_Y, aPosition.z);
                pTransform.localRotation = Quaternion.identity;

                pCharacter.pMesh.localRotation = cFACING_LEFT;
                pCharacter.pTransform.localPosition = new Vector3(0.75f, pCharacter.pTransform.localPosition.y, pCharacter.pTransform.localPosition.z);

                pWeapon.pMesh.localRotation = cFACING_LEFT;
                pWeapon.pTransform.localPosition = new Vector3(-0.75f, pWeapon.pTransform.localPosition.y, pWeapon.pTransform.localPosition.z);

                // The collider sits over the weapon side. Its z of −aPosition.z cancels the root's
                // z, so with unit scale the collider lies on the parent's z plane.
                pCollider.center = new Vector3(-1.4f, pCollider.center.y, -aPosition.z);
                pCollider.enabled = true;
                break;
            case enDirection.Right:
                pTransform.localPosition = new Vector3(aPosition.x - 1.5f, cOFFSET_POSITION_Y, aPosition.z);
                pTransform.localRotation = Quaternion.identity;

                pCharacter.pMesh.localRotation = cFACING_RIGHT;
                pCharacter.pTransform.localPosition = new Vector3(-0.75f, pCharacter.pTransform.localPosition.y, pCharacter.pTransform.localPosition.z);

                pWeapon.pMesh.localRotation = cFACING_RIGHT;
                pWeapon.pTransform.localPosition = new Vector3(0.75f, pWeapon.pTransform.localPosition.y, pWeapon.pTransform.localPosition.z);

                pCollider.enabled = true;
                pCollider.center = new Vector3(1.4f, pCollider.center.y, -aPosition.z);
                break;
        }

        // The animator speed and the shadow are restored here because the death path changes them.
        pCharacter.pAnimator.Play(cANIM_STATE_PUSH);
        pCharacter.pAnimator.speed = 1.0f;
        pCharacter.pShadow.gameObject.SetActive(true);

        pWeapon.pTransform.gameObject.SetActive(true);

        pTime = 0.0f;
        pRotation = 0.0f;
        pSpeed = 1.0f;

        pStatus = enStatus.Weapon;
        pEnergy = cLIVE_ENERGY;

        // Jump state begins at the spawn height, so the later death arc starts from the floor
        // line.
        pJump.pForce = cJUMP_IMPULSE;
        pJump.pTime = 0.0f;
        pJump.pPosY = pTransform.localPosition.y;
        pJump.pRotZ = 0.0f;

        // Only the first pusher starts the shared movement sound and stores its handle in
        // pSoundShare.pID; later pushers just add to the count.
        if(pSoundShare.pCount == 0) {
            clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSoundID.Move_Enemy, true, ref pSoundShare.pID, 1.0f, clSoundManager.enFade.In, 0.1f, 0.2f);
        }

        pSoundShare.pCount++;

        // pEnabled is set last, so Update and OnTriggerEnter ignore the instance until it is fully
        // set up.
        pPrgCtrl = enPrgCtrl.Push;
        pEnabled = true;
    }

    //-_-_-_-_-_-_-_-_-_-_-_-_- Private Methods -_-_-_-_-_-_-_-_-_-_-_-_-_-_-
    private void mCreateAsset(int aType, int aID, enDirection aDirection) {
        // A type of −1 means no asset should be created.
        if(aType == -1) {
            return;
        }

        clGameRefs.pAssetManager.mCreateAsset(aType, aID, null);
        // The new asset is placed at the weapon's world position and rotation, so the dropped prop
        // appears where the weapon was.
        clGameRefs.pAssetManager.mSetAssetProperties(aType, aID, pWeapon.pTransform.position, pWeapon.pTransform.rotation);
        clGameRefs.pAssetManager.mSetAssetDefaults(aType, aID, 0.0f, enSide.Null, aDirection, 0);
    }

    private void mPush() {
        // pSpeed becomes this frame's distance at 1 unit per second, which overwrites any
        // knockback value a hit stored.
        pSpeed = cPUSH_SPEED * Time.deltaTime;

        switch(pDirection) {
            case enDirection.Right:
                float xPositionRight = pTransform.localPosition.x + pSpeed;

                // At ±pScreenLimit.x the enemy clamps, reverses and turns the character mesh. The
                // weapon mesh keeps its yaw; only mRotate's spin direction changes.
                if(xPositionRight > pScreenLimit.x) {
                    xPositionRight = pScreenLimit.x;
                    pDirection = enDirection.Left;
                    pCharacter.pMesh.localRotation = cFACING_LEFT;
                }

                pTransform.localPosition = new Vector3(xPositionRight, cOFFSET_POSITION_Y, pTransform.localPosition.z);
                break;
            case enDirection.Left:
                float xPositionLeft = pTransform.localPosition.x - pSpeed;

                if(xPositionLeft < -pScreenLimit.x) {
                    xPositionLeft = -pScreenLimit.x;
                    pDirection = enDirection.Right;
                    pCharacter.pMesh.localRotation = cFACING_RIGHT;
                }

                pTransform.localPosition = new Vector3(xPositionLeft, cOFFSET_POSITION_Y, pTransform.localPosition.z);
                break;
        }

    }

    private void mRotate() {

        // Moving left gives a growing positive z angle and moving right a negative one, so the
        // weapon appears to roll along the floor.
        switch(pDirection) {
            case enDirection.Left:
                pRotation += cWEAPON_ROTATION_SPEED * Time.deltaTime;
                pWeapon.pMesh.localRotation = Quaternion.Euler(0.0f, 0.0f, pRotation);
                break;

            case enDirection.Right:
                pRotation -= cWEAPON_ROTATION_SPEED * Time.deltaTime;
                pWeapon.pMesh.localRotation = Quaternion.Euler(0.0f, 0.0f, pRotation);
                break;
        }
    }

    private void mDefeat() {
        // pTime, zeroed in mDefaults and advanced here, makes the disarmed enemy pause 0.25 s
        // before it turns around and runs.
        pTime += Time.deltaTime;

        if(pTime >= 0.25f) {
            switch(pDirection) {
                case enDirection.Left:
                    pDirection = enDirection.Right;
                    pCharacter.pMesh.localRotation = cFACING_RIGHT;

                    break;
                case enDirection.Right:
                    pDirection = enDirection.Left;
                    pCharacter.pMesh.localRotation = cFACING_LEFT;
                    break;
            }

            // Setting Status to Character again keeps hits scored against the character during the
            // run.
            pCharacter.pAnimator.CrossFade(cANIM_STATE_RUN, 0.25f);

            pStatus = enStatus.Character;
            pPrgCtrl = enPrgCtrl.Run;
        }
    }

    private void mRun() {
        float speed = cRUN_SPEED * Time.deltaTime;

        // This is read from the camera each frame and lies 0.5 beyond the half view width, so the
        // runner is fully off screen before removal. Example: a width of 16 gives 8.5.
        float xLimit = clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2.0f + 0.5f;

        switch(pDirection) {
            case enDirection.Right:
                float xPositionRight = pTransform.localPosition.x + speed;

                if(xPositionRight > xLimit) {
                    // The fleeing enemy counts as cleared from the floor but earns no score.
                    clGameData.pFloor.pEnemies--;
                    gameObject.SetActive(false);
                }

                pTransform.localPosition = new Vector3(xPositionRight, cOFFSET_POSITION_Y, pTransform.localPosition.z);
                break;
            case enDirection.Left:
                float xPositionLeft = pTransform.localPosition.x - speed;

                if(xPositionLeft < -xLimit) {
                    clGameData.pFloor.pEnemies--;
                    gameObject.SetActive(false);
                }

                pTransform.localPosition = new Vector3(xPositionLeft, cOFFSET_POSITION_Y, pTransform.localPosition.z);
                break;
        }
    }

    private void mDie() {
        // The first call disarms the enemy, and a second call in the Character stage kills it.
        switch(pStatus) {
            case enStatus.Weapon:
                mCreateAsset(clGameDefs.cGAME_ELEMENT_PROP, clPropDefs.cPROP_B, pDirection);

                pWeapon.pTransform.gameObject.SetActive(false);

                if(pCharacter.pTransform.localPosition.x > 0.0f) {
                    // With the weapon gone, the collider moves over the character, which sits 0.75
                    // opposite the weapon side, where mDefaults put it, whichever way it now faces.
                    pCollider.center = new Vector3(0.75f, pCollider.center.y, pCollider.center.z);
                } else {
                    pCollider.center = new Vector3(-0.75f, pCollider.center.y, pCollider.center.z);
                }

                pCharacter.pAnimator.CrossFade(cANIM_STATE_IDLE, 0.25f);

                // Stop the loop only when the last pusher loses its weapon. Any extra decrement
                // would drive the count below zero, and then the sound would never stop; after the
                // player's death the count was already zeroed, so only a pusher still pushing counts.
                if(pPrgCtrl == enPrgCtrl.Push) {
                    pSoundShare.pCount--;
                }

                // The count is checked even when it was not decremented, so a count already zeroed
                // by the player's death also stops the sound.
                if(pSoundShare.pCount == 0) {
                    clGameRefs.pSoundManager.mStopSound((int)clSoundManager.enSoundID.Move_Enemy);
                }

                // Skipped while another enemy's death sound is playing, so several enemies
                // disarmed at once don't stack it.
                if(!clGameRefs.pSoundManager.mIsSoundPlaying((int)clSoundManager.enSoundID.Death_Enemy)) {
                    clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSoundID.Death_Enemy);
                }

                // Refill energy so the unarmed character has its own full 100 to lose; from now on
                // hits count against the character, the pause before the run included.
                pEnergy = cLIVE_ENERGY;
                pStatus = enStatus.Character;
                pPrgCtrl = enPrgCtrl.Defeat;
                break;

            case enStatus.Character:
                // The collider is turned off first, so no more triggers reach the falling body.
                pCollider.enabled = false;

                pCharacter.pAnimator.CrossFade(cANIM_STATE_DEATH, 0.25f);
                pCharacter.pShadow.gameObject.SetActive(false);

                // The floor count drops and the score rises only here, on a kill by damage or
                // power-up.
                clGameData.pFloor.pEnemies--;
                clGameData.pProperties.pScore += cDEATH_POINTS;
                clGameRefs.pHUD.mUpdateScore();

                pPrgCtrl = enPrgCtrl.Death;
                break;
        }
    }

    private void mDeath() {
        // The drift speed is the last pSpeed set, usually the knockback from the killing hit, such
        // as 6 for the RPG.
        float speed = pSpeed * Time.deltaTime;

        switch(pDirection) {
            case enDirection.Right:
                float xPositionRight = pTransform.localPosition.x + speed;
                pTransform.localPosition = new Vector3(xPositionRight, pTransform.localPosition.y, pTransform.localPosition.z);

                // The body tips at 90° per second, away from its direction of travel.
                pJump.pRotZ -= 90.0f * Time.deltaTime;
                pTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, pJump.pRotZ);

                break;
            case enDirection.Left:
                float xPositionLeft = pTransform.localPosition.x - speed;
                pTransform.localPosition = new Vector3(xPositionLeft, pTransform.localPosition.y, pTransform.localPosition.z);

                pJump.pRotZ += 90.0f * Time.deltaTime;
                pTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, pJump.pRotZ);
                break;
        }

        // Example: a bullet's impulse of 0.1 decays at 0.5 per second, so the body rises for about
        // 0.2 s and then falls faster each frame.
        pJump.pForce -= cJUMP_GRAVITY * Time.deltaTime;

        pTransform.localPosition = new Vector3(pTransform.localPosition.x, pTransform.localPosition.y + pJump.pForce, pTransform.localPosition.z);

        // The world y is compared against pScreenLimit.y, half the view height plus 1, so the body
        // leaves the view before it is deactivated.
        if(pTransform.position.y < -pScreenLimit.y) {
            gameObject.SetActive(false);
        }
    }

    private void mPlayerRevive() {
        // Runs every enabled frame. While the player is reviving, it kills every enemy that isn't
        // already dying, with no score and no change to the floor count.
        if(clGameData.pPlayer.pRevive && pPrgCtrl != enPrgCtrl.Death) {
            pEnergy = 0;

            switch(pStatus) {
                case enStatus.Weapon:
                    mCreateAsset(clGameDefs.cGAME_ELEMENT_PROP, clPropDefs.cPROP_B, pDirection);

                    pWeapon.pTransform.gameObject.SetActive(false);

                    // Zeroing the count instead of decrementing it, and stopping the sound
                    // outright, silences the shared loop at once for all pushers.
                    pSoundShare.pCount = 0;

                    clGameRefs.pSoundManager.mStopSound((int)clSoundManager.enSoundID.Move_Enemy);
                    clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSoundID.Death_Enemy);
                    break;
            }

            // Both stages end here in the same death animation and the Death state, so mDeath
            // takes over on the next frame.
            pCollider.enabled = false;

            pCharacter.pAnimator.CrossFade(cANIM_STATE_DEATH, 0.25f);
            pCharacter.pShadow.gameObject.SetActive(false);

            pPrgCtrl = enPrgCtrl.Death;
        }
    }

    //-_-_-_-_-_-_-_-_-_-_-_-_- Private Void's -_-_-_-_-_-_-_-_-_-_-_-_-_-_-
    private void Start() {
        // Example: a view 16 wide and 9 high gives a push turnaround at x = ±7 and a removal
        // height of y < −5.5.
        pScreenLimit.x = (clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2.0f) - 1.0f;
        pScreenLimit.y = (clGameRefs.pMainCamera.pScript.pViewSize.pHeight / 2.0f) + 1.0f;
    }

    private void Update() {
        // mWarmUp is called before the enabled check, so it runs even for an instance that isn't
        // enabled.
        mWarmUp();
        if(!pEnabled) {
            return;
        }

        switch(pPrgCtrl) {
            case enPrgCtrl.Idle:
                break;

            case enPrgCtrl.Push:
                mPush();

                mRotate();

                // When the player dies, each pusher zeroes the shared count, fades the shared
                // sound, goes idle and parks in Null.
                if(clGameData.pPlayer.pDead) {
                    pSoundShare.pCount = 0;

                    clGameRefs.pSoundManager.mSetFadeOut(pSoundShare.pID, cJUMP_IMPULSE, 0.25f);

                    pCharacter.pAnimator.CrossFade(cANIM_STATE_IDLE, 0.25f);
                    pPrgCtrl = enPrgCtrl.Null;
                }

                break;

            case enPrgCtrl.Defeat:
                mDefeat();
                break;

            case enPrgCtrl.Run:
                mRun();
                break;

            case enPrgCtrl.Death:
                mDeath();
                break;
        }

        // This runs after the state handler, so a revive can cut short any state except Death in
        // the same frame.
        mPlayerRevive();
    }

    private void OnTriggerEnter(Collider aOther) {
        // Dying enemies are ignored, which keeps mDie from running twice and from scoring a kill
        // twice.
        if(!pEnabled) {
            return;
        }

        if(pPrgCtrl == enPrgCtrl.Death) {
            return;
        }

        switch(aOther.tag) {
            case "Projectile":
                clProjectile lProjectile = aOther.gameObject.GetComponent<clProjectile>();

                if(lProjectile != null) {
                    switch(lProjectile.pID) {
                        //Bullet
                        case 0:
                            // Armed, a bullet deals 3 to the weapon, so it takes 34 bullets to
                            // disarm (100 − 33×3 = 1). Unarmed, 25 per hit kills in 4.
                            pEnergy -= pStatus == enStatus.Weapon ? 3 : 25;

                            pSpeed = 2.0f;

                            pJump.pForce = cJUMP_IMPULSE;

                            switch(pStatus) {
                                case enStatus.Weapon:
                                    float pitch = Random.Range(0.9f, 1.1f);
                                    clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSoundID.Hit_Bullet, false, pitch);

                                    if(pDirection == enDirection.Left) {
                                        // Facing right, the impact is shifted 2.2 units in x from
                                        // the weapon pivot; the Fire case uses no shift.
                                        mFireParticle("BallImpact", new Vector3(pParHitPivot.pWeapon.position.x, aOther.gameObject.transform.position.y, pTransform.position.z - 1.0f), Quaternion.identity, false);
                                    } else {
                                        mFireParticle("BallImpact", new Vector3(pParHitPivot.pWeapon.position.x + 2.2f, aOther.gameObject.transform.position.y, pTransform.position.z - 1.0f), Quaternion.identity, false);
                                    }
                                    break;

                                case enStatus.Character:
                                    mFireParticle("EnemyImpact", new Vector3(pParHitPivot.pCharacter.position.x, aOther.gameObject.transform.position.y, pTransform.position.z), Quaternion.identity, false);
                                    break;
                            }

                            aOther.gameObject.SetActive(false);
                            break;

                        //Fire
                        case 1:
                            // 10 per hit disarms in 10 hits; the character still takes 25.
                            pEnergy -= pStatus == enStatus.Weapon ? 10 : 25;

                            pSpeed = 2.0f;

                            pJump.pForce = cJUMP_IMPULSE;

                            switch(pStatus) {
                                case enStatus.Weapon:
                                    float pitch = Random.Range(0.9f, 1.1f);
                                    clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSoundID.Hit_Bullet, false, pitch);

                                    mFireParticle("BallImpact", new Vector3(pParHitPivot.pWeapon.position.x, aOther.gameObject.transform.position.y, pTransform.position.z - 1.0f), Quaternion.identity, false);
                                    break;
                                case enStatus.Character:
                                    mFireParticle("EnemyImpact", new Vector3(pParHitPivot.pCharacter.position.x, aOther.gameObject.transform.position.y, pTransform.position.z), Quaternion.identity, false);
                                    break;
                            }

                            aOther.gameObject.SetActive(false);
                            break;

                        //RPG
                        case 2:
                            // Two RPG hits disarm, and one kills an unarmed enemy outright.
                            pEnergy -= pStatus == enStatus.Weapon ? 50 : cLIVE_ENERGY;

                            pSpeed = 6.0f;

                            pJump.pForce = 0.2f;

                            // The projectile is told of the hit before it is deactivated below.
                            lProjectile.mTargetHit();

                            switch(pStatus) {
                                case enStatus.Weapon:
                                    mFireParticle("ImpactRpg", new Vector3(pParHitPivot.pWeapon.position.x, aOther.gameObject.transform.position.y, pTransform.position.z - 1.0f), Quaternion.identity, false);
                                    break;
                                case enStatus.Character:
                                    mFireParticle("ImpactRpg", new Vector3(pParHitPivot.pCharacter.position.x, aOther.gameObject.transform.position.y, pTransform.position.z), Quaternion.identity, false);
                                    break;
                            }

                            aOther.gameObject.SetActive(false);
                            break;

                        //Grenade
                        case 3:
                            // Zero energy always leads to mDie. An armed enemy only loses its
                            // weapon, because mDie refills the energy, while an unarmed one dies.
                            // The grenade object itself is left active.
                            pEnergy = 0;

                            pSpeed = 3.0f;

                            pJump.pForce = 0.2f;
                            break;

                        //Fridge
                        case 4:
                            // This only sets the weapon's energy to 25, which is above zero, so it
                            // never disarms; an unarmed enemy ignores it.
                            if(pStatus == enStatus.Weapon) {
                                pEnergy = 25;

                                pSpeed = 3.0f;

                                pJump.pForce = 0.2f;
                            }
                            break;
                    }
                }

                // This runs for any projectile, including one without a clProjectile component,
                // which leaves the energy unchanged.
                if(pEnergy <= 0) {
                    mDie();
                }

                break;

            case "PowerUp":
                switch(pStatus) {
                    case enStatus.Weapon:
                        // The particle is placed at the pivot of the part that currently takes
                        // hits.
                        mFireParticle("ToiletImpact", new Vector3(pParHitPivot.pWeapon.position.x, pParHitPivot.pWeapon.position.y, pTransform.position.z), Quaternion.identity, false);
                        break;
                    case enStatus.Character:
                        mFireParticle("ToiletImpact", new Vector3(pParHitPivot.pCharacter.position.x, pParHitPivot.pCharacter.position.y, pTransform.position.z), Quaternion.identity, false);
                        break;
                }

                mPlaySoundPowerUp();

                // A power-up bypasses energy entirely: it disarms an armed enemy and kills an
                // unarmed one.
                mDie();
                break;
        }
    }
}
