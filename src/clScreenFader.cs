using UnityEngine;

/// <summary>
/// Full-screen colour fade. The caller calls mFade once a frame with the same arguments: it
/// returns true while the fade runs and false once it has completed, and the next call after that
/// starts a new fade.
/// </summary>
public class clScreenFader {

	/// <summary>
	/// The overlay as it is now: 1 covers the screen, 0 shows it.
	/// </summary>
	public static float pAlpha = 0f;
	public static Color pColor = Color.black;
	public static bool pVisible = false;

	private static bool pRunning = false;
	private static float pTime;

	/// <summary>
	/// aHideWhenDone hides the overlay at the end of a fade to transparent; a fade to black leaves
	/// it covering the screen while the scene is rebuilt behind it.
	/// </summary>
	public static bool mFade(int aDepth, Color aColor, float aAlphaFrom, float aAlphaTo, float aDuration, bool aHideWhenDone) {
		if (!pRunning) {
			// The first call shows the start alpha; time counts from the next frame.
			pRunning = true;
			pTime = 0f;
			pColor = aColor;
			pVisible = true;
		} else {
			pTime += Time.deltaTime;
		}
		float lProgress = (aDuration > 0f) ? Mathf.Clamp01(pTime / aDuration) : 1f;
		pAlpha = Mathf.Lerp(aAlphaFrom, aAlphaTo, lProgress);
		if (lProgress >= 1f) {
			pRunning = false;
			if (aHideWhenDone)
				pVisible = false;
			return false;
		}
		return true;
	}
}
