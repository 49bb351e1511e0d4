using UnityEngine;

/// <summary>
/// Moves a menu pivot between its showing position, where it sits in the prefab, and a hidden
/// position off screen. It starts hidden, so a sub menu springs in on creation.
/// </summary>
public class clMenuPositionComponent : MonoBehaviour
{
	/// <summary>
	/// Shorter than the 0.5 s after which the menu manager destroys a menu that sprang out.
	/// </summary>
	private const float SPRING_TIME = 0.3f;

	/// <summary>
	/// From the showing position; the default is a screen height (10 units) up.
	/// </summary>
	public Vector3 pHiddenOffset = new Vector3(0f, 10f, 0f);

	private Vector3 pShowingPosition;
	private Vector3 pFromPosition;
	private Vector3 pToPosition;
	private clInterpolator pInterpolator;
	private bool pMoving;

	void Awake()
	{
		pShowingPosition = transform.localPosition;
		transform.localPosition = pShowingPosition + pHiddenOffset;
		pInterpolator = new clInterpolator(SPRING_TIME, 0f, 0f);
	}

	public void SpringToShowingPosition()
	{
		mSpringTo(pShowingPosition);
	}

	public void SpringToHiddenPosition()
	{
		mSpringTo(pShowingPosition + pHiddenOffset);
	}

	public bool IsIdle()
	{
		return !pMoving;
	}

	private void mSpringTo(Vector3 aPosition)
	{
		pFromPosition = transform.localPosition;
		pToPosition = aPosition;
		pInterpolator.reset();
		pInterpolator.start();
		pMoving = true;
	}

	/// <summary>
	/// The interpolator keeps moving while the time scale is 0, so the pause menu springs too.
	/// </summary>
	void Update()
	{
		if (!pMoving)
			return;
		int lState = pInterpolator.process();
		float lValue = clInterpolator.LinearToCosInterpolation(pInterpolator.currentIntepolationValue);
		transform.localPosition = Vector3.Lerp(pFromPosition, pToPosition, lValue);
		if (lState == clInterpolator.DIR_CHANGED)
		{
			transform.localPosition = pToPosition;
			pMoving = false;
		}
	}
}
