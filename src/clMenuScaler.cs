/*
 * Animates local scale between its Awake value and 1.25 times that over 0.1 s, stepping
 * clInterpolator once per Update and lerping linearly; each request restarts the interpolator from
 * the current scale.
 */
using UnityEngine;

/// <summary>
/// Emphasis pulse on a menu element: ScaleIn grows it, ScaleOut shrinks it back, SetScaledOut
/// snaps it back at once.
/// </summary>
public class clMenuScaler : MonoBehaviour
{
	private const float SCALE_IN_FACTOR = 1.25f;
	private const float SCALE_TIME = 0.1f;

	private Vector3 pNormalScale;
	private Vector3 pFromScale;
	private Vector3 pToScale;
	private clInterpolator pInterpolator;
	private bool pScaling;

	void Awake()
	{
		pNormalScale = transform.localScale;
		pInterpolator = new clInterpolator(SCALE_TIME, 0f, 0f);
	}

	public void ScaleIn()
	{
		mScaleTo(pNormalScale * SCALE_IN_FACTOR);
	}

	public void ScaleOut()
	{
		mScaleTo(pNormalScale);
	}

	public void SetScaledOut()
	{
		pScaling = false;
		transform.localScale = pNormalScale;
	}

	private void mScaleTo(Vector3 aScale)
	{
		// Starting from the current scale lets ScaleOut reverse a ScaleIn that was cut off midway,
		// for example going from 1.1 back to 1 over a full 0.1 s.
		pFromScale = transform.localScale;
		pToScale = aScale;
		pInterpolator.reset();
		pInterpolator.start();
		pScaling = true;
	}

	void Update()
	{
		if (!pScaling)
			return;
		int lState = pInterpolator.process();
		transform.localScale = Vector3.Lerp(pFromScale, pToScale, pInterpolator.currentIntepolationValue);
		if (lState == clInterpolator.DIR_CHANGED)
		{
			pScaling = false;
		}
	}
}
