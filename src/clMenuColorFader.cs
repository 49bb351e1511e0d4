/*
 * Fades a SpriteRenderer or, failing that, a TextMesh between fadedOutColor and fadedInColor,
 * driven by a clInterpolator built in Awake. FadeIn and FadeOut restart the interpolator and set
 * currentState. Update then writes a lerped color each frame from the interpolator's current value
 * until process reports DIR_CHANGED. What happens next depends on style: STYLE_DEFAULT goes idle,
 * STYLE_LOOP flips direction forever, and STYLE_LOOP_ONCE makes one return pass. previousState is
 * written by Awake, the SetFaded methods and STYLE_DEFAULT completions.
 */
using UnityEngine;

public class clMenuColorFader : MonoBehaviour 
{
	#region ENUMERATIONS
	public enum STATE
	{
		STATE_FADE_IN,
		STATE_IDLE,
		STATE_FADE_OUT
	}

	public enum STYLE
	{
		STYLE_DEFAULT,
		STYLE_LOOP,
		STYLE_LOOP_ONCE
	}
	#endregion

	#region PUBLIC
	public Color 	fadedOutColor = new Color(1f,1f,1f,0f);
	public Color 	fadedInColor = new Color (1f,1f,1f,1f);
	
	/// <summary>
	/// This is read only in Awake when the interpolator is built, so changing it later has no
	/// effect; use UpdateInterpolationTime instead.
	/// </summary>
	public float 	interpolationTime = 1f;
	public STATE 	initialState;
	public STYLE	style;
	public STATE 	currentState;
	public STATE 	previousState;
	public SpriteRenderer fadeSprite;
	public TextMesh textObject;
	/// <summary>
	/// When false, only alpha is interpolated, and the RGB of fadedInColor is used in both
	/// directions.
	/// </summary>
	public bool lerpRgb;
	#endregion

	#region PRIVATE
	/// <summary>
	/// Awake sets this from whichever component it finds; the field starts true.
	/// </summary>
	private bool targetIsSprite = true;
	private clInterpolator interpolator;
	/// <summary>
	/// Counts completed passes under STYLE_LOOP_ONCE and is cleared by a FadeIn or FadeOut called
	/// without the bypass flag.
	/// </summary>
	private int loopCount;
	#endregion

	#region DEBUG
	/// <summary>
	/// These are inspector toggles: Update starts the fade and clears the flag. If both are set in
	/// one frame, the fade out wins because it is handled second.
	/// </summary>
	public bool DEBUG_FADE_OUT_REQUEST;
	public bool DEBUG_FADE_IN_REQUEST;
	#endregion

	void Awake()
	{
		previousState = currentState = initialState;
		// The lookup order is the assigned fadeSprite, then the object's own SpriteRenderer, then
		// the assigned textObject, then the object's own TextMesh.
		if (fadeSprite == null) {
			fadeSprite = gameObject.GetComponent<SpriteRenderer>();
		}
		if (fadeSprite != null)
		{
			targetIsSprite = true;
		}
		else if (textObject == null)
		{
			textObject = gameObject.GetComponent<TextMesh>();
			
			if (textObject == null)
			{
				Debug.Log("ERROR: No sprite or Textmesh found!");
			}
			else
			{
				targetIsSprite = false;
			}
		}
		else
		{
			targetIsSprite = false;
		}
		// The interpolator is built with the current interpolationTime; UpdateInterpolationTime
		// passes the same two zero arguments.
		interpolator = new clInterpolator(interpolationTime, 0f, 0f);
		loopCount = 0;

		//SET THE INITIAL STATE:
		switch (initialState) 
		{
			case STATE.STATE_IDLE:
				break;
			// Snaps to the faded-out color as the starting point and records faded-out as the
			// previous extreme.
			case STATE.STATE_FADE_IN:
				if (targetIsSprite)
				{
					fadeSprite.color = fadedOutColor;
				}
				else
				{
					textObject.color = fadedOutColor;
				}
				previousState = STATE.STATE_FADE_OUT;
				break;

			case STATE.STATE_FADE_OUT:
				if (targetIsSprite)
				{
					fadeSprite.color = fadedInColor;
				}
				else
				{
					textObject.color = fadedInColor;
				}
				previousState = STATE.STATE_FADE_IN;
				break;		
		}
	}
	/// <summary>
	/// Within this class, true is passed only from the STYLE_LOOP_ONCE handling in Update, so the
	/// return pass keeps the count.
	/// </summary>
	public void FadeIn(bool bypassLoopCountReset = false)
	{
		interpolator.reset();
		interpolator.start();
		currentState = STATE.STATE_FADE_IN;

		if(!bypassLoopCountReset)
		{
			loopCount = 0;
		}
	}
	public void FadeOut(bool bypassLoopCountReset = false)
	{
		interpolator.reset();
		interpolator.start();
		currentState = STATE.STATE_FADE_OUT;

		if (!bypassLoopCountReset)
		{
			loopCount = 0;
		}
	}

	/// <summary>
	/// Sets the color immediately without changing currentState, so a fade still running overwrites
	/// it on the next Update.
	/// </summary>
	public void SetFadedIn()
	{
		if (targetIsSprite)
		{ fadeSprite.color = fadedInColor; }
		else
		{ textObject.color = fadedInColor; }
		previousState = STATE.STATE_FADE_IN;
	}
	public void SetFadedOut()
	{
		if (targetIsSprite)
		{ fadeSprite.color = fadedOutColor; }
		else
		{ textObject.color = fadedOutColor; }
		previousState = STATE.STATE_FADE_OUT;
	}

	void Update()
	{
		//DEBUG_REQUESTS:
		if (DEBUG_FADE_IN_REQUEST) 
		{ 
			DEBUG_FADE_IN_REQUEST = false;
			FadeIn();
		}
		if (DEBUG_FADE_OUT_REQUEST) 
		{ 
			DEBUG_FADE_OUT_REQUEST = false;
			FadeOut();
		}

		switch (currentState) 
		{
			case STATE.STATE_IDLE:
				break;
			case STATE.STATE_FADE_IN:
				int interpolatorState = interpolator.process();

				if (!lerpRgb)
				{
					if (targetIsSprite)
					{
						// Alpha runs from fadedOutColor.a to fadedInColor.a. For example, with the
						// default colors and an interpolation value of 0.25, alpha is 0.25.
						fadeSprite.color = new Color(fadedInColor.r, fadedInColor.g, fadedInColor.b, Mathf.Lerp(fadedOutColor.a, fadedInColor.a, interpolator.currentIntepolationValue));
					}
					else
					{
						textObject.color = new Color(fadedInColor.r, fadedInColor.g, fadedInColor.b, Mathf.Lerp(fadedOutColor.a, fadedInColor.a, interpolator.currentIntepolationValue));
					}
				}
				else if (targetIsSprite)
				{
					fadeSprite.color = new Color(
						Mathf.Lerp(fadedOutColor.r, fadedInColor.r, interpolator.currentIntepolationValue),
						Mathf.Lerp(fadedOutColor.g, fadedInColor.g, interpolator.currentIntepolationValue),
						Mathf.Lerp(fadedOutColor.b, fadedInColor.b, interpolator.currentIntepolationValue),
						Mathf.Lerp(fadedOutColor.a, fadedInColor.a, interpolator.currentIntepolationValue));
				}
				else
				{
					textObject.color = new Color(
						Mathf.Lerp(fadedOutColor.r, fadedInColor.r, interpolator.currentIntepolationValue),
						Mathf.Lerp(fadedOutColor.g, fadedInColor.g, interpolator.currentIntepolationValue),
						Mathf.Lerp(fadedOutColor.b, fadedInColor.b, interpolator.currentIntepolationValue),
						Mathf.Lerp(fadedOutColor.a, fadedInColor.a, interpolator.currentIntepolationValue));
				}
				
				if (interpolatorState == clInterpolator.DIR_CHANGED) 
				{
					switch (style) 
					{
						case STYLE.STYLE_DEFAULT:
							previousState = currentState;
							currentState = STATE.STATE_IDLE;
							break;
						case STYLE.STYLE_LOOP:
							FadeOut();
							break;
						case STYLE.STYLE_LOOP_ONCE:
							// Trace from a plain FadeIn: the count becomes 1 here and a fade out
							// follows with the count kept. At the end of that fade out the count
							// becomes 2 and the fader goes idle, giving one round trip.
							loopCount++;
							if (loopCount > 1)
							{
								currentState = STATE.STATE_IDLE;
							}
							else
							{
								FadeOut(true);
							}
							break;
					}
				}
				break;
			case STATE.STATE_FADE_OUT:
				int interpolatorStateOut = interpolator.process();
				
				if (!lerpRgb)
				{
					if (targetIsSprite)
					{
						// Same as the fade in, with the alpha endpoints swapped.
						fadeSprite.color = new Color(fadedInColor.r, fadedInColor.g, fadedInColor.b, Mathf.Lerp(fadedInColor.a, fadedOutColor.a, interpolator.currentIntepolationValue));
					}
					else
					{
						textObject.color = new Color(fadedInColor.r, fadedInColor.g, fadedInColor.b, Mathf.Lerp(fadedInColor.a, fadedOutColor.a, interpolator.currentIntepolationValue));
					}
				}
				else if (targetIsSprite)
				{
					fadeSprite.color = new Color(
						Mathf.Lerp(fadedInColor.r, fadedOutColor.r, interpolator.currentIntepolationValue),
						Mathf.Lerp(fadedInColor.g, fadedOutColor.g, interpolator.currentIntepolationValue),
						Mathf.Lerp(fadedInColor.b, fadedOutColor.b, interpolator.currentIntepolationValue),
						Mathf.Lerp(fadedInColor.a, fadedOutColor.a, interpolator.currentIntepolationValue));
				}
				else
				{
					textObject.color = new Color(
						Mathf.Lerp(fadedInColor.r, fadedOutColor.r, interpolator.currentIntepolationValue),
						Mathf.Lerp(fadedInColor.g, fadedOutColor.g, interpolator.currentIntepolationValue),
						Mathf.Lerp(fadedInColor.b, fadedOutColor.b, interpolator.currentIntepolationValue),
						Mathf.Lerp(fadedInColor.a, fadedOutColor.a, interpolator.currentIntepolationValue));
				}

				if (interpolatorStateOut == clInterpolator.DIR_CHANGED) 
				{
					switch (style) 
					{
						case STYLE.STYLE_DEFAULT:
							previousState = currentState;
							currentState = STATE.STATE_IDLE;
							break;
						case STYLE.STYLE_LOOP:
							FadeIn();
							break;
						case STYLE.STYLE_LOOP_ONCE:
							loopCount++;
							if (loopCount > 1)
							{
								currentState = STATE.STATE_IDLE;
							}
							else
							{
								FadeIn(true);
							}
							break;
					}
				}
				break;
		}
	}	

	public bool IsIdle()
	{
		// A looping fader never reports idle, even when currentState is STATE_IDLE.
		if (style == STYLE.STYLE_LOOP) { return false; }

		return currentState == STATE.STATE_IDLE;
	}

	public void UpdateInterpolationTime(float t)
	{
		interpolator.updateParameters(t, 0f, 0f);
	}
}
