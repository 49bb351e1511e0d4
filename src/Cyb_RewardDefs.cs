/*
 * Registers one reward type, a trigger relay and a reward box that grows up from below and then
 * opens its lid. mDefaults hides the box at scale zero with its collider and shadow off. Update
 * runs Show for 0.25 s, then Open for 0.25 s. Only when the lid is fully open does the collider
 * turn on and the state go to Null, after which Update does nothing more.
 */
using UnityEngine;

public class clRewardDefs
{
    public static readonly string cASSET_PATH = "Game/Rewards/Reward_";
    public static clGameDefs.stAssetDef[] cTYPES_DEF =
        new clGameDefs.stAssetDef[cTYPE_COUNT]
        {
            new clGameDefs.stAssetDef(cREWARD_A, "Reward_A", "A")
        };

    public const int
        cTYPE_COUNT = 1;

    public const int
        cREWARD_A = 0;
}

public class clRewardTriggerHit : MonoBehaviour
{
    public clReward pParent;

    /// <summary>
    /// Forwards every trigger entry to pParent, which must be assigned in advance, since calling
    /// through a null reference throws.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        pParent.mTriggerEnter(other);
    }
}

public class clReward_A : clReward
{
    private enum enPrgCtrl
    {
        Null,
        Show,
        Open
    };

    private const float cDEFAULT_POS_Y = 0.0f;
    private const float cSTART_POS_Y = -0.75f;
    private const float cDEFAULT_ROTATION_X = 116.5f;

    private enPrgCtrl pPrgCtrl;

    private float pTime;

    public BoxCollider pCollider;
    public Transform
        pShadow,
        pMesh,
        pBoxLid;

    //Member Functions
    public override void mDefaults(int aType, int aID, float aPosX, enSide aSide, enDirection aDirection, int aBehavior)
    {
        pType = aType;
        pID = aID;

        pTransform.localPosition = new Vector3(aPosX, cSTART_POS_Y, 2.0f);
        pTransform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

        pBoxLid.localRotation = Quaternion.Euler(cDEFAULT_ROTATION_X, 0.0f, 0.0f);

        pCollider.enabled = false;
        pShadow.gameObject.SetActive(false);

        pTime = 0.0f;
        pPrgCtrl = enPrgCtrl.Show;
        pEnabled = true;
    }

    private void mShow()
    {
        pTime += Time.deltaTime;

        // SmoothStep clamps progress at 1, so scale ends at exactly 1 and y at 0 even when the
        // last frame overshoots.
        var PROGRESS = pTime / 0.25f;

        float TEMP_SCALE = Mathf.SmoothStep(0, 1, PROGRESS);

        float TEMP_POS = Mathf.SmoothStep(cSTART_POS_Y, cDEFAULT_POS_Y, PROGRESS);
        pTransform.localPosition = new Vector3(pTransform.localPosition.x, TEMP_POS, pTransform.localPosition.z);
        pTransform.localScale = new Vector3(TEMP_SCALE, TEMP_SCALE, TEMP_SCALE);

        if (PROGRESS >= 1.0f)
        {
            // pTime is reset so mOpenBox times its own 0.25 s from zero.
            pTime = 0.0f;
            pShadow.gameObject.SetActive(true);
            clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_OPEN_BOX);
            pPrgCtrl = enPrgCtrl.Open;
        }
    }

    private void mOpenBox()
    {
        pTime += Time.deltaTime;

        var PROGRESS = pTime / 0.25f;

        float TEMP_ROT = Mathf.SmoothStep(cDEFAULT_ROTATION_X, 0.0f, PROGRESS);
        pBoxLid.localRotation = Quaternion.Euler(TEMP_ROT, 0.0f, 0.0f);

        if (PROGRESS >= 1.0f)
        {
            // The collider stays off until now, so no trigger can reach the box while it grows or
            // opens.
            pCollider.enabled = true;
            pPrgCtrl = enPrgCtrl.Null;
        }
    }

    //Update is called once per frame
    private void Update()
    {
        mWarmUp();

        if (pEnabled)
        {
            switch (pPrgCtrl)
            {
                case enPrgCtrl.Show:
                    mShow();
                    break;

                case enPrgCtrl.Open:
                    mOpenBox();
                    break;
            }
        }
    }
}
