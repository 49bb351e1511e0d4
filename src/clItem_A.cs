/*
 * A collectible that rises from below the floor to its resting height over 0.25 s while spinning.
 * Its collider and shadow are enabled only once the rise ends. Update runs the rise and the spin
 * each enabled frame.
 */
using UnityEngine;

public class clItem_A : clItem
{
    private const float cDEFAULT_POS_Y = 0.34f;
    private const float cSTART_POS_Y = -1.75f;

    private float pAngle;
    private stMove pMove;

    public BoxCollider pCollider;
    public Transform pShadow;
    public Transform pMesh;

    /// <summary>
    /// Places the item in world space at depth 2, plays the fade-in sound at a random pitch between
    /// 0.9 and 1.1, and starts the rise.
    /// </summary>
    public override void mDefaults(int aType, int aID, float aPosX, enSide aSide, enDirection aDirection, int aBehavior)
    {
        pType = aType;
        pID = aID;
        pTransform.position = new Vector3(aPosX, cSTART_POS_Y, 2);

        pMesh.localRotation = Quaternion.Euler(0, 0, 45);
        pCollider.enabled = false;
        pShadow.gameObject.SetActive(false);

        pMove.pEnabled = true;
        pMove.pTime = 0;

        pAngle = 0;

        float lPitch = UnityEngine.Random.Range(0.9f, 1.1f);
        clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_ITEM_FADEIN, false, lPitch);

        pEnabled = true;
    }

    void mMove()
    {
        if (!pMove.pEnabled)
        {
            return;
        }

        pMove.pTime += Time.deltaTime;
        // Normalises elapsed time to the 0.25 s rise; SmoothStep clamps, so y holds at 0.34
        // afterwards. At 0.125 s, t = 0.5 gives y = -0.705.
        float lTime = pMove.pTime / 0.25f;

        float lY = Mathf.SmoothStep(cSTART_POS_Y, cDEFAULT_POS_Y, lTime);

        pTransform.position = new Vector3(pTransform.position.x, lY, pTransform.position.z);

        // The collider stays off during the rise, so the item cannot be hit while still emerging.
        if (lTime >= 1)
        {
            pMove.pEnabled = false;
            pCollider.enabled = true;
            pShadow.gameObject.SetActive(true);
        }
    }

    void mRotate()
    {
        // Spins at 180° per second about y, keeping the 45° z tilt.
        pAngle += 180 * Time.deltaTime;
        pMesh.localRotation = Quaternion.Euler(0, pAngle, 45);
    }

    private void Update()
    {
        mWarmUp();

        if (pEnabled)
        {
            mMove();
            mRotate();
        }
    }

    private struct stMove
    {
        public bool pEnabled;
        public float pTime;
    };
}
