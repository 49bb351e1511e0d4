/*
 * Plays a shadow's fade-in, waits for RequestfadeOut, fades out and then destroys the object 0.1
 * seconds later, all through the clMenuColorFader in fader. Start reparents the object under the
 * menu manager, so that manager's Awake must already have run. Update polls the fader each frame,
 * and a fade-out requested during the fade-in waits until the fade-in completes.
 */
using UnityEngine;

public class clFadeShadow : MonoBehaviour 
{
	public clMenuColorFader fader;
	public const int STATE_FADE_IN = 0;
	public const int STATE_IDLE = 1;
	public const int STATE_FADE_OUT = 2;
	public const int STATE_WAIT_DIE = 3;

	public int currentState;

	private bool fadeOutWasRequested;

	void Start()
	{
		gameObject.transform.parent = clMenuManager.GetInstance().gameObject.transform;
		currentState = STATE_FADE_IN;
		fader.FadeIn();
	}
	void Update()
	{
		switch (currentState) 
		{
			case STATE_FADE_IN:
				if (fader.currentState == clMenuColorFader.STATE.STATE_IDLE) {
					currentState = STATE_IDLE;
				}
				break;
			case STATE_IDLE:
				if (fadeOutWasRequested) {
					fader.FadeOut ();
					currentState = STATE_FADE_OUT;
				}
				break;
			case STATE_FADE_OUT:
				if (fader.currentState == clMenuColorFader.STATE.STATE_IDLE) {
					currentState = STATE_WAIT_DIE;
					Destroy (gameObject, 0.1f);
				}
				break;
			case STATE_WAIT_DIE:
				break;
		}
	}
	public void RequestfadeOut()
	{
		fadeOutWasRequested = true;
	}
}
