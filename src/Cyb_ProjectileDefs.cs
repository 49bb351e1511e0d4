/*
 * Registers six projectile asset types and the behaviors behind them. A, B and C fly straight
 * along world x, choosing right or left from their spawn yaw, and deactivate once their position
 * leaves the main camera's viewport. C moves at half speed, and in mTargetHit it asks the asset
 * manager for a cPROJECTILE_E ahead of itself, with a sound and camera shake. D and E do not move
 * and switch off after half a second, D first widening its collider to the view width. F moves
 * along its own forward axis and switches off after one second.
 */
using UnityEngine;

public class clProjectileDefs
{
    public static readonly string cASSET_PATH = "Game/Projectiles/Projectile_";
    /// <summary>
    /// C# requires exactly cTYPE_COUNT initializers, and each cPROJECTILE_* constant must match its
    /// entry's position for lookups by index to line up.
    /// </summary>
    public static clGameDefs.stAssetDef[] cTYPES_DEF =
        new clGameDefs.stAssetDef[cTYPE_COUNT]
        {
            new clGameDefs.stAssetDef(cPROJECTILE_A, "Projectile_A", "A"),
            new clGameDefs.stAssetDef(cPROJECTILE_B, "Projectile_B", "B"),
            new clGameDefs.stAssetDef(cPROJECTILE_C, "Projectile_C", "C"),
            new clGameDefs.stAssetDef(cPROJECTILE_D, "Projectile_D", "D"),
            new clGameDefs.stAssetDef(cPROJECTILE_E, "Projectile_E", "E"),
            new clGameDefs.stAssetDef(cPROJECTILE_F, "Projectile_F", "F")
        };

    public const int
        cTYPE_COUNT = 6;

    public const int
        cPROJECTILE_A = 0,
        cPROJECTILE_B = 1,
        cPROJECTILE_C = 2,
        cPROJECTILE_D = 3,
        cPROJECTILE_E = 4,
        cPROJECTILE_F = 5;
}

public class clProjectile_A : clProjectile
{
    private const float cSPEED_MOVE = 20.0f;

    //Member Functions
    public override void mDefaults(int aType, int aID)
    {
        pType = aType;
        pID = aID;

        // Facing comes from the spawn rotation: a yaw below 90 degrees moves right, otherwise
        // left.
        pDirection = pTransform.rotation.eulerAngles.y < 90.0f ? enDirection.Right : enDirection.Left;

        pEnabled = true;
    }

    private void mMove()
    {
        // At 20 units per second, a 60 fps frame moves the projectile about 0.33 units.
        var DELTA = cSPEED_MOVE * Time.deltaTime;

        switch (pDirection)
        {
            case enDirection.Right:
                pTransform.position = new Vector3(
                    pTransform.position.x + DELTA, 
                    pTransform.position.y, 
                    pTransform.position.z);
                break;
            case enDirection.Left:
                pTransform.position = new Vector3(
                    pTransform.position.x + -DELTA, 
                    pTransform.position.y,
                    pTransform.position.z);
                break;
        }

        // Viewport x and y run from 0 to 1 inside the view and z is the depth in front of the
        // camera. A point behind the camera (z <= 0) or outside either range counts as out of
        // view, and the projectile is deactivated.
        var VIEWPORT_POS = clGameRefs.pMainCamera.pScript.pCamera.WorldToViewportPoint(pTransform.position);
        bool OUT_OF_VIEW = !(VIEWPORT_POS.z > 0.0f && VIEWPORT_POS.x > 0.0f && VIEWPORT_POS.x < 1.0f && VIEWPORT_POS.y > 0.0f && VIEWPORT_POS.y < 1.0f);

        if (OUT_OF_VIEW)
        {
            gameObject.SetActive(false);
        }
    }

    //Update is called once per frame
    private void Update()
    {
        mWarmUp();

        if (pEnabled)
        {
            mMove();
        }
    }
}

public class clProjectile_B : clProjectile
{
    private const float cSPEED_MOVE = 20.0f;

    //Member Functions
    public override void mDefaults(int aType, int aID)
    {
        pType = aType;
        pID = aID;

        pDirection = pTransform.rotation.eulerAngles.y < 90.0f ? enDirection.Right : enDirection.Left;

        pEnabled = true;
    }

    private void mMove()
    {
        var DELTA = cSPEED_MOVE * Time.deltaTime;

        switch (pDirection)
        {
            case enDirection.Right:
                pTransform.position = new Vector3(
                    pTransform.position.x + DELTA,
                    pTransform.position.y, 
                    pTransform.position.z);
                break;
            case enDirection.Left:
                pTransform.position = new Vector3(
                    pTransform.position.x + -DELTA,
                    pTransform.position.y,
                    pTransform.position.z);
                break;
        }

        var VIEWPORT_POS = clGameRefs.pMainCamera.pScript.pCamera.WorldToViewportPoint(pTransform.position);
        bool OUT_OF_VIEW = !(VIEWPORT_POS.z > 0.0f && VIEWPORT_POS.x > 0.0f && VIEWPORT_POS.x < 1.0f && VIEWPORT_POS.y > 0.0f && VIEWPORT_POS.y < 1.0f);

        if (OUT_OF_VIEW)
        {
            gameObject.SetActive(false);
        }
    }

    //Update is called once per frame
    private void Update()
    {
        mWarmUp();

        if (pEnabled)
        {
            mMove();
        }
    }
}

public class clProjectile_C : clProjectile
{
    /// <summary>
    /// Half the speed of A and B, so about 0.17 units per frame at 60 fps.
    /// </summary>
    private const float cSPEED_MOVE = 10.0f;

    //Member Functions
    public override void mDefaults(int aType, int aID)
    {
        pType = aType;
        pID = aID;

        pDirection = pTransform.rotation.eulerAngles.y < 90.0f ? enDirection.Right : enDirection.Left;

        pEnabled = true;
    }

    private void mMove()
    {
        var DELTA = cSPEED_MOVE * Time.deltaTime;

        switch (pDirection)
        {
            case enDirection.Right:
                pTransform.position = new Vector3(
                    pTransform.position.x + DELTA,
                    pTransform.position.y,
                    pTransform.position.z);
                break;
            case enDirection.Left:
                pTransform.position = new Vector3(
                    pTransform.position.x + -DELTA,
                    pTransform.position.y,
                    pTransform.position.z);
                break;
        }

        var VIEWPORT_POS = clGameRefs.pMainCamera.pScript.pCamera.WorldToViewportPoint(pTransform.position);
        bool OUT_OF_VIEW = !(VIEWPORT_POS.z > 0.0f && VIEWPORT_POS.x > 0.0f && VIEWPORT_POS.x < 1.0f && VIEWPORT_POS.y > 0.0f && VIEWPORT_POS.y < 1.0f);

        if (OUT_OF_VIEW)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Spawns through the asset manager in three calls: create with a null third argument, then set
    /// position with identity rotation, then apply defaults. Identity has yaw 0, which the yaw rule
    /// in the mDefaults of A, B and C reads as Right.
    /// </summary>
    private void mCreateProjectile(int aType, int aID, Vector3 aPosition)
    {
        clGameRefs.pAssetManager.mCreateAsset(aType, aID, null);
        clGameRefs.pAssetManager.mSetAssetProperties(aType, aID, aPosition, Quaternion.identity);
        clGameRefs.pAssetManager.mSetAssetDefaults(aType, aID);
    }

    //Update is called once per frame
    private void Update()
    {
        mWarmUp();

        if (pEnabled)
        {
            mMove();
        }
    }

    public override void mTargetHit()
    {
        // The follow-up projectile goes 2 units ahead in the travel direction; for any other
        // direction value it uses the current position unchanged.
        var TEMP_POS = pTransform.position;

        switch (pDirection)
        {
            case enDirection.Right:
                TEMP_POS = new Vector3(
                    pTransform.position.x + 2.0f, 
                    pTransform.position.y,
                    pTransform.position.z);
                break;
            case enDirection.Left:
                TEMP_POS = new Vector3(
                    pTransform.position.x + -2.0f, 
                    pTransform.position.y,
                    pTransform.position.z);
                break;
        }

        clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_RPG_EXPLOSION);
        mCreateProjectile(clGameData.cASSET_TYPE_PROJECTILE, clProjectileDefs.cPROJECTILE_E, TEMP_POS);
        clGameRefs.pMainCamera.pScript.mSetShake(2, 0.05f, 0.01f, 0.0f);
    }
}

public class clProjectile_D : clProjectile
{
    private const float cDURATION = 0.5f;

    /// <summary>
    /// Seconds since mDefaults; resetting it there gives a reused object its full 0.5 s.
    /// </summary>
    private float pTime;
    
    public BoxCollider pCollider;

    //Member Functions
    public override void mDefaults(int aType, int aID)
    {
        pType = aType;
        pID = aID;

        // Only the x size changes: the collider spans the whole camera view width, while y and z
        // keep the prefab's values.
        pCollider.size = new Vector3(clGameRefs.pMainCamera.pScript.pViewSize.pWidth, pCollider.size.y, pCollider.size.z);

        pTime = 0.0f;

        pEnabled = true;
    }

    //Update is called once per frame
    private void Update()
    {
        mWarmUp();

        if (pEnabled)
        {
            // Lifetime counts only while pEnabled; at 60 fps the 0.5 s is reached on about the
            // 30th frame.
            pTime += Time.deltaTime;

            if (pTime >= cDURATION)
            {
                gameObject.SetActive(false);
            }
        }
    }
}

public class clProjectile_E : clProjectile
{
    private const float cDURATION = 0.5f;

    private float pTime;
    
    //Member Functions
    public override void mDefaults(int aType, int aID)
    {
        pType = aType;
        pID = aID;

        // Same half-second lifetime as D, without the collider change.
        pTime = 0.0f;

        pEnabled = true;
    }

    //Update is called once per frame
    private void Update()
    {
        mWarmUp();

        if (pEnabled)
        {
            pTime += Time.deltaTime;

            if (pTime >= cDURATION)
            {
                gameObject.SetActive(false);
            }
        }
    }
}

public class clProjectile_F : clProjectile
{
    private const float cSPEED_MOVE = 20.0f;

    private float pTime;
    
    //Member Functions
    public override void mDefaults(int aType, int aID)
    {
        pType = aType;
        pID = aID;

        pTime = 0.0f;

        pEnabled = true;
    }

    //Update is called once per frame
    private void Update()
    {
        // Translate defaults to local space, so F flies wherever its forward axis points. Unlike
        // the others it skips mWarmUp and the pEnabled check, so it moves and ages from the first
        // frame it is active.
        pTransform.Translate(Vector3.forward * (cSPEED_MOVE * Time.deltaTime));

        pTime += Time.deltaTime;

        // Strictly greater than 1 second, whereas D and E stop at >= 0.5.
        if (pTime > 1.0f)
        {
            gameObject.SetActive(false);
        }
    }
}
