/*
 * Defines the one power-up asset type and a power-up that slides along x while its body bobs and
 * its door swings open and shut. mDefaults must run first to place it, pose mesh and shadow for
 * the direction and restart the door and bob timers. Update then moves, bobs and swings the door
 * each frame while pEnabled holds. The object deactivates once it passes the limit that Start
 * derives from the camera view width.
 */
using UnityEngine;

public class clPowerUpDefs
{
    public static readonly string cASSET_PATH = "Game/PowerUps/PowerUp_";
    /// <summary>
    /// C# requires exactly cTYPE_COUNT initializers here, so a new type needs both a new entry and
    /// a raised count.
    /// </summary>
    public static clGameDefs.stAssetDef[] cTYPES_DEF =
        new clGameDefs.stAssetDef[cTYPE_COUNT]
        {
            new clGameDefs.stAssetDef(cPOWER_UP_A, "PowerUp_A", "A")
        };

    public const int
        cTYPE_COUNT = 1;

    public const int
        cPOWER_UP_A = 0;
}

public class clPowerUp_A : clPowerUp
{
    public enum enDoorCtrl
    {
        Null,
        Open,
        Close
    };

    public struct stBobbing
    {
        public float
            pBob,
            pFrequency,
            pTime;
    }

    [System.Serializable()]
    public struct stDoor
    {
        public Transform pTransform;

        [HideInInspector()]
        public enDoorCtrl pCtrl;
        [HideInInspector()]
        public float pTime;
    }

    private const float cPOS_Z = 0.5f;

    private readonly Quaternion cFACING_RIGHT = Quaternion.Euler(new Vector3(0.0f, 116.0f, -4.16f));
    private readonly Quaternion cFACING_LEFT = Quaternion.Euler(new Vector3(0.0f, -116.0f, 4.16f));
    private readonly Quaternion cSHADOW_ROTATION_FACING_RIGHT = Quaternion.Euler(new Vector3(0.0f, -604.0f, -4.16f));
    private readonly Quaternion cSHADOW_ROTATION_FACING_LEFT = Quaternion.Euler(new Vector3(0.0f, -476.0f, 4.16f));
    private readonly Vector3 cSHADOW_POSITION_FACING_RIGHT = new Vector3(-0.3f, -0.2f, 0.182f);
    private readonly Vector3 cSHADOW_POSITION_FACING_LEFT = new Vector3(0.287f, -0.2f, 0.126f);

    private const float cOFFSET_POSITION_Y = -0.1f;
    private const float cMOVE_SPEED = 6.0f;

    /// <summary>
    /// cDOOR_OPEN has no initializer, so it is 0 and the door swings between 0 and 90 degrees about
    /// its local x axis.
    /// </summary>
    private float
        cBOBBING_MAGNITUDE = 0.02f,
        cBOBBING_FREQUENCY = 2.0f,
        cDOOR_CLOSE = 90.0f,
        cDOOR_OPEN;

    private stBobbing pBobbing;

    public Transform
        pMesh,
        pBody,
        pShadow;

    public stDoor pDoor;

    //Member Functions

    public override void mDefaults(int aType, int aID, float aPosX, enSide aSide, enDirection aDirection, int aBehavior)
    {
        pType = aType;
        pID = aID;

        pSide = aSide;
        pDirection = aDirection;

        pBehavior = aBehavior;

        pTransform.localPosition = new Vector3(aPosX, cOFFSET_POSITION_Y, cPOS_Z);
        pTransform.localRotation = Quaternion.identity;

        // Any direction other than Right gets the left-facing mesh, while the switch below leaves
        // the shadow untouched for such a value.
        pMesh.localRotation = pDirection == enDirection.Right ? cFACING_RIGHT : cFACING_LEFT;

        switch (pDirection)
        {
            case enDirection.Right:
                pShadow.localRotation = cSHADOW_ROTATION_FACING_RIGHT;
                pShadow.localPosition = cSHADOW_POSITION_FACING_RIGHT;
                break;
            case enDirection.Left:
                pShadow.localRotation = cSHADOW_ROTATION_FACING_LEFT;
                pShadow.localPosition = cSHADOW_POSITION_FACING_LEFT;
                break;
        }

        pBody.localPosition = Vector3.zero;
        pBody.localRotation = Quaternion.identity;

        // Starting in Close with zero time makes the first swing run from open to closed.
        pDoor.pCtrl = enDoorCtrl.Close;
        pDoor.pTime = 0.0f;

        pBobbing.pTime = 0.0f;

        pEnabled = true;
    }

    private void mBobbing()
    {
        pBobbing.pTime += Time.deltaTime;

        // cBOBBING_FREQUENCY times 4π gives 8π rad/s, a 0.25 s period: at pTime 0.0625 the sine is
        // 1 and the body sits 0.02 above rest.
        float BOB = cBOBBING_MAGNITUDE * Mathf.Sin(pBobbing.pTime * cBOBBING_FREQUENCY * Mathf.PI * 4);

        Quaternion ROTATION = pBody.localRotation;
        ROTATION.z = BOB;

        Vector3 POS = pBody.localPosition;
        POS.y = BOB;
        pBody.localPosition = POS;

        pBody.localRotation = ROTATION;
    }

    private void mDoor()
    {
        switch (pDoor.pCtrl)
        {
            case enDoorCtrl.Close:
                pDoor.pTime += Time.deltaTime;

                // Each swing takes 0.25 s; Lerp clamps t at 1, so an overshooting frame still
                // lands on exactly 90 degrees before the state flips.
                float CLOSE_PROGRESS = pDoor.pTime / 0.25f;

                float ANGLE_C = Mathf.Lerp(cDOOR_OPEN, cDOOR_CLOSE, CLOSE_PROGRESS);
                pDoor.pTransform.localRotation = Quaternion.Euler(ANGLE_C, 0.0f, 0.0f);

                if (CLOSE_PROGRESS >= 1.0f)
                {
                    pDoor.pTime = 0.0f;
                    // Finishing one swing starts the other, so the door keeps cycling for as long
                    // as the power-up is enabled.
                    pDoor.pCtrl = enDoorCtrl.Open;
                }
                break;
            case enDoorCtrl.Open:
                pDoor.pTime += Time.deltaTime;

                float OPEN_PROGRESS = pDoor.pTime / 0.25f;

                float ANGLE_O = Mathf.Lerp(cDOOR_CLOSE, cDOOR_OPEN, OPEN_PROGRESS);
                pDoor.pTransform.localRotation = Quaternion.Euler(ANGLE_O, 0.0f, 0.0f);

                if (OPEN_PROGRESS >= 1.0f)
                {
                    pDoor.pTime = 0.0f;
                    pDoor.pCtrl = enDoorCtrl.Close;
                }
                break;
        }
    }

    private void mMove()
    {
        var DELTA = cMOVE_SPEED * Time.deltaTime;

        switch (pDirection)
        {
            case enDirection.Right:
                // y is pinned to cOFFSET_POSITION_Y every frame; the object is deactivated, not
                // destroyed, once it passes the limit on its side of travel.
                pTransform.localPosition = new Vector3(pTransform.localPosition.x + DELTA, cOFFSET_POSITION_Y, pTransform.localPosition.z);

                if (pTransform.localPosition.x > pScreenLimit.x)
                {
                    gameObject.SetActive(false);
                }
                break;
            case enDirection.Left:
                pTransform.localPosition = new Vector3(pTransform.localPosition.x + -DELTA, cOFFSET_POSITION_Y, pTransform.localPosition.z);

                if (pTransform.localPosition.x < -pScreenLimit.x)
                {
                    gameObject.SetActive(false);
                }
                break;
        }
    }

    public override enDirection mGetDirection()
    {
        return pDirection;
    }

    //Use this for initialization
    private void Start()
    {
        // The limit is 1.5 units beyond half the view width; a 20-unit-wide view gives a limit of
        // 11.5.
        pScreenLimit.x = (clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2.0f) + 1.5f;
    }

    //Update is called once per frame
    private void Update()
    {
        // Called every frame, even while pEnabled is false.
        mWarmUp();

        if (pEnabled)
        {
            mMove();

            mBobbing();

            mDoor();
        }
    }
}
