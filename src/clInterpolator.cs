/*
 * Provides easing curves that map a 0..1 progress value to a shaped output, vector blends, and a
 * per-instance ping-pong timer. Each process call advances the timer one frame. It waits out a
 * start delay at 0, ramps to 1, holds for waveDelay, then ramps back to 0 and holds again. It
 * flips waveDirection at every hold and repeats, and callers read currentIntepolationValue
 * afterwards.
 */
using UnityEngine;
public class clInterpolator {
	/// <summary>
	/// Parabola that is 0 at both ends and peaks at 1 in the middle: 0.25 gives f1 = -0.5 and 1 -
	/// 0.25 = 0.75.
	/// </summary>
	public static float LinearToSquareInterpolation(float linearValue) {
		float f1 = (linearValue*2)-1;
		float res = -(f1*f1)+1;
		return(res);
	}
	public static float LinearToSquareInvertedInterpolation(float linearValue) {
		float f = (linearValue*2)-1;
		float res = f*f;
		return(res);
	}

	/// <summary>
	/// One full cosine period over 0..1, rising from 0 to about 1 at 0.5 and falling back to about
	/// 0; 3.14 approximates pi.
	/// </summary>
	public static float LinearToCosDoubleCycleInterpolation(float linearValue) {
		float f = linearValue*3.14f*2.0f;
		float res = -Mathf.Cos(f)/2.0f+0.5f;
		return(res);
	}
	public static float LinearToCosInterpolation(float linearValue) {
		float f = linearValue*3.14f;
		float res = -Mathf.Cos(f)/2.0f+0.5f;
		return(res);
	}
	public static float LinearToCosInvertedInterpolation(float linearValue) {
		float f = linearValue*3.14f;
		float res = Mathf.Cos(f)/2.0f+0.5f;
		return(res);
	}
	/// <summary>
	/// t is not clamped, so t = 2 extrapolates past b: a.x 0 and b.x 1 give 2.
	/// </summary>
	public static Vector3 LerpEx(Vector3 a, Vector3 b, float t) {
		float f_x = (1-t)*a.x+t*b.x;
		float f_y = (1-t)*a.y+t*b.y;
		float f_z = (1-t)*a.z+t*b.z;
		Vector3 res = new Vector3(f_x, f_y, f_z);
		return(res);	
	}
	public static Vector3 Lerp2DEx(Vector3 a, Vector3 b, float t) {
		float f_x = (1-t)*a.x+t*b.x;
		float f_y = (1-t)*a.y+t*b.y;
		Vector3 res = new Vector3(f_x, f_y, 0f);
		return(res);	
	}

	public int currentState;
	public float currentIntepolationValue;
	public float waveDirection;
	public float interpolationTime;
	private float internalInterpolationCurrentValue;
	private float waveDelay;
	private float waveStartDelay;
	private int waveState;
	private float waveElapsedTime;
	public const int INTERPOLATING=0;
	public const int DIR_CHANGED=1;
	public const int COMPLETED=2;
	
	public const int STATE_RUNNING=1;
	public const int STATE_PAUSED=0;

	public clInterpolator(float interpolationTime_, float waveDelay_, float waveStartDelay_) {
		interpolationTime = interpolationTime_;
		internalInterpolationCurrentValue = 0f;
		waveDirection = 1f;
		waveDelay = waveDelay_;
		waveStartDelay = waveStartDelay_;
		waveState = INTERPOLATING;
		waveElapsedTime = 0.0f;
		currentState = STATE_RUNNING;
	}
	/// <summary>
	/// Returns 1 (DIR_CHANGED) on the frame the value reaches 1, 2 (COMPLETED) on the frame it
	/// returns to 0, and 0 otherwise, including while paused. The three blocks are sequential ifs,
	/// so a state entered in one block also runs in the same call.
	/// </summary>
	public int process() {
		int res = 0;
		if (currentState == STATE_PAUSED)
			return(res);
			
		float td = Time.deltaTime;
		// When the game is frozen with timeScale 0, a fixed 0.016 s step keeps the timer moving.
		if (Time.timeScale == 0)
			td = 0.016f;
		
		res = INTERPOLATING;
		if (waveState == INTERPOLATING) {
			currentIntepolationValue = 0f;
			waveElapsedTime+=td;
			if (waveElapsedTime >= waveStartDelay) {
				waveElapsedTime=0.0f;
				waveState = DIR_CHANGED;
			}
		}
		if (waveState == DIR_CHANGED) {
			// Example: interpolationTime 0.5 and td 0.016 give 0.032 per frame, so the climb from
			// 0 to 1 takes 32 frames.
			float delta = td/interpolationTime*waveDirection;
			internalInterpolationCurrentValue += delta;
			if (internalInterpolationCurrentValue >= 1.0f && waveDirection == 1f) {
				waveState = COMPLETED;
				internalInterpolationCurrentValue = 1.0f;
				currentIntepolationValue = internalInterpolationCurrentValue;
				res = DIR_CHANGED;
			} else if (internalInterpolationCurrentValue <= 0.0f && waveDirection == -1f) {
				waveState = COMPLETED;
				internalInterpolationCurrentValue = 0.0f;
				currentIntepolationValue = internalInterpolationCurrentValue;
				res = COMPLETED;
			}
			
			currentIntepolationValue = internalInterpolationCurrentValue;
		}
		// waveElapsedTime is 0 on entry here, and the arriving frame's td already counts toward
		// waveDelay.
		if (waveState==COMPLETED) {
			if (waveDirection>0f) {
				currentIntepolationValue = 1f;
			} else {
				currentIntepolationValue = 0f;
			}
			waveElapsedTime+=td;
			if (waveElapsedTime >= waveDelay) {
				waveElapsedTime=0.0f;
				waveState= DIR_CHANGED;
				// Negation keeps the direction at exactly 1 or -1, which the equality tests in the
				// ramp block rely on.
				waveDirection=-waveDirection;
			}
		}
		return(res);
	}
	public void reset() {
		internalInterpolationCurrentValue = 0f;
		currentIntepolationValue = 0f;
		waveDirection = 1f;
		waveState = INTERPOLATING;
		waveElapsedTime = 0.0f;
	}
	public void pause() {
		currentState = STATE_PAUSED;
	}
	public void start() {
		currentState = STATE_RUNNING;
	}
	public void updateParameters(float interpolationTime_, float waveDelay_, float waveStartDelay_) {
		interpolationTime = interpolationTime_;
		waveDelay = waveDelay_;
		waveStartDelay = waveStartDelay_;
		reset();
	}
	public void setElapsedTime(float elapsed) {
		waveElapsedTime = elapsed;
	}
	public float getElapsedTime() {
		return(waveElapsedTime);
	}
	/// <summary>
	/// Only the internal value changes; currentIntepolationValue follows on the next process call
	/// while ramping.
	/// </summary>
	public void setInterpolationValue(float v) {
		internalInterpolationCurrentValue = v;
	}	
}
