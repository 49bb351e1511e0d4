/*
 * Drops a held weapon when mDropWeapon is called: the weapon is reparented, then over 0.25 s it
 * eases down to local height −0.25, then over another 0.25 s it eases through fixed start and end
 * angles. Update only runs the step that pPrgCtrl selects.
 */
using UnityEngine;

public class clEndWeapon : MonoBehaviour
{
    public Transform pParent;

    private enPrgCtrl pPrgCtrl;
    private Transform pTransform;
    private float pTime;
    private float pStartPosY;

    private enum enPrgCtrl
    {
        Null,
        Fall,
        Roll
    }

    public void mDropWeapon()
    {
        // Keeps the transform's local position through reparenting only if the parents match; the
        // y read next is already in pParent's space.
        pTransform.parent = pParent;
        pStartPosY = pTransform.localPosition.y;
        pPrgCtrl = enPrgCtrl.Fall;
    }

    private void mFall()
    {
        pTime += Time.deltaTime;
        float pct = pTime / 0.25f;
        // Mathf.SmoothStep clamps its fraction, so the last frame lands exactly on −0.25 even when
        // pct passes 1.
        float height = Mathf.SmoothStep(pStartPosY, -0.25f, pct);
        pTransform.localPosition = new Vector3(pTransform.localPosition.x, height, pTransform.localPosition.z);
        if (pct >= 1.0f)
        {
            pTime = 0.0f;
            pPrgCtrl = enPrgCtrl.Roll;
        }
    }

    private void mRoll()
    {
        pTime += Time.deltaTime;
        float pct = pTime / 0.25f;

        float angle_x = Mathf.SmoothStep(-87.582f, -181.917f, pct);
        float angle_y = Mathf.SmoothStep(-61.062f, 48.97699f, pct);
        float angle_z = Mathf.SmoothStep(110.099f, -2.271973f, pct);
        
        pTransform.localRotation = Quaternion.Euler(angle_x, angle_y, angle_z);

        if (pct >= 1.0f)
        {
            pPrgCtrl = enPrgCtrl.Null;
        }
    }

	// Use this for initialization
	void Awake()
	{
        // Cached here, so mDropWeapon must not be called before Awake.
        pTransform = transform;
	}

	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
        switch (pPrgCtrl)
        {
            case enPrgCtrl.Fall:
                mFall();
                break;

            case enPrgCtrl.Roll:
                mRoll();
                break;
        }
	}
}
