/*
 * Plays a scripted ending sequence once mStart is called. Update steps a private state machine
 * that runs the player forward, stops and looks around, salutes, then runs and jumps toward
 * pFriendly before calling the game manager's fade-out, text and done events. Most states count
 * pTime up from zero and reset it when they hand over, and two of them also wait for an Animator
 * layer to reach a given state. After the switch, every frame, mZombieSounds and mPlayerSteps
 * advance their own timers in the two sound structs, which the states only switch on and off or
 * retune.
 */
using UnityEngine;

public class clEndRoom : MonoBehaviour
{
    public Transform pPlayer;
    public Transform pFriendly;
    public Animator pAnimator;
    public Transform pMessage;
    public TextMesh pTextMesh;

    /// <summary>
    /// Starts at Null, which no case handles, so Update only runs the two sound helpers until
    /// mStart sets Run.
    /// </summary>
    private enPrgCtrl pPrgCtrl;
    /// <summary>
    /// Seconds spent in the current state; each transition sets it back to zero for the next state.
    /// </summary>
    private float pTime;
    /// <summary>
    /// Latches the jump inside Away so the crossfade and the step changes happen only once.
    /// </summary>
    private bool pJumpRun;
    private AnimatorStateInfo pAnimLayerState;
    
    private stZombieSounds pZombieSounds;
    private stPlayerSteps pPlayerSteps;

    private readonly int cANIM_STATE_IDLE = Animator.StringToHash("Base Layer.Idle");								
	private readonly int cANIM_STATE_RUN = Animator.StringToHash("Base Layer.Run");								
	private readonly int cANIM_STATE_GROUND = Animator.StringToHash("Base Layer.Idle_SittingOnGround");
	private readonly int cANIM_STATE_DEAD = Animator.StringToHash("Base Layer.Dead_01");					
	private readonly int cANIM_STATE_LOOK = Animator.StringToHash("Look.Head_Right");						
	private readonly int cANIM_STATE_HEAD_NORMAL = Animator.StringToHash("Look.Head_Normal");
    private readonly int cANIM_STATE_HEAD_DOWN = Animator.StringToHash("Look.Head_Down");
	
    private readonly int cANIM_STATE_HANDS_ON_HIPS_IDLE = Animator.StringToHash("Base Layer.Idle_HandOnHips");
    private readonly int cANIM_STATE_SALUTE = Animator.StringToHash("Base Layer.Salute");
	private readonly int cANIM_STATE_RUNNING_JUMP = Animator.StringToHash("Base Layer.Running_Jump");
    
    /// <summary>
    /// Entry i is played when the zombie timer passes entry i of cSOUND_ZOMBIE_TIMELINE; both
    /// arrays hold nine entries, so the two indices advance together.
    /// </summary>
    private readonly int[] cSOUND_ZOMBIE_ID = { 42, 43, 44, 42, 44, 43, 42, 44, 43 };
    /// <summary>
    /// Seconds counted from the moment pZombieSounds is enabled on reaching the stop point, not
    /// from mStart.
    /// </summary>
    private readonly float[] cSOUND_ZOMBIE_TIMELINE = { 0.0f, 1.2f, 2.4f, 3.8f, 4.8f, 6.0f, 9.2f, 12.4f, 14.0f };

    private enum enPrgCtrl
    {
        Null,
        Idle,
        Run,
        Look,
        Attack,
        HandsOnHips,
        Wtf,
        Dead,
        Salute,
        GetReady,
        Away,
        FadeOutScene,
        FadeInText,
        Done
    }
	
	/// <summary>
	/// Timer and cursors for the zombie sound timeline; pTime is never reset, so the timeline plays
	/// only once per object.
	/// </summary>
	public struct stZombieSounds
    {
        public bool pEnabled;
        public int pSoundIdx;
        public int pLineIdx;
        public float pTime;
    }
	
	/// <summary>
	/// Footstep timer; pAway switches to a fading volume that the Away state starts at 100.
	/// </summary>
	public struct stPlayerSteps
    {
        public bool pEnabled;
        public float pTime;
        public float pVolume;
        public bool pAway;
    }
    
    /// <summary>
    /// Checks only the next timeline entry each frame, so if one long frame passes two entries, the
    /// second plays on the following frame. Example: with 1.3 s elapsed, entries 0.0 and 1.2 have
    /// played, and the cursor waits on 2.4. Reaching the end of the timeline disables the helper.
    /// </summary>
    private void mZombieSounds()
    {
        if (pZombieSounds.pEnabled)
        {
            pZombieSounds.pTime += Time.deltaTime;
            if (pZombieSounds.pTime >= cSOUND_ZOMBIE_TIMELINE[pZombieSounds.pLineIdx])
            {
                clGameRefs.pSoundManager.mPlaySound(cSOUND_ZOMBIE_ID[pZombieSounds.pSoundIdx]);
                
                pZombieSounds.pSoundIdx++;
                if (pZombieSounds.pSoundIdx >= cSOUND_ZOMBIE_ID.Length)
                {
                    pZombieSounds.pSoundIdx = 0;
                }
                
                pZombieSounds.pLineIdx++;
                if (pZombieSounds.pLineIdx >= (cSOUND_ZOMBIE_TIMELINE.Length))
                {
                    pZombieSounds.pEnabled = false;
                }
            }
        }
    }
	
    /// <summary>
    /// Plays one random running step every 0.25 s while enabled, at full volume or, once pAway is
    /// set, at a volume that drops with each step.
    /// </summary>
    private void mPlayerSteps()
    {
        if (pPlayerSteps.pEnabled)
        {
            float timeout = 0.25f;

            pPlayerSteps.pTime += Time.deltaTime;
            if (pPlayerSteps.pTime >= timeout)
            {
                // Subtracting rather than zeroing keeps the leftover time, so the step rhythm does
                // not drift with frame rate.
                pPlayerSteps.pTime -= timeout;
                // The integer Random.Range excludes its upper bound, hence the +1 so the third
                // step sound can be chosen.
                int soundIndex = UnityEngine.Random.Range(clGameDefs.cSOUND_STEP_RUN_1, clGameDefs.cSOUND_STEP_RUN_3 + 1);
                if (pPlayerSteps.pAway)
                {
                    // The drop is applied only when a step plays, scaled by that frame's
                    // deltaTime: at 60 fps each step loses about 8.3, so 100 reaches 0 after about
                    // 12 steps, roughly 3 s.
                    pPlayerSteps.pVolume -= (100.0f * 5.0f) * Time.deltaTime;
                    if (pPlayerSteps.pVolume < 0.0f)
                    {
                        pPlayerSteps.pVolume = 0.0f;
                    }
                    clGameRefs.pSoundManager.mPlaySound(soundIndex, 0f, pPlayerSteps.pVolume);
                }
                else
                {
                    clGameRefs.pSoundManager.mPlaySound(soundIndex);
                }
            }
        }
    }
	
	/// <summary>
	/// Entry point from outside; without this call the sequence never starts.
	/// </summary>
	public void mStart()
	{
		pAnimator.Play(cANIM_STATE_RUN);
		pPlayerSteps.pEnabled = true;
		pPrgCtrl = enPrgCtrl.Run;
	}

    void Update()
    {
        switch (pPrgCtrl)
        {
            case enPrgCtrl.Run:
                float speed = 6.0f * Time.deltaTime;
                pPlayer.localPosition = new Vector3(pPlayer.localPosition.x,
                                                    pPlayer.localPosition.y,
                                                    pPlayer.localPosition.z + speed);
                
                // Checks world z, then clamps local z to 3 so any overshoot from the last frame is
                // removed.
                if (pPlayer.position.z >= 3.0f)
                {
                    pTime = 0.0f;
					
					pPlayerSteps.pEnabled = false;
                    pAnimator.CrossFade(cANIM_STATE_IDLE, 0.25f);
                    pPlayer.localPosition = new Vector3(pPlayer.localPosition.x,
                                                        pPlayer.localPosition.y,
                                                        3.0f);
                    // Starts the zombie timeline; it runs in parallel with the Look, Attack and
                    // HandsOnHips states.
                    pZombieSounds.pEnabled = true;

                    pPrgCtrl = enPrgCtrl.Look;
                }
                break;

            case enPrgCtrl.Look:
                pTime += Time.deltaTime;
                if (pTime >= 1.0f)
                {
                    pTime = 0.0f;
                    pAnimator.CrossFade(cANIM_STATE_LOOK, 0.25f);

                    pPrgCtrl = enPrgCtrl.Attack;
                }
                break;

            case enPrgCtrl.Attack:
                pTime += Time.deltaTime;
                if (pTime >= 1.0f)
                {
                    // After a second, polls layer 1 every frame until the head look has returned
                    // to Head_Normal, so this state lasts as long as the look animation.
                    pAnimLayerState = pAnimator.GetCurrentAnimatorStateInfo(1);
                    if (pAnimLayerState.fullPathHash == cANIM_STATE_HEAD_NORMAL)
                    {
                        pTime = 0.0f;
                        pPrgCtrl = enPrgCtrl.HandsOnHips;
                    }
                }
                break;
                
            case enPrgCtrl.HandsOnHips:
                pTime += Time.deltaTime;
                if (pTime >= 2.0f)
                {
                    pTime = 0;
                    // Cuts the zombie timeline. At least 4 s have passed since it started (1 + at
                    // least 1 + 2), so the entries at 0.0, 1.2, 2.4 and 3.8 have had their chance
                    // to play.
                    pZombieSounds.pEnabled = false;
                    
                    pAnimator.CrossFade(cANIM_STATE_HANDS_ON_HIPS_IDLE, 0.25f);
                    pPrgCtrl = enPrgCtrl.Wtf;
                }
                break;
                
            case enPrgCtrl.Wtf:
                pTime += Time.deltaTime;
                if (pTime >= 5.0f)
                {
                    pTime = 0.0f;
                    
                    pAnimator.CrossFade(cANIM_STATE_IDLE, 0.25f);
                    pPrgCtrl = enPrgCtrl.Salute;
                }
                break;
                
            case enPrgCtrl.Salute:
                pTime += Time.deltaTime;
                if (pTime >= 0.5f)
                {
                    pTime = 0.0f;
                    
                    pAnimator.CrossFade(cANIM_STATE_SALUTE, 0.25f);
                    pPrgCtrl = enPrgCtrl.GetReady;
                }
                break;
				
			case enPrgCtrl.GetReady:
                pTime += Time.deltaTime;
                if (pTime >= 1.0f)
                {
                    // Waits for the base layer to be back in Idle after the salute; if the
                    // Animator never returns to Idle, the sequence stays in this state.
                    pAnimLayerState = pAnimator.GetCurrentAnimatorStateInfo(0);
                    if (pAnimLayerState.fullPathHash == cANIM_STATE_IDLE)
                    {
						pTime = 0.0f;
						pPlayerSteps.pEnabled = true;
						pAnimator.Play(cANIM_STATE_RUN);

						pPrgCtrl = enPrgCtrl.Away;
                    }
                }
                break;

			case enPrgCtrl.Away:
				pTime += Time.deltaTime;
				
                // Aims at pFriendly; zeroing x and z leaves only the y and w parts, a turn about
                // the vertical axis, so the player does not tilt toward the target's height.
                Quaternion rot = Quaternion.LookRotation(pFriendly.position - pPlayer.position, Vector3.up);
                rot.x = 0;
                rot.z = 0;
                // Slerp at deltaTime × 2 eases the turn over several frames instead of snapping.
                pPlayer.rotation = Quaternion.Slerp(pPlayer.rotation, rot, Time.deltaTime * 2.0f);
				// Moves 5 units per second along the player's own forward axis, so the path curves
				// as the rotation turns.
				pPlayer.Translate(Vector3.forward * (5.0f * Time.deltaTime));
				if (!pJumpRun)
				{
	                // At 0.55 s the steps are silenced for the jump, switched to fading mode and
	                // reset to volume 100.
	                if (pTime >= 0.55f)
	                {
	                	pJumpRun = true;
					
						pPlayerSteps.pEnabled = false;
						pPlayerSteps.pAway = true;
						pPlayerSteps.pVolume = 100.0f;
						pAnimator.CrossFade(cANIM_STATE_RUNNING_JUMP, 0.25f);
	                }
				}
				
				if (!pPlayerSteps.pEnabled)
				{
					// The steps resume at 0.70 s, 0.15 s after the jump began, now fading out with
					// each step.
					if (pTime >= 0.70f)
					{
						pPlayerSteps.pEnabled = true;
					}
				}
				
				// After 3 s of running, music and scene fade out together, and the following
				// states only wait on timers.
				if (pTime >= 3.0f)
				{
					clGameRefs.pSoundManager.mSetMusicFadeOut(0.1f, 0.1f);
					clGameRefs.pGameManager.mEventEndFadeOutScene();
					
	                pTime = 0.0f;
	                pPrgCtrl = enPrgCtrl.FadeOutScene;
				}				
				break;

            case enPrgCtrl.FadeOutScene:
                pTime += Time.deltaTime;
                // After 1.1 s the message object is shown and the text fade-in event is sent along
                // with a sound.
                if (pTime >= 1.1f)
                {
                    pTime = 0.0f;
                    clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_ZOMBIE_CHASE_1, 1.0f);
                    pMessage.gameObject.SetActive(true);
                    clGameRefs.pGameManager.mEventEndFadeInText();

                    pPrgCtrl = enPrgCtrl.FadeInText;
                }
                break;

            case enPrgCtrl.FadeInText:
                pTime += Time.deltaTime;
                if (pTime >= 2.5f)
                {
                    // Null ends the state machine, but the sound helpers keep running, with the
                    // steps still enabled at their faded volume.
                    clGameRefs.pGameManager.mEventEndSceneDone();
                    pPrgCtrl = enPrgCtrl.Null;
                }
                break;
        }

        mZombieSounds();
		mPlayerSteps();
    }
}
