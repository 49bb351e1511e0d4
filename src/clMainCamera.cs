using UnityEngine;

/// <summary>
/// The gameplay camera: orthographic, centred on x=0 and y=0. It registers itself in clGameRefs
/// and measures its view in Awake, before the Start of anything that reads pViewSize.
/// </summary>
public class clMainCamera : MonoBehaviour {

	public struct stViewSize {
		public float pWidth;
		public float pHeight;
	}

	private enum enCtrl {
		Idle,
		Shake
	}

	private struct stShake {
		public int pMode;
		public float pMagnitude;
		public float pDamping;
		public float pDelay;
		public float pTime;
	}

	/// <summary>
	/// The damping of mSetShake is given per frame at this rate.
	/// </summary>
	private const float cFRAME_RATE = 60f;

	public Camera pCamera;
	public stViewSize pViewSize;

	private Transform pTransform;
	private Vector3 pDefaultPosition;
	private enCtrl pCtrl;
	private stShake pShake;

	/// <summary>
	/// Shakes around the current view: aMode 1 on x only, 2 on x and y. aMagnitude is the start
	/// offset in world units, lowered by aDamping each frame, after aDelay seconds.
	/// </summary>
	public void mSetShake(int aMode, float aMagnitude, float aDamping, float aDelay) {
		pShake.pMode = aMode;
		pShake.pMagnitude = aMagnitude;
		pShake.pDamping = aDamping;
		pShake.pDelay = aDelay;
		pShake.pTime = 0f;
		pCtrl = enCtrl.Shake;
	}

	public void mSetCtrlToIdle() {
		pCtrl = enCtrl.Idle;
		pTransform.position = pDefaultPosition;
	}

	/// <summary>
	/// The end scene keeps the gameplay framing: nothing in the code asks for another.
	/// </summary>
	public void mSetEndView() {
		mSetCtrlToIdle();
	}

	public void mSetDefaultView() {
		mSetCtrlToIdle();
	}

	public void mReset() {
		mSetDefaultView();
	}

	void Awake() {
		if (pCamera == null)
			pCamera = GetComponent<Camera>();
		pTransform = transform;
		pDefaultPosition = pTransform.position;
		pCtrl = enCtrl.Idle;

		pViewSize.pHeight = 2f * pCamera.orthographicSize;
		pViewSize.pWidth = pViewSize.pHeight * pCamera.aspect;

		clGameRefs.pMainCamera = new clGenericHolder<clMainCamera>();
		GameObject lObject = gameObject;
		clGameRefs.pMainCamera.mAssign(ref lObject);
	}

	void Update() {
		switch (pCtrl) {
		case enCtrl.Shake:
			if (pShake.pDelay > 0f) {
				pShake.pDelay -= Time.deltaTime;
				break;
			}
			pShake.pMagnitude -= pShake.pDamping * Time.deltaTime * cFRAME_RATE;
			if (pShake.pMagnitude <= 0f) {
				mSetCtrlToIdle();
				break;
			}
			// Two unrelated frequencies, so the offset wanders rather than swings on a line.
			pShake.pTime += Time.deltaTime;
			float lX = pShake.pMagnitude * Mathf.Sin(pShake.pTime * 90f);
			float lY = (pShake.pMode > 1) ? pShake.pMagnitude * Mathf.Cos(pShake.pTime * 70f) : 0f;
			pTransform.position = pDefaultPosition + new Vector3(lX, lY, 0f);
			break;
		}
	}
}
