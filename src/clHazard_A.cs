/*
 * A rolling hazard that travels along x at a fixed height, bouncing between the screen limits
 * while its mesh spins about z. mDefaults starts it straight in Move, at depth 0 with full energy,
 * and Update steps only that state. OnTriggerEnter reduces energy per projectile type and calls
 * mDie at zero or below; any power-up calls mDie at once. Start must set the screen limits before
 * movement is meaningful.
 */
using UnityEngine;

public class clHazard_A : clHazard
{
    private enum enPrgCtrl
    {
        Null = 0,
        Idle,
        Move,
        Death
    };

    private const float cOFFSET_POSITION_Y = 0.84f;
    private const float cMOVE_SPEED = 0.7f;
    /// <summary>
    /// 60° per second, one full turn every 6 s.
    /// </summary>
    private const float cROTATION_SPEED = 60f;
    private const float cJUMP_GRAVITY = 0.5f;
    private const float cJUMP_IMPULSE = 0.1f;
    private const int cLIVE_ENERGY = 100;
    private const int cDEATH_POINTS = 100;

    private enPrgCtrl pPrgCtrl;

    private float pTime;
    private float pRotation;

    public Transform pMesh;
    public Transform pShadow;
    public SphereCollider pCollider;

    // Rotation values
    readonly Quaternion cFACING_RIGHT = Quaternion.Euler(new Vector3(0, 134f, 0));
    readonly Quaternion cFACING_LEFT = Quaternion.Euler(new Vector3(0, 230f, 0));

    /// <summary>
    /// pRotation is reset so each spawn starts its spin from the plain facing pose.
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
        pTransform.localPosition = new Vector3(aPosX, cOFFSET_POSITION_Y, 0);
        pTransform.localRotation = Quaternion.identity;
        // mMove keeps this facing rotation and spins it about z.
        pMesh.localRotation = pDirection == enDirection.Right ? cFACING_RIGHT : cFACING_LEFT;
        pCollider.enabled = true;
        pShadow.gameObject.SetActive(true);

        // behavior
        pTime = 0;
        pRotation = 0;

        // Health
        pEnergy = cLIVE_ENERGY;

        // Jump  
        pJump.pForce = cJUMP_IMPULSE;
        pJump.pTime = 0;
        pJump.pPosY = pTransform.localPosition.y;
        pJump.pRotZ = 0;

        // activate
        pPrgCtrl = enPrgCtrl.Move;
        pEnabled = true;
    }

    /// <summary>
    /// Moves 0.7 units per second and flips direction at ±pScreenLimit.x, so with a 10-unit view
    /// the hazard rolls between -4.25 and 4.25.
    /// </summary>
    void mMove()
    {
        float lSpeed;

        lSpeed = cMOVE_SPEED * Time.deltaTime;

        switch (pDirection)
        {
            case enDirection.Right:
                float lX;

                lX = pTransform.localPosition.x + lSpeed;
                if (lX > pScreenLimit.x)
                {
                    lX = pScreenLimit.x;

                    pDirection = enDirection.Left;
                    pMesh.localRotation = cFACING_LEFT;
                }

                pTransform.localPosition = new Vector3(lX, cOFFSET_POSITION_Y, pTransform.localPosition.z);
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
                break;
        }

        pRotation += cROTATION_SPEED * Time.deltaTime;

        // Rebuilt every frame from the accumulated angle, which replaces the plain facing set in
        // the bounce branches. The spin about the parent's z axis is applied after the facing yaw.
        pMesh.localRotation = Quaternion.Euler(0, 0, pRotation) * (pDirection == enDirection.Right ? cFACING_RIGHT : cFACING_LEFT);
    }

    void mDie()
    {
        
    }

    // Start is called before the first frame update
    private void Start()
    {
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
                // Not entered by the code shown; the case does nothing.
                case enPrgCtrl.Idle:
                    break;
                case enPrgCtrl.Move:
                    mMove();
                    break;
                case enPrgCtrl.Death:
                    break;
            }
        }
    }

    private void OnTriggerEnter(Collider aOther)
    {
        if (!pEnabled)
        {
            return;
        }

        if (pPrgCtrl == enPrgCtrl.Death)
        {
            return;
        }

        switch (aOther.tag)
        {
            case "Projectile":
                clProjectile lProjectile = aOther.gameObject.GetComponent<clProjectile>();

                if (lProjectile != null)
                {
                    // Damage by id from 100 energy: 5 per hit (20 hits), 10 (10 hits), 50 (2
                    // hits); grenade and saw zero it. Other ids leave energy unchanged.
                    switch (lProjectile.pID)
                    {
                        case 0: // Pistol
                            pEnergy -= 5;                  
                            aOther.gameObject.SetActive(false);                         
                            break;
                        case 1: // MP1
                            pEnergy -= 10;                        
                            aOther.gameObject.SetActive(false);                          
                            break;
                        case 2: // Rocket
                            pEnergy -= 50;
                            pJump.pForce = 0.2f;
                            lProjectile.mTargetHit();                           
                            aOther.gameObject.SetActive(false);
                            break;
                        case 3: // Grenade
                            pEnergy = 0;
                            pJump.pForce = 0.2f;
                            break;
                        case 4: // Saw
                            pEnergy = 0;
                            pJump.pForce = 0.2f;
                            break;
                    }
                }

                if (pEnergy <= 0)
                {
                    mDie();
                }

                break;
            // A power-up triggers mDie whatever the energy.
            case "PowerUp":
                mDie();
                break;
        }
    }
}
