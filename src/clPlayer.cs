/*
 * Drives the player character as a small state machine. Update dispatches on pPrgCtrl: the player
 * walks in from the left edge (Start), moves and fires from input each frame (Action), runs off
 * the right edge (End), and waits for a revive flag after death (Death, then Revive for one
 * frame). Other code sets pInput and calls the public m-methods to change state, facing and
 * firing. mAction is the only caller of mWeapon, so shots fire only in the Action state. Start
 * builds pWeapon from cWEAPON_CFG and must run before any method that indexes it. Trigger contacts
 * kill the player or collect items, ammo and rewards, and the results go out through
 * clGameData.pPlayer, the HUD, the sound manager and engine events.
 */
using UnityEngine;

public class clPlayer : MonoBehaviour
{
    #region TEST
    private const bool cINVINCIBLE = false;
    private const bool cUNLIMITED_AMMO = false;
    #endregion

    public enum enAction { Null, Run, Idle, Fire , Weapon}
    public enum enDirection { Null, Right, Left }
    /// <summary>
    /// Per-frame input written by other code. mAction adds pMoveSpeedRight and pMoveSpeedLeft into
    /// one offset on local x, so leftward motion comes from a negative value. Of pAction, only Fire
    /// is read, and only to pick the body lean.
    /// </summary>
    public struct stInput
    {
        public enAction pAction;
        public float pMoveSpeedRight, pMoveSpeedLeft;
    }
    /// <summary>
    /// Update has cases only for Start, Action, End, Revive and Death. In Null (after the exit run)
    /// and in Idle nothing moves or fires until a public method sets another state.
    /// </summary>
    private enum enPrgCtrl { Null, Start, Idle, Action, Revive, End, Death }
    private enPrgCtrl pPrgCtrl;
    private const float cDEFAULT_POSITION_Y = -0.5f;
    /// <summary>
    /// These names must match the Animator controller's parameters exactly, because the setters
    /// look parameters up by name.
    /// </summary>
    private const string cCHARACTER_ANIM_PARAMETER_RUN                          = "Speed_f";
    private const string cCHARACTER_ANIM_PARAMETER_JUMP                         = "Jump_b";
    private const string cCHARACTER_ANIM_PARAMETER_CROUCH                       = "Crouch_b";
    private const string cCHARACTER_ANIM_PARAMETER_WEAPON_TYPE                  = "WeaponType_int";
    private const string cCHARACTER_ANIM_PARAMETER_BODY_HORIZONTAL              = "Body_Horizontal_f";
    private const string cCHARACTER_ANIM_PARAMETER_BODY_VERTICAL                = "Body_Vertical_f";
    private const string cCHARACTER_ANIM_PARAMETER_HEAD_HORIZONTAL              = "Head_Horizontal_f";
    private const string cCHARACTER_ANIM_PARAMETER_HEAD_VERTICAL                = "Head_Vertical_f";
    private const string cCHARACTER_ANIM_PARAMETER_DIE                          = "Death_b";
    private const string cCHARACTER_ANIM_PARAMETER_SHOOT                        = "Shoot_b";
    private const string cCHARACTER_ANIM_PARAMETER_IDLES                        = "Animation_int";
    /// <summary>
    /// Hashes of layer-qualified state paths. They are passed to Animator.Play to restart the
    /// one-shot shotgun and RPG fire animations on each shot.
    /// </summary>
    private readonly int cCHARACTER_WEAPONS_ANIM_SHOTGUN_SHOOT                  = Animator.StringToHash("Weapons.Character_Shotgun_Shoot");
    private readonly int cCHARACTER_WEAPONS_ANIM_RPG_SHOOT                      = Animator.StringToHash("Weapons.Character_RPG_Shoot");
    private readonly int cCHARACTER_IDLES_ANIM_SALUTE                           = Animator.StringToHash("Idles.Salute");
    private readonly int cCHARACTER_IDLES_ANIM_IDLE                             = Animator.StringToHash("Idles.Idle");

    #region SOUNDS
    /// <summary>
    /// Clip indices handed to the sound manager. The rifle fire clip is the one stopped explicitly
    /// whenever firing ends.
    /// </summary>
    private const int cSOUND_CLIP_PLAYER_WEAPON_ROCKET_FIRE         = 1;
    private const int cSOUND_CLIP_COLLECTABLE_AMMO_01               = 6;
    private const int cSOUND_CLIP_COLLECTABLE_AMMO_02               = 7;
    private const int cSOUND_CLIP_COLLECTABLE_AMMO_03               = 8;
    private const int cSOUND_CLIP_PLAYER_WEAPON_RIFLE_FIRE          = 19;
    private const int cSOUND_CLIP_PLAYER_WEAPON_SHOTGUN_FIRE        = 22;
    private const int cSOUND_CLIP_PLAYER_WEAPON_FIRE_RIFLE_FAIL     = 26;
    private const int cSOUND_CLIP_PLAYER_WEAPON_FIRE_SHOTGUN_FAIL   = 27;
    private const int cSOUND_CLIP_PLAYER_WEAPON_FIRE_RPG_FAIL       = 28;
    private const int cSOUND_CLIP_PLAYER_DIE                        = 31;
    private const int cSOUND_CLIP_TEMP_CHANGE_WEAPON                = 38;
    #endregion

    #region WEAPONS
    /// <summary>
    /// Mutable state for one weapon. pEnabled means the trigger is held, pTime counts seconds
    /// toward pRate, pReloaded times the RPG shell reload and pAmmo counts rounds. Callers write
    /// the fields through pWeapon[index] so the change lands in the array element and not in a copy
    /// of the value type.
    /// </summary>
    public struct stWeapon
    {
        public bool pEnabled;
        public int pID;
        public float pRate, pTime, pReloaded;
        public int pAmmo;
        public stWeapon(bool aEnabled, int aID, float aRate, float aTime, float aReloaded, int aAmmo)
        {
            pEnabled        = aEnabled;
            pID             = aID;
            pRate           = aRate;
            pTime           = aTime;
            pReloaded       = aReloaded;
            pAmmo           = aAmmo;
        }
    }
    /// <summary>
    /// Fixed settings for one weapon. pAnimID goes to WeaponType_int, pProjectileID selects the
    /// projectile asset and pFireRate is the seconds between shots. pReloaded is the RPG shell
    /// reload delay and pAmmo the starting rounds.
    /// </summary>
    public struct stWeaponConfig
    {
        public int pID;
        public int pAnimID;
        public int pProjectileID;
        public float pFireRate;
        public float pReloaded;
        public int pAmmo;
        public stWeaponConfig(int aID, int aAnimID, int aProjectileID, float aFireRate, float aReloaded, int aAmmo)
        {
            pID             = aID;
            pAnimID         = aAnimID;
            pProjectileID   = aProjectileID;
            pFireRate       = aFireRate;
            pReloaded       = aReloaded;
            pAmmo           = aAmmo;
        }
    }
    /// <summary>
    /// Weapon IDs double as indices into cWEAPON_CFG, pWeapon and pWeapons, so they must stay 0 to
    /// cWEAPON_COUNT-1 in the same order. mNextWeapon cycles 0, 1, 2, 0.
    /// </summary>
    private const int cWEAPON_COUNT         = 3;
    private const int cWEAPON_RIFFLE        = 0;
    private const int cWEAPON_SHOTGUN       = 1;
    private const int cWEAPON_RPG           = 2;
    /// <summary>
    /// Values for the WeaponType_int animator parameter. mDeath sets 0 to drop the weapon pose.
    /// </summary>
    private const int cWEAPON_ANIM_NULL             = 0;
    private const int cWEAPON_ANIM_PISTOL           = 1;
    private const int cWEAPON_ANIM_ASSAULT_RIFLE_01 = 2;
    private const int cWEAPON_ANIM_ASSAULT_RIFLE_02 = 3;
    private const int cWEAPON_ANIM_SHOTGUN          = 4;
    private const int cWEAPON_ANIM_SNIPER_RIFLE     = 5;
    private const int cWEAPON_ANIM_RIFLE            = 6;
    private const int cWEAPON_ANIM_SUB_MACHINE_GUN  = 7;
    private const int cWEAPON_ANIM_RPG              = 8;
    private const int cWEAPON_ANIM_MINIGUN          = 9;
    private const int cWEAPON_ANIM_GRENADES         = 10;
    /// <summary>
    /// An ITEM amount is added per ammo pickup, and by mAddAmmo when it is given a non-positive
    /// amount. The BOX amounts are all added together by one reward.
    /// </summary>
    public const int cWEAPON_AMMO_ITEM_RIFLE        = 100;
    public const int cWEAPON_AMMO_ITEM_SHOTGUN      = 5;
    public const int cWEAPON_AMMO_ITEM_RPG          = 1;
    public const int cWEAPON_AMMO_BOX_RIFLE         = 200;
    public const int cWEAPON_AMMO_BOX_SHOTGUN       = 10;
    public const int cWEAPON_AMMO_BOX_RPG           = 2;
    /// <summary>
    /// Looked up by weapon ID, so entry order must match the index constants. Example: the rifle
    /// fires every 0.15 s, so holding fire for 1 s spends about 7 of its 300 rounds (shots at 0,
    /// 0.15 and so on up to 0.9). The RPG fires at most every 0.5 s, and its shell reappears 0.25 s
    /// after a shot if rounds remain.
    /// </summary>
    private static stWeaponConfig[] cWEAPON_CFG     = new stWeaponConfig[] 
    { 
        new stWeaponConfig(cWEAPON_RIFFLE, cWEAPON_ANIM_ASSAULT_RIFLE_01 , 0, 0.15f, 0.0f, 300),  
        new stWeaponConfig(cWEAPON_SHOTGUN, cWEAPON_ANIM_SHOTGUN, 1, 0.4f, 0.0f, 15),
        new stWeaponConfig(cWEAPON_RPG, cWEAPON_ANIM_RPG, 2, 0.5f, 0.25f, 3)
    };
    /// <summary>
    /// Runtime state per weapon, allocated in Start. Every method that indexes it needs Start to
    /// have run first.
    /// </summary>
    private stWeapon[] pWeapon;
    private int pWeaponID;
    #endregion

    private Transform pTransform;
    public BoxCollider pCollider;
    private enDirection pDirection;
    public Animator pAnimator;
    public stInput pInput;
    /// <summary>
    /// Weapon models indexed by weapon ID. mShowWeapon enables exactly one of them, so the array
    /// needs at least cWEAPON_COUNT entries.
    /// </summary>
    public Transform[] pWeapons;
    public Transform pRPGSheel;
    /// <summary>
    /// pMuzzles[0] is the flash point for every weapon. pShells[0] and pShells[1] are the rifle and
    /// shotgun ejection points.
    /// </summary>
    public Transform[] pMuzzles;
    public Transform[] pShells;
    /// <summary>
    /// Half the view width minus 0.75, set in Start. mAction clamps local x to plus or minus this
    /// value.
    /// </summary>
    private float pScreenLimitX;

    #region FIRE PARTICLE
    /// <summary>
    /// Spawns a one-off effect from the Resources prefab Particles/PAR_ plus the short name. It
    /// names the object after the short name and parents it to the playfield's particle folder,
    /// which clPlayfield.mReset empties. An empty name spawns nothing.
    /// </summary>
    private void mFireParticle(string aParticle, Vector3 aPosition)
    {
        if (aParticle.Length > 0)
        {
            string lParticlePATH = "Particles/PAR_" + aParticle;
            GameObject lParticle = Instantiate(Resources.Load(lParticlePATH)) as GameObject;
            if (lParticle != null)
            {
                lParticle.name = aParticle;
                lParticle.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clGameData.cASSET_TYPE_PARTICLE);
                lParticle.transform.position = aPosition;
            }
        }
    }
    #endregion

    #region FIRE PROJECTILE
    /// <summary>
    /// Asks the asset manager, in this order, to create the projectile, place it and then apply its
    /// defaults, all keyed by type and ID.
    /// </summary>
    private void mCreateProjectile(int aType, int aID, Vector3 aPosition, Quaternion aRotation)
    {
        clGameRefs.pAssetManager.mCreateAsset(aType, aID, null);
        clGameRefs.pAssetManager.mSetAssetProperties(aType, aID, aPosition, aRotation);
        clGameRefs.pAssetManager.mSetAssetDefaults(aType, aID);
    }
    #endregion

    #region WEAPONS
    /// <summary>
    /// Runs on each Action frame. While the trigger is held and rounds remain, pTime grows by
    /// deltaTime and a shot fires once it reaches pRate. While the trigger is released, pTime still
    /// grows but stops at pRate, so after a pause the first held frame fires. The rifle keeps
    /// firing until release or empty; the shotgun and RPG clear pEnabled and pTime after each shot,
    /// so they fire once per press.
    /// </summary>
    private void mWeapon()
    {
        if (pWeapon[pWeaponID].pEnabled)
        {
            if (pWeapon[pWeaponID].pAmmo > 0)
            {
                pWeapon[pWeaponID].pTime += Time.deltaTime;
                if (pWeapon[pWeaponID].pTime >= pWeapon[pWeaponID].pRate)
                {
                    // Default spawn point and rotation, kept only if pWeaponID matches no case
                    // below.
                    Quaternion lProjectileRotation = (pDirection == enDirection.Right ? Quaternion.Euler(0.0f, 90.0f, 0.0f) : Quaternion.Euler(0.0f, -90.0f, 0.0f));
                    Vector3 lProjectileSpawn = pTransform.position + (pDirection == enDirection.Right ? new Vector3(1.2f, 1.1f, -pTransform.position.z) : new Vector3(-1.2f, 1.1f, -pTransform.position.z));

                    // Each weapon spawns at a fixed offset from the player, mirrored on x by
                    // facing, and adding -position.z puts the projectile at world z 0. Example: a
                    // player at (2, -0.5, 3) facing right fires a rifle round from (3.2, 0.6, 0)
                    // with no rotation. Facing left, it fires from (0.8, 0.6, 0), rotated 180 on
                    // y.
                    switch (pWeaponID)
                    {
                        case cWEAPON_RIFFLE:
                            lProjectileRotation = (pDirection == enDirection.Right ? Quaternion.Euler(0.0f, 0.0f, 0.0f) : Quaternion.Euler(0.0f, 180.0f, 0.0f));
                            lProjectileSpawn = pTransform.position + (pDirection == enDirection.Right ? new Vector3(1.2f, 1.1f, -pTransform.position.z) : new Vector3(-1.2f, 1.1f, -pTransform.position.z));
                            break;
                        case cWEAPON_SHOTGUN:
                            lProjectileRotation = (pDirection == enDirection.Right ? Quaternion.Euler(0.0f, 0.0f, 0.0f) : Quaternion.Euler(0.0f, 180.0f, 0.0f));
                            lProjectileSpawn = pTransform.position + (pDirection == enDirection.Right ? new Vector3(1f, 1.1f, -pTransform.position.z) : new Vector3(-1f, 1.1f, -pTransform.position.z));
                            break;
                        case cWEAPON_RPG:
                            lProjectileRotation = (pDirection == enDirection.Right ? Quaternion.Euler(0.0f, 0.0f, 0.0f) : Quaternion.Euler(0.0f, 180.0f, 0.0f));
                            lProjectileSpawn = pTransform.position + (pDirection == enDirection.Right ? new Vector3(1f, 1.115f, -pTransform.position.z) : new Vector3(-1f, 1.115f, -pTransform.position.z));
                            break;
                    }

                    mCreateProjectile(
                        clGameData.cASSET_TYPE_PROJECTILE,
                        cWEAPON_CFG[pWeaponID].pProjectileID,
                        lProjectileSpawn,
                        lProjectileRotation
                        );                 

                    // Subtracting pRate instead of zeroing keeps the leftover, so the rifle's
                    // cadence does not drift with frame length. Example: pTime 0.17 at rate 0.15
                    // leaves 0.02 toward the next shot.
                    pWeapon[pWeaponID].pTime = pWeapon[pWeaponID].pTime - pWeapon[pWeaponID].pRate;
                    pWeapon[pWeaponID].pAmmo--;
                    clGameRefs.pHUD.mUpdateAmmo(pWeapon[pWeaponID].pAmmo);

                    switch (pWeaponID)
                    {
                        case cWEAPON_RIFFLE:                            
                            // Out of rounds: stop the rifle sound and shoot pose and release the
                            // trigger. It fires no more until ammo is added and fire is pressed
                            // again.
                            if (pWeapon[pWeaponID].pAmmo == 0)
                            {
                                clGameRefs.pSoundManager.mStopSound(cSOUND_CLIP_PLAYER_WEAPON_RIFLE_FIRE);
                                pAnimator.SetBool(cCHARACTER_ANIM_PARAMETER_SHOOT, false);
                                pWeapon[pWeaponID].pEnabled = false;
                            }
                            if (pDirection == enDirection.Right)
                            {
                                mFireParticle("MuzzleFlashDefaultRight", pMuzzles[0].position);
                            }
                            else
                            {
                                mFireParticle("MuzzleFlashDefaultLeft", pMuzzles[0].position);
                            }
                            mFireParticle("EjectBullet", pShells[0].position);
                            break;
                        case cWEAPON_SHOTGUN:
                            // Clearing pTime and pEnabled makes the shotgun one shot per press,
                            // with the full 0.4 s to wait before it can fire again.
                            pWeapon[pWeaponID].pTime = 0.0f;
                            pWeapon[pWeaponID].pEnabled = false;

                            pAnimator.Play(cCHARACTER_WEAPONS_ANIM_SHOTGUN_SHOOT);
                            clGameRefs.pSoundManager.mPlaySound(cSOUND_CLIP_PLAYER_WEAPON_SHOTGUN_FIRE);
                            if (pDirection == enDirection.Right)
                            {
                                mFireParticle("MuzzleFlashShotgunRight", pMuzzles[0].position);
                            }
                            else
                            {
                                mFireParticle("MuzzleFlashShotgunLeft", pMuzzles[0].position);
                            }
                            mFireParticle("EjectShell", pShells[1].position);
                            break;
                        case cWEAPON_RPG:
                            pWeapon[pWeaponID].pTime = 0.0f;
                            pWeapon[pWeaponID].pEnabled = false;

                            pAnimator.Play(cCHARACTER_WEAPONS_ANIM_RPG_SHOOT);
                            // Hides the loaded rocket; the reload block below shows it again.
                            pRPGSheel.gameObject.SetActive(false);
                            clGameRefs.pSoundManager.mPlaySound(cSOUND_CLIP_PLAYER_WEAPON_ROCKET_FIRE);
                            if (pDirection == enDirection.Right)
                            {
                                mFireParticle("MuzzleFlashRpgRight", pMuzzles[0].position);
                            }
                            else
                            {
                                mFireParticle("MuzzleFlashRpgLeft", pMuzzles[0].position);
                            }
                            break;
                    }
                }
            }
        }
        else
        {
            // While released, keep counting so that after a long enough pause the first held frame
            // fires at once. The cap at pRate stops a backlog of shots from building up.
            pWeapon[pWeaponID].pTime += Time.deltaTime;
            if (pWeapon[pWeaponID].pTime > pWeapon[pWeaponID].pRate)
            {
                pWeapon[pWeaponID].pTime = pWeapon[pWeaponID].pRate;
            }
        }

        // RPG reload: once the shell is hidden and rounds remain, it reappears after cWEAPON_CFG's
        // pReloaded seconds (0.25). This runs whether or not the trigger is held. With no rounds
        // left, the shell stays hidden until mAddAmmo or mShowWeapon shows it.
        if (pWeaponID == cWEAPON_RPG)
        {
            if (!pRPGSheel.gameObject.activeSelf)
            {
                if (pWeapon[pWeaponID].pAmmo > 0)
                {
                    pWeapon[pWeaponID].pReloaded += Time.deltaTime;
                    if (pWeapon[pWeaponID].pReloaded >= cWEAPON_CFG[pWeaponID].pReloaded)
                    {
                        pWeapon[pWeaponID].pReloaded = 0.0f;
                        pRPGSheel.gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Cycles the current weapon 0, 1, 2, 0 and resets all weapon timers through mSetWeapon. It
    /// then publishes the new ID to the HUD and clGameData. The caller changes the visible model
    /// and the animator pose.
    /// </summary>
    private void mNextWeapon()
    {
        if (pWeaponID + 1 < cWEAPON_COUNT)
        {
            pWeaponID++;
        }
        else
        {
            pWeaponID = cWEAPON_RIFFLE;
        }
        mSetWeapon();

        clGameRefs.pHUD.mUpdateWeapon(pWeaponID);
        clGameRefs.pHUD.mUpdateAmmo(pWeapon[pWeaponID].pAmmo);

        clGameData.pPlayer.pWeaponID = pWeaponID;
    }
    /// <summary>
    /// Hides every weapon model, then shows the current one. The RPG's shell is shown only while
    /// the RPG has rounds.
    /// </summary>
    private void mShowWeapon()
    {
        for (int lID = 0; lID < pWeapons.Length; lID++)
        {
            pWeapons[lID].gameObject.SetActive(false);
        }

        switch (pWeaponID)
        {
            case cWEAPON_RPG:
                if (pWeapon[pWeaponID].pAmmo > 0)
                {
                    pRPGSheel.gameObject.SetActive(true);
                }
                else
                {
                    pRPGSheel.gameObject.SetActive(false);
                }                
                break;
        }

        pWeapons[pWeaponID].gameObject.SetActive(true);
    }
    #endregion

    #region PRG CONTROL
    /// <summary>
    /// Walk-in from the left edge. It moves a fixed 0.1 local units per Update call, with the run
    /// parameter at 1. When world x reaches 0 it snaps to local x 0, fades the alarm sound, tells
    /// the engine the floor has begun and switches to Action, and the run parameter becomes 0.
    /// </summary>
    private void mEnterFloor()
    {
        float lSpeed = 0.1f;
        pTransform.localPosition = new Vector3(pTransform.localPosition.x + lSpeed, pTransform.localPosition.y, pTransform.localPosition.z);

        if (pTransform.position.x >= 0.0f)
        {
            pTransform.localPosition = new Vector3(0.0f, pTransform.localPosition.y, pTransform.localPosition.z);
            lSpeed = 0.0f;

            clGameRefs.pSoundManager.mSetFadeOut(clGameRefs.pGameManager.pSoundAlarmID, 0.5f, 0.2f);
            clGameRefs.pEngine.pScript.mEventPlayerNextFloor();
            pPrgCtrl = enPrgCtrl.Action;
        }

        pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_RUN, lSpeed * 10.0f);        
    }
    /// <summary>
    /// Applies one frame of input: moves local x by the summed speeds, clamps it to the screen
    /// limit and, on elevator floors, to plus or minus 1. Example: with a view width of 16 the
    /// limit is 7.25, so x 7.2 plus speed 0.1 stops at 7.25, or at 1 on an elevator.
    /// </summary>
    private void mAction()
    {
        float lPosition = pTransform.localPosition.x + pInput.pMoveSpeedRight + pInput.pMoveSpeedLeft;

        if (lPosition > pScreenLimitX)
        {
            lPosition = pScreenLimitX;
        }
        if (lPosition < -pScreenLimitX)
        {
            lPosition = -pScreenLimitX;
        }

        if (clGameData.pFloor.pElevator)
        {
            if (lPosition > 1.0f)
            {
                lPosition = 1.0f;
            }
            if (lPosition < -1.0f)
            {
                lPosition = -1.0f;
            }
        }

        pTransform.localPosition = new Vector3(lPosition, pTransform.localPosition.y, pTransform.localPosition.z);

        // Run parameter from the absolute summed speed: 0.05 per frame gives 0.5. Below 0.1 the
        // player counts as standing.
        float lSpeed = Mathf.Abs(pInput.pMoveSpeedRight + pInput.pMoveSpeedLeft) * 10.0f;

        pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_RUN, lSpeed);
        if (lSpeed < 0.1f)
        {
            if (pInput.pAction == enAction.Fire)
            {
                pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_BODY_VERTICAL, -0.15f); //ACTION: IDLE FIRE + [DIRECTION DOWN]
            }
            else
            {
                pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_BODY_VERTICAL, -0.15f);
            }
        }
        else
        {
            // Running while firing leans the body by 0.25; running without firing uses 0.
            if (pInput.pAction == enAction.Fire)
            {
                pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_BODY_VERTICAL, 0.25f); //ACTION: RUN FIRE + [DIRECTION UP]
            }
            else
            {
                pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_BODY_VERTICAL, 0.0f);
            }
        }

        mWeapon();
        // Publishes the world position after the move, for other code to read.
        clGameData.pPlayer.pPosition = pTransform.position;
    }
    /// <summary>
    /// Run-out to the right at 6 units per second. Once world x passes half the view width plus 1,
    /// clear of the right edge, it flags victory and raises the engine event. It then sets Null so
    /// Update stops calling it.
    /// </summary>
    private void mExitFloor()
    {
        float lSpeed = 6.0f * Time.deltaTime;
        pTransform.localPosition = new Vector3(pTransform.localPosition.x + lSpeed, pTransform.localPosition.y, pTransform.localPosition.z);
        pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_RUN, 1.0f);

        if (pTransform.position.x >= clGameRefs.pMainCamera.pScript.pViewSize.pWidth/2 + 1.0f)
        {
            clGameData.pPlayer.pVictory = true;
            clGameRefs.pEngine.pScript.mEventPlayerVictory();
            pPrgCtrl = enPrgCtrl.Null;
        }
    }
    /// <summary>
    /// Switches the animator to the death pose: no weapon type, no running or shooting, and Death_b
    /// on with DeathType_int 1. mRevive undoes these parameters. Only the Enemy trigger calls this,
    /// and it also sets the Death state.
    /// </summary>
    private void mDeath()
    {
        clGameRefs.pSoundManager.mPlaySound(cSOUND_CLIP_PLAYER_DIE);
        clGameRefs.pSoundManager.mStopSound(cSOUND_CLIP_PLAYER_WEAPON_RIFLE_FIRE);

        pAnimator.SetInteger(cCHARACTER_ANIM_PARAMETER_WEAPON_TYPE, cWEAPON_ANIM_NULL);
        pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_RUN, 0.0f);
        pAnimator.SetBool(cCHARACTER_ANIM_PARAMETER_SHOOT, false);

        pAnimator.SetBool(cCHARACTER_ANIM_PARAMETER_DIE, true);
        pAnimator.SetInteger("DeathType_int", 1);
    }
    /// <summary>
    /// Polled every frame in the Death state, and does nothing until other code sets
    /// clGameData.pPlayer.pRevive. It then clears the death animation, restores the current
    /// weapon's pose, resets all weapon timers and switches to Revive. On the next Update, Revive
    /// clears the revive and dead flags and resumes Action.
    /// </summary>
    private void mRevive()
    {
        if (clGameData.pPlayer.pRevive)
        {
            if (pPrgCtrl == enPrgCtrl.Death)
            {
                pAnimator.SetBool(cCHARACTER_ANIM_PARAMETER_DIE, false);
                pAnimator.SetInteger("DeathType_int", 0);
                pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_RUN, 0.0f);
                pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_BODY_VERTICAL, -0.15f);
                pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_BODY_VERTICAL, 0f);
                pAnimator.SetInteger(cCHARACTER_ANIM_PARAMETER_WEAPON_TYPE, cWEAPON_CFG[pWeaponID].pAnimID);

                for (int lID = 0; lID < cWEAPON_COUNT; lID++)
                {
                    pWeapon[lID].pEnabled = false;
                    pWeapon[lID].pRate = cWEAPON_CFG[lID].pFireRate;
                    pWeapon[lID].pTime = cWEAPON_CFG[lID].pFireRate;
                    pWeapon[lID].pReloaded = 0.0f;
                    // Ammo is only raised to the starting amount, never lowered: a shotgun at 4
                    // goes to 15, while a rifle at 450 stays at 450.
                    if (pWeapon[lID].pAmmo < cWEAPON_CFG[lID].pAmmo)
                    {
                        pWeapon[lID].pAmmo = cWEAPON_CFG[lID].pAmmo;
                    }
                }
                clGameRefs.pHUD.mUpdateAmmo(pWeapon[pWeaponID].pAmmo);

                pPrgCtrl = enPrgCtrl.Revive;
            }
        }
    }
    #endregion

    #region WEAPONS 2
    /// <summary>
    /// Resets every weapon, not just the current one: trigger released, reload cleared and pTime
    /// set to pRate, so the next held frame fires at once. Ammo is left as it is.
    /// </summary>
    private void mSetWeapon()
    {
        for (int lID = 0; lID < cWEAPON_COUNT; lID++)
        {
            pWeapon[lID].pEnabled = false;
            pWeapon[lID].pRate = cWEAPON_CFG[lID].pFireRate;
            pWeapon[lID].pReloaded = 0.0f;
            pWeapon[lID].pTime = cWEAPON_CFG[lID].pFireRate;            
        }
    }
    /// <summary>
    /// Sets the current ID without touching the HUD, the animator or the visible model.
    /// </summary>
    private void mSetWeapon(int aWeaponID)
    {
        pWeaponID = aWeaponID;
        mSetWeapon();
    }
    /// <summary>
    /// Overwrites ammo directly, without the 999 cap that mAddAmmo applies and without a HUD
    /// update.
    /// </summary>
    private void mSetAmmo(int aValue)
    {        
        pWeapon[pWeaponID].pAmmo = aValue;               
    }
    private void mSetAmmo(int aWeaponID, int aValue)
    {        
        pWeapon[aWeaponID].pAmmo = aValue;
    }
    /// <summary>
    /// Adds rounds to one weapon, using the per-item default when aAmount is zero or negative, and
    /// plays that weapon's pickup sound. It then caps the total at 999 and refreshes the HUD only
    /// if that weapon is current. aReward adds an extra argument to the shotgun and RPG sound
    /// calls; the rifle sound is the same either way.
    /// </summary>
    private void mAddAmmo(int aWeaponID, int aAmount, bool aReward)
    {
        switch (aWeaponID)
        {
            case cWEAPON_RIFFLE:
                if (aAmount > 0)
                {
                    pWeapon[cWEAPON_RIFFLE].pAmmo += aAmount;
                }
                else
                {
                    pWeapon[cWEAPON_RIFFLE].pAmmo += cWEAPON_AMMO_ITEM_RIFLE;
                }
                clGameRefs.pSoundManager.mPlaySound(cSOUND_CLIP_COLLECTABLE_AMMO_01);
                break;
            case cWEAPON_SHOTGUN:
                if (aAmount > 0)
                {
                    pWeapon[cWEAPON_SHOTGUN].pAmmo += aAmount;
                }
                else
                {
                    pWeapon[cWEAPON_SHOTGUN].pAmmo += cWEAPON_AMMO_ITEM_SHOTGUN;
                }
                if (!aReward)
                {
                    clGameRefs.pSoundManager.mPlaySound(cSOUND_CLIP_COLLECTABLE_AMMO_02);
                }
                else
                {
                    clGameRefs.pSoundManager.mPlaySound(cSOUND_CLIP_COLLECTABLE_AMMO_02, 0.2f);
                }
                break;
            case cWEAPON_RPG:
                // Restocking an empty RPG that is currently held shows the shell at once and
                // resets its timers, instead of waiting for mWeapon's 0.25 s reload.
                if (pWeaponID == cWEAPON_RPG)
                {
                    if (pWeapon[cWEAPON_RPG].pAmmo == 0)
                    {
                        if (!pRPGSheel.gameObject.activeSelf)
                        {
                            pRPGSheel.gameObject.SetActive(true);
                        }
                        pWeapon[cWEAPON_RPG].pRate = cWEAPON_CFG[cWEAPON_RPG].pFireRate;
                        pWeapon[cWEAPON_RPG].pTime = cWEAPON_CFG[cWEAPON_RPG].pFireRate;
                        pWeapon[cWEAPON_RPG].pReloaded = 0.0f;
                    }
                }
                if (aAmount > 0)
                {
                    pWeapon[cWEAPON_RPG].pAmmo += aAmount;                    
                }
                else
                {
                    pWeapon[cWEAPON_RPG].pAmmo++;
                }
                if (!aReward)
                {
                    clGameRefs.pSoundManager.mPlaySound(cSOUND_CLIP_COLLECTABLE_AMMO_03);
                }
                else
                {
                    clGameRefs.pSoundManager.mPlaySound(cSOUND_CLIP_COLLECTABLE_AMMO_03, 0.4f);
                }
                break;
        }

        // Cap: a rifle at 950 that receives a 200-round reward box ends at 999.
        if (pWeapon[aWeaponID].pAmmo > 999)
        {
            pWeapon[aWeaponID].pAmmo = 999;
        }
        
        if (pWeaponID == aWeaponID)
        {
            clGameRefs.pHUD.mUpdateAmmo(pWeapon[pWeaponID].pAmmo);
        }
    }
    #endregion

    #region INTERFACE
    /// <summary>
    /// Starts the walk-in: sets the animator speed, weapon pose, running and body lean, then shows
    /// the current weapon. It faces right and enters Start, where Update calls mEnterFloor. pWeapon
    /// must already exist, so Start must have run.
    /// </summary>
    public void mStart()
    {
        pAnimator.speed = 2.0f;
        pAnimator.SetInteger(cCHARACTER_ANIM_PARAMETER_WEAPON_TYPE, cWEAPON_CFG[pWeaponID].pAnimID);
        pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_RUN, 1.0f);
        pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_BODY_HORIZONTAL, 0.2f);
        mShowWeapon();
        pDirection  = enDirection.Right;
        pPrgCtrl    = enPrgCtrl.Start;
    }
    /// <summary>
    /// Stops firing and running and enters Idle, which Update ignores, so the player stays still
    /// until another state is set.
    /// </summary>
    public void mIdle()
    {
        pWeapon[pWeaponID].pEnabled = false;

        clGameRefs.pSoundManager.mStopSound(cSOUND_CLIP_PLAYER_WEAPON_RIFLE_FIRE);
        pAnimator.SetBool(cCHARACTER_ANIM_PARAMETER_SHOOT, false);
        pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_RUN, 0.0f);

        pPrgCtrl = enPrgCtrl.Idle;
    }
    /// <summary>
    /// Stops firing, faces right with the scale reset, and enters End with the run animation on,
    /// where Update calls mExitFloor.
    /// </summary>
    public void mEnd()
    {
        pWeapon[pWeaponID].pEnabled = false;

        clGameRefs.pSoundManager.mStopSound(cSOUND_CLIP_PLAYER_WEAPON_RIFLE_FIRE);
        pAnimator.SetBool(cCHARACTER_ANIM_PARAMETER_SHOOT, false);
        
        pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_RUN, 1.0f);
        pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_BODY_HORIZONTAL, 0.2f);
        
        pDirection = enDirection.Right;
        pTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        pPrgCtrl = enPrgCtrl.End;
    }
    /// <summary>
    /// Facing mirrors the model with a negative x scale. pDirection picks the spawn side and the
    /// particle variants in mWeapon.
    /// </summary>
    public void mInputLeft()
    {
        pDirection = enDirection.Left;
        pTransform.localScale = new Vector3(-1, 1, 1);
    }
    public void mInputRight()
    {
        pDirection = enDirection.Right;
        pTransform.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// Trigger release: the rifle stops at once. The shotgun and RPG already release themselves
    /// after each shot.
    /// </summary>
    public void mInputIdle()
    {
        pWeapon[pWeaponID].pEnabled = false;

        pAnimator.SetBool(cCHARACTER_ANIM_PARAMETER_SHOOT, false);
        clGameRefs.pSoundManager.mStopSound(cSOUND_CLIP_PLAYER_WEAPON_RIFLE_FIRE);
    }
    /// <summary>
    /// Trigger press, ignored on elevator floors. With rounds it arms mWeapon; only the rifle
    /// starts its shoot pose and sound here, because the shotgun and RPG play theirs per shot in
    /// mWeapon. With no rounds it plays that weapon's empty sound.
    /// </summary>
    public void mInputActionA()
    {
        if (!clGameData.pFloor.pElevator)
        {
            if (pWeapon[pWeaponID].pAmmo > 0)
            {
                pWeapon[pWeaponID].pEnabled = true;

                if (pWeaponID == cWEAPON_RIFFLE)
                {
                    pAnimator.SetBool(cCHARACTER_ANIM_PARAMETER_SHOOT, true);
                    clGameRefs.pSoundManager.mPlaySound(cSOUND_CLIP_PLAYER_WEAPON_RIFLE_FIRE, true);
                }
            }
            else
            {
                switch (pWeaponID)
                {
                    case cWEAPON_RIFFLE:
                        clGameRefs.pSoundManager.mPlaySound(cSOUND_CLIP_PLAYER_WEAPON_FIRE_RIFLE_FAIL);
                        break;
                    case cWEAPON_SHOTGUN:
                        clGameRefs.pSoundManager.mPlaySound(cSOUND_CLIP_PLAYER_WEAPON_FIRE_SHOTGUN_FAIL);
                        break;
                    case cWEAPON_RPG:
                        clGameRefs.pSoundManager.mPlaySound(cSOUND_CLIP_PLAYER_WEAPON_FIRE_RPG_FAIL);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Weapon switch. It first releases the trigger and stops the rifle sound so nothing keeps
    /// firing. It then cycles, shows the new model, plays the switch sound at a pitch from 0.9 to
    /// 1.1 and sets the new pose.
    /// </summary>
    public void mInputActionB()
    {
        if (pWeaponID == cWEAPON_RIFFLE)
        {
            clGameRefs.pSoundManager.mStopSound(cSOUND_CLIP_PLAYER_WEAPON_RIFLE_FIRE);
        }
        pWeapon[pWeaponID].pEnabled = false;

        pAnimator.SetBool(cCHARACTER_ANIM_PARAMETER_SHOOT, false);
        mNextWeapon();
        mShowWeapon();

        float lPitch = UnityEngine.Random.Range(0.9f, 1.1f);
        clGameRefs.pSoundManager.mPlaySound(cSOUND_CLIP_TEMP_CHANGE_WEAPON, false, lPitch);
        pAnimator.SetInteger(cCHARACTER_ANIM_PARAMETER_WEAPON_TYPE, cWEAPON_CFG[pWeaponID].pAnimID);
    }
    public void mEnabled(bool aEnabled)
    {

    }
    /// <summary>
    /// Resets ammunition to the starting amounts only, without armory bonuses, and shows the
    /// current weapon on the HUD with its ammunition.
    /// </summary>
    public void mResetWeapons()
    {
        for (int lID = 0; lID < cWEAPON_COUNT; lID++)
        {
            pWeapon[lID].pEnabled = false;
            pWeapon[lID].pRate = cWEAPON_CFG[lID].pFireRate;
            pWeapon[lID].pTime = cWEAPON_CFG[lID].pFireRate;
            pWeapon[lID].pReloaded = 0.0f;
            // This overwrites ammo rather than topping it up, unlike mRevive: 450 rifle rounds
            // become 300.
            pWeapon[lID].pAmmo = cWEAPON_CFG[lID].pAmmo;
        }

        clGameRefs.pHUD.mUpdateWeapon(pWeaponID);
        clGameRefs.pHUD.mUpdateAmmo(pWeapon[pWeaponID].pAmmo);
    }
    #endregion

    void Start()
    {
        pTransform = transform;
        // Places the player just past the left edge, at x = -(width/2 + 0.75), which is -8.75 for
        // a width of 16, so mEnterFloor walks it in to 0.
        pTransform.position = new Vector3(-(clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2 + 0.75f), cDEFAULT_POSITION_Y, pTransform.position.z);

        pWeapon = new stWeapon[cWEAPON_COUNT];
        for (int lID = 0; lID < cWEAPON_COUNT; lID++)
        {
            pWeapon[lID].pEnabled = false;
            pWeapon[lID].pRate = cWEAPON_CFG[lID].pFireRate;
            pWeapon[lID].pTime = cWEAPON_CFG[lID].pFireRate;
            pWeapon[lID].pReloaded = 0.0f;
            pWeapon[lID].pAmmo = cWEAPON_CFG[lID].pAmmo;
            // Armory ammo is added once on top of the starting amount. The armory is reset right
            // after, so the bonus is not counted again.
            pWeapon[lID].pAmmo += clGameRefs.pArmory.mGetWeaponAmmo(lID);
        }
        pWeaponID = cWEAPON_RIFFLE;
        clGameRefs.pArmory.mReset();
        clGameRefs.pHUD.mUpdateWeapon(cWEAPON_RIFFLE);
        clGameRefs.pHUD.mUpdateAmmo(pWeapon[pWeaponID].pAmmo);

        // Keeps the player 0.75 inside each edge, for example a limit of 7.25 for a width of 16.
        pScreenLimitX = clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2.0f - 0.75f;
    }
    void Update()
    {
        switch (pPrgCtrl)
        {
            case enPrgCtrl.Start:           mEnterFloor(); break;
            case enPrgCtrl.Action:          mAction(); break;
            case enPrgCtrl.End:             mExitFloor(); break;
            // Revive lasts one frame: it clears the flags mRevive checked and returns to Action.
            case enPrgCtrl.Revive:
                {
                    clGameData.pPlayer.pRevive = false;
                    clGameData.pPlayer.pDead = false;
                    pPrgCtrl = enPrgCtrl.Action;
                    break;
                }
            case enPrgCtrl.Death:           mRevive(); break;
        }
    }
    /// <summary>
    /// Ignored while dead. An Enemy contact kills the player in any other state. Item, Ammo and
    /// Reward contacts apply their effect, report the ID to the game manager (-1 when the expected
    /// component is absent) and deactivate the touched object.
    /// </summary>
    void OnTriggerEnter(Collider aOther)
    {
        if (pPrgCtrl == enPrgCtrl.Death)
        {
            return;
        }

        switch (aOther.tag)
        {
            case "Enemy":
                mDeath();
                clGameData.pPlayer.pDead = true;
                clGameRefs.pEngine.pScript.mEventPlayerGameOver();
                pPrgCtrl = enPrgCtrl.Death;
                break;

            case "Item":
                {
                    clItem lItem = aOther.GetComponent<clItem>();
                    int lItemID = -1;
                    if (lItem != null)
                    {
                        lItemID = lItem.pID;
                    }

                    switch (lItemID)
                    {
                        // Only the black retinal scanner gets mItemCollected here. Every item ID,
                        // including -1, still goes to the game manager.
                        case clGameData.cITEM_RETINAL_SCANNER_BLACK:
                            lItem.mItemCollected();
                            break;
                    }

                    clGameRefs.pGameManager.mEventPlayerItems(lItemID);

                    aOther.gameObject.SetActive(false);
                }
                break;

            case "Ammo":
                {
                    clAmmo lAmmo = aOther.GetComponent<clAmmo>();
                    int lAmmoID = -1;
                    if (lAmmo != null)
                    {
                        lAmmoID = lAmmo.pID;
                    }

                    // Ammo IDs from clGameData are passed on as weapon indices, so they must equal
                    // the matching cWEAPON_ IDs for mAddAmmo's switch and array index.
                    switch (lAmmoID)
                    {
                        case clGameData.cAMMO_RIFFLE:
                            mAddAmmo(lAmmoID, cWEAPON_AMMO_ITEM_RIFLE, false);
                            break;
                        case clGameData.cAMMO_SHOTGUN:
                            mAddAmmo(lAmmoID, cWEAPON_AMMO_ITEM_SHOTGUN, false);
                            break;
                        case clGameData.cAMMO_ROCKET:
                            mAddAmmo(lAmmoID, cWEAPON_AMMO_ITEM_RPG, false);
                            break;
                    }

                    clGameRefs.pGameManager.mEventPlayerAmmos(lAmmoID);

                    // Collect effect at the pickup's x, with a fixed y and z.
                    mFireParticle("CollectItem", new Vector3(aOther.gameObject.transform.position.x, 0.34f, -6.0f));
                    aOther.gameObject.SetActive(false);
                }
                break;

            case "Reward":
                {
                    clReward lReward = aOther.GetComponent<clReward>();
                    int lRewardID = -1;
                    if (lReward != null)
                    {
                        lRewardID = lReward.pID;
                    }

                    switch (lRewardID)
                    {
                        // This reward adds the box amounts to all three weapons, each call with
                        // the reward flag set.
                        case clGameData.cREWARD_CD_DVD_USB_FLASH:
                            mAddAmmo(cWEAPON_RIFFLE, cWEAPON_AMMO_BOX_RIFLE, true);
                            mAddAmmo(cWEAPON_SHOTGUN, cWEAPON_AMMO_BOX_SHOTGUN, true);
                            mAddAmmo(cWEAPON_RPG, cWEAPON_AMMO_BOX_RPG, true);
                            break;
                        default:
                            break;
                    }
                    clGameRefs.pGameManager.mEventPlayerRewards(lRewardID);

                    aOther.gameObject.SetActive(false);
                }
                break;

            default
            :break;
        }
    }
}
