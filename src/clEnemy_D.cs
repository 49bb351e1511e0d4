/*
 * Runs one ground enemy that rolls across the screen at a fixed height, bobbing its body and
 * cycling its fork up and down, until it passes the screen edge and deactivates itself. mDefaults
 * resets every field and starts a looping engine sound, and Update then runs the handler chosen by
 * pPrgCtrl each frame. Trigger hits subtract energy: a surviving heavy hit starts a Hit hop that
 * lands back in Move, and zero energy calls mDie, which scores once and hands over to Death, where
 * the enemy spins and falls below the screen. pSoundID links mDefaults, the player-death fade-out
 * and OnDisable.
 */
using UnityEngine;

public class clEnemy_D : clEnemy {
    
    /// <summary>
    /// Combined with the 4π factor in mBobbing, the phase is sin(8πt), so the body completes four
    /// bobs per second (period 0.25 s) with a peak offset of 0.02.
    /// </summary>
    private float cBOBBING_MAGNITUDE = 0.02f;
    private float cBOBBING_FREQUENCY = 2f;

    /// <summary>
    /// mDefaults picks one of these for pMesh by travel direction and copies it to pShadow, so the
    /// two always face the same way.
    /// </summary>
    private readonly Quaternion
        cFACING_RIGHT = Quaternion.Euler(new Vector3(0f, -414f, 4.16f)),
        cFACING_LEFT = Quaternion.Euler(new Vector3(0f, 414f, -4.16f));

    /// <summary>
    /// cOFFSET_POSITION_Y is the ground height: mMove pins y to it every frame and mHit lands on
    /// it. cJUMP_IMPULSE is the upward force set at spawn, on heavy hits and on power-ups.
    /// </summary>
    private const float
        cOFFSET_POSITION_Y = -0.25f,
        cMOVE_SPEED = 1f,
        cJUMP_GRAVITY = 0.5f,
        cJUMP_IMPULSE = 0.1f,
        cFORK_POSY_UP = 2.3f,
        cFORK_POSY_DOWN = 0.85f;

    /// <summary>
    /// One full fork cycle lasts 0.2 + 0.1 + 0.6 + 0.25 = 1.15 s.
    /// </summary>
    private float
        cDURATION_NULL = 0.2f,
        cDURATION_IDLE = 0.6f,
        cDURATION_ACTION_UP = 0.1f,
        cDURATION_ACTION_DOWN = 0.25f;

    private const int
        cDEATH_POINTS = 1000;

    /// <summary>
    /// Starts as Null, which Update does not handle, so the enemy stays still until mDefaults sets
    /// Move.
    /// </summary>
    private enPrgCtrl pPrgCtrl;
    private enum enPrgCtrl {
        Null, Idle, Move, Hit, Death
    };

    /// <summary>
    /// Horizontal knockback speed used only by mHit and mDeath. Move uses cMOVE_SPEED directly.
    /// </summary>
    private float pSpeed;
    private stBobbing pBobbing;
    /// <summary>
    /// Of these fields, only pTime is read or written by the code here.
    /// </summary>
    public struct stBobbing {
        public float pBob;
        public float pFrequency;
        public float pTime;
    };

    private stAction pAction;
    private struct stAction {
        public enActionCtrl pCtrl;
        public float pTime;
    };

    private enum enActionCtrl {
        Null, Up, Idle, Down
    };

    public Transform
        pMesh,
        pBody,
        pFork,
        pShadow;

    public BoxCollider
        pCollider;

    private int pSoundID;

    /// <summary>
    /// One value drives both the vertical offset and the rotation's z component, so lift and tilt
    /// stay in step. At t = 1/16 s the phase is 8π/16 = π/2, giving the peak value of 0.02.
    /// </summary>
    private void mBobbing() {

        pBobbing.pTime += Time.deltaTime;

        float lBob = cBOBBING_MAGNITUDE * Mathf.Sin(pBobbing.pTime * cBOBBING_FREQUENCY * 4f * Mathf.PI);

        Quaternion lRotation = pBody.localRotation;
        lRotation.z = lBob;

        Vector3 lPosition = pBody.localPosition;
        lPosition.y = lBob;

        pBody.localPosition = lPosition;
        pBody.localRotation = lRotation;
    }

    private void mAction() {

        pAction.pTime += Time.deltaTime;

        // The fork cycles through Null, Up, Idle, Down and back to Null. Up eases with SmoothStep
        // over 0.1 s, and Down is linear over 0.25 s, between y 0.85 and 2.3. Each phase hands the
        // time past its end on to the next.
        switch (pAction.pCtrl) {
            case enActionCtrl.Null:
            if (pAction.pTime >= cDURATION_NULL) {
                pAction.pTime -= cDURATION_NULL;
                pAction.pCtrl = enActionCtrl.Up;
            }
            break;

            case enActionCtrl.Up:

            // On the frame that ends a phase the percentage can pass 1. For example, pTime 0.12
            // gives 1.2. SmoothStep here and Lerp below clamp it, so the fork stops exactly at its
            // end height, and the 0.02 s left over carries into the next phase.
            float lPercentUp = pAction.pTime / cDURATION_ACTION_UP;
            float lForkYUp = Mathf.SmoothStep(cFORK_POSY_DOWN, cFORK_POSY_UP, lPercentUp);
            
            pFork.localPosition = new Vector3(pFork.localPosition.x, lForkYUp, pFork.localPosition.z);

            if (lPercentUp >= 1f) {
                pAction.pTime -= cDURATION_ACTION_UP;
                pAction.pCtrl = enActionCtrl.Idle;
            }
            break;

            case enActionCtrl.Idle:
            if (pAction.pTime >= cDURATION_IDLE) {
                pAction.pTime -= cDURATION_IDLE;
                pAction.pCtrl = enActionCtrl.Down;
            }                            
            break;

            case enActionCtrl.Down:

            float lPercentDown = pAction.pTime / cDURATION_ACTION_DOWN;
			float lForkYDown = Mathf.Lerp(cFORK_POSY_UP, cFORK_POSY_DOWN, lPercentDown);

            pFork.localPosition = new Vector3(pFork.localPosition.x, lForkYDown, pFork.localPosition.z);

            if (lPercentDown >= 1f) {
                pAction.pTime -= cDURATION_ACTION_DOWN;
                pAction.pCtrl = enActionCtrl.Null;
            }
            break;
        }
    }

    /// <summary>
    /// Moves cMOVE_SPEED units per second in the travel direction and deactivates the object once
    /// it passes pScreenLimit.x on the far side. Deactivation runs OnDisable, which stops the
    /// engine sound.
    /// </summary>
    private void mMove() {

        float lSpeed = cMOVE_SPEED * Time.deltaTime;

        switch (pDirection) {

            case enDirection.Right:

            pTransform.localPosition = new Vector3(pTransform.localPosition.x + lSpeed, cOFFSET_POSITION_Y, pTransform.localPosition.z);

            if (pTransform.localPosition.x > pScreenLimit.x)
                gameObject.SetActive(false);

            break;

            case enDirection.Left:

            pTransform.localPosition = new Vector3(pTransform.localPosition.x - lSpeed, cOFFSET_POSITION_Y, pTransform.localPosition.z);

            if (pTransform.localPosition.x < -pScreenLimit.x)
                gameObject.SetActive(false);

            break;
        }
    }

    /// <summary>
    /// Knocks the enemy backwards, against its travel direction, at pSpeed. pJump.pForce is added
    /// to y once per frame while gravity lowers it by 0.5 per second. For example, a force of 0.05
    /// keeps lifting for 0.1 s before the enemy falls.
    /// </summary>
    private void mHit() {

        float lSpeed = pSpeed * Time.deltaTime;

        switch (pDirection) {

            case enDirection.Right:
            float lRightX = pTransform.localPosition.x - lSpeed;
            pTransform.localPosition = new Vector3(lRightX, pTransform.localPosition.y, pTransform.localPosition.z);
            break;

            case enDirection.Left:
            float lLeftX = pTransform.localPosition.x + lSpeed;
            pTransform.localPosition = new Vector3(lLeftX, pTransform.localPosition.y, pTransform.localPosition.z);
            break;
        }

        pJump.pForce -= cJUMP_GRAVITY * Time.deltaTime;
        pTransform.localPosition = new Vector3(pTransform.localPosition.x, pTransform.localPosition.y + pJump.pForce, pTransform.localPosition.z);

        // Landing snaps the enemy to the ground, clears any tilt and resumes Move with the fork
        // cycle where it left off.
        if (pTransform.localPosition.y < cOFFSET_POSITION_Y) {
            pTransform.localPosition = new Vector3(pTransform.localPosition.x, cOFFSET_POSITION_Y, pTransform.localPosition.z);
            pTransform.localRotation = Quaternion.identity;
            pPrgCtrl = enPrgCtrl.Move;
        }
    }
    
    /// <summary>
    /// OnTriggerEnter ignores everything once pPrgCtrl is Death. As a result, this runs at most
    /// once per spawn, and the floor's enemy count and the score change only once.
    /// </summary>
    private void mDie() {

        pCollider.enabled = false;
        pShadow.gameObject.SetActive(false);

        clGameData.pFloor.pEnemies--;

        clGameData.pProperties.pScore += cDEATH_POINTS;
        clGameRefs.pHUD.mUpdateScore();

        clGameRefs.pSoundManager.mStopSound(clGameDefs.cSOUND_FORKLIFT_ENGINE);
        clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_IMPACT_METAL_SHEET);

        mFireParticle("ExplosionTrail", Vector3.zero, Quaternion.identity, true);
        pPrgCtrl = enPrgCtrl.Death;
    }
    
    /// <summary>
    /// Uses the same backward arc as mHit, but with no ground to land on, and spins 90 degrees per
    /// second. The spin is positive when travelling right and negative when travelling left, so the
    /// enemy tumbles away from its heading.
    /// </summary>
    private void mDeath() {

        float lSpeed = pSpeed * Time.deltaTime;

        switch (pDirection) {

            case enDirection.Right:
            float lRightX = pTransform.localPosition.x - lSpeed;
            pTransform.localPosition = new Vector3(lRightX, pTransform.localPosition.y, pTransform.localPosition.z);
            pJump.pRotZ += 90f * Time.deltaTime;
            pTransform.localRotation = Quaternion.Euler(0f, 0f, pJump.pRotZ);
            break;

            case enDirection.Left:
            float lLeftX = pTransform.localPosition.x + lSpeed;
            pTransform.localPosition = new Vector3(lLeftX, pTransform.localPosition.y, pTransform.localPosition.z);
            pJump.pRotZ -= 90f * Time.deltaTime;
            pTransform.localRotation = Quaternion.Euler(0f, 0f, pJump.pRotZ);
            break;
        }

        pJump.pForce -= cJUMP_GRAVITY * Time.deltaTime;
        pTransform.localPosition = new Vector3(pTransform.localPosition.x, pTransform.localPosition.y + pJump.pForce, pTransform.localPosition.z);

        // This compares world y, not local y, against the lower limit. Going below it ends the
        // fall with a sound, a camera shake and deactivation, and OnDisable then releases the
        // engine sound.
        if (pTransform.position.y < -pScreenLimit.y) {
            clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_IMPACT_METAL_DEEP);
            clGameRefs.pMainCamera.pScript.mSetShake(2, 0.05f, 0.005f, 0f);
            mChangeParticleParent("ExplosionTrail");
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs every enabled frame. While the player's revive flag is set, any living enemy is sent
    /// into Death without calling mDie, so no score is added and the floor's enemy count is not
    /// lowered.
    /// </summary>
    private void mPlayerRevive() {

        if (clGameData.pPlayer.pRevive && pPrgCtrl != enPrgCtrl.Death) {

            pCollider.enabled = false;
            pShadow.gameObject.SetActive(false);

            clGameRefs.pSoundManager.mStopSound(clGameDefs.cSOUND_FORKLIFT_ENGINE);
            clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_IMPACT_METAL_SHEET);
            pPrgCtrl = enPrgCtrl.Death;
        }
    }

    /// <summary>
    /// -1 marks that no engine sound is held. The limits come from the camera view: the horizontal
    /// limit is 1 unit inside the half width (a width of 20 gives 9), and the vertical limit is 1
    /// unit beyond the half height.
    /// </summary>
    void Start () {
        pSoundID = -1;
        pScreenLimit.x = clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2f - 1f;
        pScreenLimit.y = clGameRefs.pMainCamera.pScript.pViewSize.pHeight / 2f + 1f;
    }

    void Update () {

        // Called every frame, before and regardless of the pEnabled check.
        mWarmUp();

        if (pEnabled) {

            switch (pPrgCtrl) {

                case enPrgCtrl.Idle:
                mBobbing();
                break;

                case enPrgCtrl.Move:
                mMove();
                mBobbing();
                mAction();

                // When the player dies, the engine fades out and the enemy freezes in Idle, still
                // bobbing but no longer moving or working the fork.
                if (clGameData.pPlayer.pDead) {
                    clGameRefs.pSoundManager.mSetFadeOut(pSoundID, cJUMP_IMPULSE, 0.25f);
                    pPrgCtrl = enPrgCtrl.Idle;
                }
                break;

                case enPrgCtrl.Hit:
                mHit();
                break;

                case enPrgCtrl.Death:
                mDeath();
                break;
            }

            mPlayerRevive();
        }
    }

    /// <summary>
    /// Must be called before the enemy acts. It sets pEnabled and Move, and it restores all state
    /// left over from an earlier death, so pooled objects can be reused.
    /// </summary>
    public override void mDefaults(int aType, int aID, Vector3 aPosition, enSide aSide, enDirection aDirection, int aBehavior) {

        pType = aType;
        pID = aID;
        pSide = aSide;
        pDirection = aDirection;

        // The spawn point is shifted half a unit behind the travel direction. For example,
        // aPosition.x 10 moving Left starts at 10.5, and moving Right starts at 9.5.
        float lPosX = pDirection == enDirection.Left ? aPosition.x + 0.5f : aPosition.x - 0.5f;
        pTransform.localPosition = new Vector3(lPosX, cOFFSET_POSITION_Y, aPosition.z);

        pTransform.localRotation = Quaternion.identity;
        pMesh.localRotation = pDirection == enDirection.Right ? cFACING_RIGHT : cFACING_LEFT;
        
        // Offsets the collider's local z by the negative of the spawn depth, so that with an
        // unscaled transform its centre sits at depth zero in every lane.
        pCollider.center = new Vector3(pCollider.center.x, pCollider.center.y, -aPosition.z);
        pCollider.enabled = true;
        pShadow.gameObject.SetActive(true);
        pShadow.localRotation = pMesh.localRotation;

        pBody.localPosition = Vector3.zero;
        pBody.localRotation = Quaternion.identity;
        // With damage of 5, 10 or 50 per hit, 100 energy takes twenty 5-point hits, ten 10-point
        // hits or two 50-point hits.
        pEnergy = 100;
        pSpeed = cMOVE_SPEED;

        pJump.pForce = cJUMP_IMPULSE;
        pJump.pTime = 0f;
        pJump.pPosY = pTransform.localPosition.y;
        pJump.pRotZ = 0f;

        pAction.pCtrl = enActionCtrl.Null;
        pAction.pTime = 0f;

        // This loops the engine sound and stores its handle in pSoundID. OnDisable and the player-death
        // fade-out both rely on that handle.
        clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_FORKLIFT_ENGINE, true, ref pSoundID, 0f, clSoundManager.enFade.In, cJUMP_IMPULSE, 0.25f);
        pPrgCtrl = enPrgCtrl.Move;

        pEnabled = true;
    }

    void OnTriggerEnter(Collider aOther) {

        if (!pEnabled)
            return;

        if (pPrgCtrl == enPrgCtrl.Death)
            return;

        switch (aOther.tag) {

            case "Projectile":

            clProjectile lProjectile = aOther.gameObject.GetComponent<clProjectile>();

            if (lProjectile != null) {

                // IDs 0 and 1 only chip energy, and Move continues unless the enemy dies. IDs 2
                // and 3 cost 50 each: the first takes energy from 100 to 50 and starts a Hit hop
                // at speed 1 with force 0.05, and the second keeps speed 1.5 and force 0.1 for a
                // bigger death arc.
                switch (lProjectile.pID) {

                    case 0:

                    pEnergy -= 5;

                    // These values take effect only through the mDie call below, where they shape
                    // the death arc after a light-hit kill.
                    if (pEnergy <= 0) {
                        pSpeed = cMOVE_SPEED;
                        pJump.pForce = 0.05f;
                    }

                    clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_BULLET_ON_METAL, false, Random.Range(0.9f, 1.1f));
                    mFireParticle("ForkliftImpact", new Vector3(pParHitPivot.pCharacter.position.x, aOther.gameObject.transform.position.y, pTransform.position.z - 1f), Quaternion.identity, false);
                    aOther.gameObject.SetActive(false);
                    break;

                    case 1:

                    pEnergy -= 10;

                    if (pEnergy <= 0) {
                        pSpeed = cMOVE_SPEED;
                        pJump.pForce = 0.05f;
                    }

                    clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_BULLET_ON_METAL, false, Random.Range(0.9f, 1.1f));
                    mFireParticle("ForkliftImpact", new Vector3(pParHitPivot.pCharacter.position.x, aOther.gameObject.transform.position.y, pTransform.position.z - 1f), Quaternion.identity, false);
                    aOther.gameObject.SetActive(false);
                    break;

                    case 2:

                    pEnergy -= 50;

                    pSpeed = 1.5f;
                    pJump.pForce = cJUMP_IMPULSE;
                    lProjectile.mTargetHit();
                    aOther.gameObject.SetActive(false);

                    mFireParticle("ImpactRpg", new Vector3(pParHitPivot.pCharacter.position.x, aOther.gameObject.transform.position.y, pTransform.position.z - 1f), Quaternion.identity, false);

                    if (pEnergy > 0) {
                        pSpeed = cMOVE_SPEED;
                        pJump.pForce = 0.05f;
                        pPrgCtrl = enPrgCtrl.Hit;
                    }
                    break;

                    case 3:

                    pEnergy -= 50;

                    pSpeed = 1.5f;
                    pJump.pForce = cJUMP_IMPULSE;

                    if (pEnergy > 0) {
                        pSpeed = cMOVE_SPEED;
                        pJump.pForce = 0.05f;
                        pPrgCtrl = enPrgCtrl.Hit;
                    }
                    break;
                }

                // A single energy check after the switch covers every projectile ID.
                if (pEnergy <= 0)
                    mDie();
            }
            break;

            case "PowerUp":

            // A power-up kills outright with the heavy-hit arc, whatever energy is left.
            pEnergy = 0;
            pSpeed = 1.5f;
            pJump.pForce = cJUMP_IMPULSE;
            mFireParticle("ImpactRpg", new Vector3(pParHitPivot.pCharacter.position.x, aOther.gameObject.transform.position.y, pTransform.position.z - 1f), Quaternion.identity, false);

            mPlaySoundPowerUp();
            mDie();
            break;
        }
    }

    void OnDisable() {

        // Stopping by handle and then resetting to -1 keeps a later disable from stopping the
        // sound twice.
        if (pSoundID > -1) {
            clGameRefs.pSoundManager.mStopSound(clGameDefs.cSOUND_FORKLIFT_ENGINE, pSoundID);
            pSoundID = -1;
        }
    }
}
