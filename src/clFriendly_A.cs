/*
 * A survivor that runs toward the centre of the screen, salutes, and then scores and spawns a
 * reward before disappearing. mDefaults places it and starts Run; Update steps Run or Save, and
 * Death does nothing. Run ends when the survivor reaches or passes x = 0 in its heading. Save
 * waits for the salute to return to Idle, then awards 500 points, lowers the floor's friendly
 * count, creates the reward and deactivates the object.
 */
using System;
using UnityEngine;

public class clFriendly_A : clFriendly
{
    private enum enPrgCtrl
    {
        Null = 0,
        Run,
        Save,
        Death
    };

    /// <summary>
    /// A fixed depth for all survivors, unlike enemies, whose depth comes from the spawn position.
    /// </summary>
    private const float cPOS_Z = -4f;
    private const float cOFFSET_POSITION_Y = -0.22f;
    /// <summary>
    /// 3.5 units per second; from x = -6 heading right, the survivor reaches the centre in about
    /// 1.7 s.
    /// </summary>
    private const float cSPEED_RUN = 3.5f;

    private enPrgCtrl pPrgCtrl;

    private AnimatorStateInfo pAnimLayerState;

    private readonly int cANIM_STATE_RUN = Animator.StringToHash("Base Layer.runBathroom");
    private readonly int cANIM_STATE_SALUTE = Animator.StringToHash("Base Layer.Salute");
    private readonly int cANIM_STATE_IDLE = Animator.StringToHash("Base Layer.Idle");

    public Transform pMesh;
    public BoxCollider pCollider;

    /// <summary>
    /// Reset in mDefaults, so a reused instance plays the salute sound on each save.
    /// </summary>
    private bool pSoundPlaySalute;

    // Rotation values
    readonly Quaternion cFACING_RIGHT = Quaternion.Euler(new Vector3(0, 134f, 0));
    readonly Quaternion cFACING_LEFT = Quaternion.Euler(new Vector3(0, 230f, 0));

    /// <summary>
    /// Resets everything a reused instance needs; it starts running straight away, with no reaction
    /// delay.
    /// </summary>
    public override void mDefaults(int aType, int aID, float aPosX, enSide aSide, enDirection aDirection, int aBehavior)
    {
        // Object properties
        pType = aType;
        pID = aID;
        pSide = aSide;
        pDirection = aDirection;
        pBehavior = aBehavior;

        // Position
        pTransform.localPosition = new Vector3(aPosX, cOFFSET_POSITION_Y, cPOS_Z);
        pTransform.localRotation = Quaternion.identity;
        pMesh.localRotation = pDirection == enDirection.Right ? cFACING_RIGHT : cFACING_LEFT;
        pCollider.enabled = true;

        // Animator
        pAnimator.Play(cANIM_STATE_RUN);

        // behavior
        pTime = 0;
        pSoundPlaySalute = false;
       
        // activate
        pPrgCtrl = enPrgCtrl.Run;
        pEnabled = true;
    }

    /// <summary>
    /// An id of -1 means no asset. Otherwise the asset is created in the current corridor, then its
    /// properties and its defaults are set, in that order.
    /// </summary>
    void mCreateAsset(int aType, int aID, float aPosX, enSide aSide, enDirection aDirection, int aBehavior)
    {
        if (aType == -1)
        {
            return;
        }

        // Create asset instance
        clGameRefs.pAssetManager.mCreateAsset(aType, aID, clGameData.pFloor.pCorridor);

        clGameRefs.pAssetManager.mSetAssetProperties(aType, aID, Vector3.zero);

        clGameRefs.pAssetManager.mSetAssetDefaults(aType, aID, aPosX, aSide, aDirection, aBehavior);
    }

    /// <summary>
    /// The centre test runs after the move, so a survivor placed on the far side of centre from its
    /// heading saves on its first frame. If it instead bounces at an edge, the flip sends it back
    /// toward the centre.
    /// </summary>
    void mRun()
    {
        float lSpeed = cSPEED_RUN * Time.deltaTime;

        switch (pDirection)
        {
            case enDirection.Right:
                float lX = pTransform.localPosition.x + lSpeed;
                if (lX > pScreenLimit.x)
                {
                    lX = pScreenLimit.x;

                    pDirection = enDirection.Left;
                    pMesh.localRotation = cFACING_LEFT;
                }

                pTransform.localPosition = new Vector3(lX, cOFFSET_POSITION_Y, pTransform.localPosition.z);

                if (pTransform.localPosition.x >= 0)
                {
                    pAnimator.CrossFade(cANIM_STATE_SALUTE, 0.25f);
                    pPrgCtrl = enPrgCtrl.Save;
                }
                break;
            case enDirection.Left:
                lX = pTransform.localPosition.x + -lSpeed;
                if (lX < -pScreenLimit.x)
                {
                    lX = -pScreenLimit.x;

                    pDirection = enDirection.Right;
                    pMesh.localRotation = cFACING_RIGHT;
                }

                pTransform.localPosition = new Vector3(lX, cOFFSET_POSITION_Y, pTransform.localPosition.z);

                if (pTransform.localPosition.x <= 0)
                {
                    pAnimator.CrossFade(cANIM_STATE_SALUTE, 0.25f);
                    pPrgCtrl = enPrgCtrl.Save;
                }
                break;
        }
    }  
    
    void mSave()
    {
        // The salute sound plays once, 40% into the clip; each later frame only watches for the
        // return to Idle.
        pAnimLayerState = pAnimator.GetCurrentAnimatorStateInfo(0);

        // Play sound
        if (pAnimLayerState.fullPathHash == cANIM_STATE_SALUTE && pAnimLayerState.normalizedTime >= 0.4f && !pSoundPlaySalute)
        {
            clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_SURVIVOR);
            pSoundPlaySalute = true;
        }

        // Idle after the salute marks the end of the save. Deactivating in the same step keeps the
        // count and score from changing twice.
        if (pAnimLayerState.fullPathHash == cANIM_STATE_IDLE)
        {
            clGameData.pFloor.pFriendlies--;

            clGameData.pProperties.pScore += 500;
            clGameRefs.pHUD.mUpdateScore();

            mGiveReward();
            mFireParticle("Survivor", pTransform.position, Quaternion.identity, false);
            gameObject.SetActive(false);
        }
    }

    void mGiveReward()
    {
        // The reward is spawned at x = 0, the point where the survivor stopped.
        mCreateAsset(clGameDefs.cGAME_ELEMENT_REWARD, clRewardDefs.cREWARD_A, 0, enSide.Null, enDirection.Null, 0);      
    }

    // Start is called before the first frame update
    private void Start()
    {
        // Uses the same limits as the enemies: ±4.25 for a 10-unit-wide view.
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
                case enPrgCtrl.Run:
                    mRun();
                    break;
                case enPrgCtrl.Save:
                    mSave();
                    break;
                // Not entered by the code shown; the case does nothing.
                case enPrgCtrl.Death:
                    break;
            }
        }
    }
}
