/*
 * Registers two prop asset types and the props that tumble off screen. Both start in Fall from
 * mDefaults. Each frame they drift sideways at 2 units per second, spin, and rise then drop under
 * a vertical force added once per frame, deactivating once below the bottom limit that Start takes
 * from the view height. B also carries an explosion trail particle. On leaving the screen B plays
 * a landing sound, shakes the camera and hands the trail to the playfield before switching off.
 */
using UnityEngine;

public class clPropDefs : MonoBehaviour
{
    public static readonly string cASSET_PATH = "Game/Props/Prop_";
    public static clGameDefs.stAssetDef[] cTYPES_DEF =
        new clGameDefs.stAssetDef[cTYPE_COUNT]
        {
            new clGameDefs.stAssetDef(cPROP_A, "Prop_A", "A"),
            new clGameDefs.stAssetDef(cPROP_B, "Prop_B", "B")
        };

    public const int
        cTYPE_COUNT = 2;

    public const int
        cPROP_A = 0,
        cPROP_B = 1;
}

public class clProp_A : clProp
{
    private enum enPrgCtrl
    {
        Null,
        Idle,
        Fall
    };

    /// <summary>
    /// pForce starts at 0.1 and drops by 0.5 per second, so the prop rises for 0.2 s and then
    /// falls; pForce is added to y once per frame.
    /// </summary>
    private const float cJUMP_GRAVITY = 0.5f;
    private const float cJUMP_IMPULSE = 0.1f;

    private enPrgCtrl pPrgCtrl;

    private float pAngleY;

    //Member Functions
    public override void mDefaults(int aType, int aID, float aPosX, enSide aSide, enDirection aDirection, int aBehavior)
    {
        pType = aType;
        pID = aID;

        pDirection = aDirection;

        // Right-moving props face yaw -90 and left-moving ones +90; the Fall spin keeps this yaw
        // while turning x and z.
        pAngleY = aDirection == enDirection.Right ? -90.0f : 90.0f;

        pTransform.rotation = Quaternion.Euler(0.0f, pAngleY, 0.0f);

        pJump.pForce = cJUMP_IMPULSE;
        pJump.pTime = 0.0f;
        pJump.pPosY = pTransform.position.y;
        pJump.pRotZ = 0.0f;

        pPrgCtrl = enPrgCtrl.Fall;
        pEnabled = true;
    }

    //Use this for initialization
    private void Start()
    {
        // The y limit is half the view height plus 1, so a 10-unit-high view deactivates the prop
        // below y = -6.
        pScreenLimit.x = (clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2.0f) - 0.75f;
        pScreenLimit.y = (clGameRefs.pMainCamera.pScript.pViewSize.pHeight / 2.0f) + 1.0f;
    }

    //Update is called once per frame
    private void Update()
    {
        if (pEnabled)
        {
            switch (pPrgCtrl)
            {
                case enPrgCtrl.Idle:
                    break;

                case enPrgCtrl.Fall:
                    var TURN_OFFSET_X = 2.0f * Time.deltaTime;

                    switch (pDirection)
                    {
                        case enDirection.Right:
                            pTransform.position = new Vector3(pTransform.position.x + TURN_OFFSET_X, pTransform.position.y, pTransform.position.z);

                            // The spin is 720 degrees per second on both x and z, negated when
                            // moving left; at 60 fps each frame adds 12 degrees.
                            pJump.pRotZ += 720 * Time.deltaTime;
                            pTransform.rotation = Quaternion.Euler(pJump.pRotZ, pAngleY, pJump.pRotZ);

                            break;
                        case enDirection.Left:
                            pTransform.position = new Vector3(pTransform.position.x - TURN_OFFSET_X, pTransform.position.y, pTransform.position.z);

                            pJump.pRotZ -= 720 * Time.deltaTime;
                            pTransform.rotation = Quaternion.Euler(pJump.pRotZ, pAngleY, pJump.pRotZ);

                            break;
                    }

                    // Gravity is applied after the sideways step; at 60 fps the first frame lowers
                    // pForce to 0.1 - 0.5/60, about 0.0917, and adds that to y.
                    pJump.pForce -= cJUMP_GRAVITY * Time.deltaTime;
                    pTransform.position = new Vector3(pTransform.position.x, pTransform.position.y + pJump.pForce, pTransform.position.z);

                    if (pTransform.position.y < -pScreenLimit.y)
                    {
                        gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }
}

public class clProp_B : clProp
{
    private enum enPrgCtrl
    {
        Null,
        Idle,
        Fall
    };

    private const float cJUMP_GRAVITY = 0.5f;
    private const float cJUMP_IMPULSE = 0.1f;

    private enPrgCtrl pPrgCtrl;

    //Member Functions
    public override void mDefaults(int aType, int aID, float aPosX, enSide aSide, enDirection aDirection, int aBehavior)
    {
        pType = aType;
        pID = aID;

        pDirection = aDirection;

        // Same jump start as A but with no yaw, so B spins about world-aligned axes at 120 degrees
        // per second.
        pJump.pForce = cJUMP_IMPULSE;
        pJump.pTime = 0.0f;
        pJump.pPosY = pTransform.position.y;
        pJump.pRotZ = 0.0f;

        // Attached locally so the trail follows B; its name lets mChangeParticleParent find it
        // later.
        mFireParticle("ExplosionTrail", Vector3.zero, Quaternion.identity, true);

        pPrgCtrl = enPrgCtrl.Fall;
        pEnabled = true;
    }

    //Use this for initialization
    private void Start()
    {
        pScreenLimit.x = (clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2.0f) - 1.75f;
        pScreenLimit.y = (clGameRefs.pMainCamera.pScript.pViewSize.pHeight / 2.0f) + 2.0f;
    }

    //Update is called once per frame
    private void Update()
    {
        if (pEnabled)
        {
            switch (pPrgCtrl)
            {
                case enPrgCtrl.Idle:
                    break;

                case enPrgCtrl.Fall:
                    var TURN_OFFSET_X = 2.0f * Time.deltaTime;

                    switch (pDirection)
                    {
                        case enDirection.Right:
                            pTransform.position = new Vector3(pTransform.position.x + TURN_OFFSET_X, pTransform.position.y, pTransform.position.z);

                            pJump.pRotZ += 120 * Time.deltaTime;
                            pTransform.rotation = Quaternion.Euler(pJump.pRotZ, 0.0f, pJump.pRotZ);

                            break;
                        case enDirection.Left:
                            pTransform.position = new Vector3(pTransform.position.x - TURN_OFFSET_X, pTransform.position.y, pTransform.position.z);

                            pJump.pRotZ -= 120 * Time.deltaTime;
                            pTransform.rotation = Quaternion.Euler(pJump.pRotZ, 0.0f, pJump.pRotZ);

                            break;
                    }

                    pJump.pForce -= cJUMP_GRAVITY * Time.deltaTime;
                    pTransform.position = new Vector3(pTransform.position.x, pTransform.position.y + pJump.pForce, pTransform.position.z);

                    if (pTransform.position.y < -pScreenLimit.y)
                    {
                        // The check comes first so that several props landing together do not
                        // stack the same sound.
                        if (!clGameRefs.pSoundManager.mIsSoundPlaying(clGameDefs.cSOUND_ROCK_BOTTOM))
                        {
                            clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_ROCK_BOTTOM);
                        }

                        clGameRefs.pMainCamera.pScript.mSetShake(2, 0.05f, 0.005f, 0.0f);
                        // The trail moves to the playfield particle folder before
                        // SetActive(false), so it leaves pParticles before this object goes
                        // inactive.
                        mChangeParticleParent("ExplosionTrail");

                        gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }
}
