using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sounds and music by ID. There is no audio device: each playing instance is a row in a
/// table that Update advances (fades, and the end of clips that do not loop), so the queries
/// answer as they would with sound.
/// </summary>
public class clSoundManager : MonoBehaviour {

	public enum enSound {
		ElevatorMove			= clGameDefs.cSOUND_ELEVATOR_START,
		ElevatorMusic			= clGameDefs.cSOUND_ELEVATOR_ENGINE,
		ElevatorBell			= clGameDefs.cSOUND_ELEVATOR_END,
		ElevatorPing			= clGameDefs.cSOUND_ELEVATOR_READY,
		ElevatorLight			= clGameDefs.cSOUND_ELEVATOR_LIGHT_ON,
		ElevatorLightDisable	= clGameDefs.cSOUND_ELEVATOR_LIGHT_OFF,
		ItemLight				= clGameDefs.cSOUND_ITEM_PART,
		ItemBomb				= clGameDefs.cSOUND_ITEM_EXPLOSIVES,
		ItemHelper				= clGameDefs.cSOUND_ITEM_TOILET_PAPER,
		ItemKey					= clGameDefs.cSOUND_ITEM_MOTHERBOARD
	}
	public enum enSoundID {
		Move_Enemy				= clGameDefs.cSOUND_DRAGGING,
		Death_Enemy				= clGameDefs.cSOUND_MONSTER_DEATH,
		Hit_Bullet				= clGameDefs.cSOUND_IMPACT_BALL
	}
	public enum enFade {
		None,
		In,
		Out
	}

	private class clInstance {
		public int pID;
		public int pHandle;
		public bool pLoop;
		public float pVolume;
		public float pPitch;
		public bool pPaused;
		public enFade pFade;
		public float pFadeStep;
		public float pFadeTime;
		public float pTime;
	}

	/// <summary>
	/// The length of every clip that does not loop, music included.
	/// </summary>
	private const float cCLIP_TIME = 1f;
	private const int cLOAD_STEP_COUNT = 3;

	private List<clInstance> pSounds = new List<clInstance>();
	private clInstance pMusic;
	private int pHandleCount;
	private int pLoadStep;
	private bool pPaused;

	/// <summary>
	/// Handles count up from 1; callers keep -1 for "none".
	/// </summary>
	private clInstance mCreate(int aID, bool aLoop, float aVolume, float aPitch, float aDelay) {
		clInstance lInstance = new clInstance();
		lInstance.pID = aID;
		lInstance.pHandle = ++pHandleCount;
		lInstance.pLoop = aLoop;
		lInstance.pVolume = aVolume;
		lInstance.pPitch = aPitch;
		lInstance.pFade = enFade.None;
		// A delay is time before the start.
		lInstance.pTime = -aDelay;
		return lInstance;
	}

	private int mPlay(int aID, bool aLoop, float aVolume, float aPitch, float aDelay) {
		clInstance lInstance = mCreate(aID, aLoop, aVolume, aPitch, aDelay);
		pSounds.Add(lInstance);
		return lInstance.pHandle;
	}

	private void mSetFade(clInstance aInstance, enFade aFade, float aFadeStep, float aFadeTime) {
		aInstance.pFade = aFade;
		aInstance.pFadeStep = aFadeStep;
		aInstance.pFadeTime = aFadeTime;
	}

	/// <summary>
	/// A fade moves the volume by aFadeStep every aFadeTime seconds: in up to 1, out down to 0,
	/// where the instance ends. Returns false once the instance has ended.
	/// </summary>
	private bool mAdvance(clInstance aInstance, float aDeltaTime) {
		if (aInstance.pPaused)
			return true;
		aInstance.pTime += aDeltaTime;
		switch (aInstance.pFade) {
		case enFade.In:
			aInstance.pVolume += aInstance.pFadeStep * aDeltaTime / aInstance.pFadeTime;
			if (aInstance.pVolume >= 1f) {
				aInstance.pVolume = 1f;
				aInstance.pFade = enFade.None;
			}
			break;
		case enFade.Out:
			aInstance.pVolume -= aInstance.pFadeStep * aDeltaTime / aInstance.pFadeTime;
			if (aInstance.pVolume <= 0f)
				return false;
			break;
		}
		return (aInstance.pLoop || aInstance.pTime < cCLIP_TIME);
	}

	/// <summary>
	/// Nothing to load; it takes cLOAD_STEP_COUNT calls, as the loader's progress expects.
	/// </summary>
	public bool mLoadAudio() {
		pLoadStep++;
		return (pLoadStep >= cLOAD_STEP_COUNT);
	}

	public void mPlaySound(int aID) {
		mPlay(aID, false, 1f, 1f, 0f);
	}
	public void mPlaySound(int aID, bool aLoop) {
		mPlay(aID, aLoop, 1f, 1f, 0f);
	}
	public void mPlaySound(int aID, bool aLoop, float aPitch) {
		mPlay(aID, aLoop, 1f, aPitch, 0f);
	}
	public void mPlaySound(int aID, bool aLoop, ref int aHandle) {
		aHandle = mPlay(aID, aLoop, 1f, 1f, 0f);
	}
	public void mPlaySound(int aID, bool aLoop, float aVolume, ref int aHandle) {
		aHandle = mPlay(aID, aLoop, aVolume, 1f, 0f);
	}
	/// <summary>
	/// aVolume is the start volume of the fade.
	/// </summary>
	public void mPlaySound(int aID, bool aLoop, ref int aHandle, float aVolume, enFade aFade, float aFadeStep, float aFadeTime) {
		clInstance lInstance = mCreate(aID, aLoop, aVolume, 1f, 0f);
		mSetFade(lInstance, aFade, aFadeStep, aFadeTime);
		pSounds.Add(lInstance);
		aHandle = lInstance.pHandle;
	}
	/// <summary>
	/// aVolume from 0 to 1.
	/// </summary>
	public void mPlaySound(int aID, float aVolume) {
		mPlay(aID, false, aVolume, 1f, 0f);
	}
	/// <summary>
	/// aVolume from 0 to 100.
	/// </summary>
	public void mPlaySound(int aID, float aDelay, float aVolume) {
		mPlay(aID, false, aVolume / 100f, 1f, aDelay);
	}

	/// <summary>
	/// Stops every instance of the sound.
	/// </summary>
	public void mStopSound(int aID) {
		pSounds.RemoveAll(lInstance => lInstance.pID == aID);
	}
	public void mStopSound(int aID, int aHandle) {
		pSounds.RemoveAll(lInstance => (lInstance.pID == aID) && (lInstance.pHandle == aHandle));
	}

	/// <summary>
	/// A paused instance does not count as playing.
	/// </summary>
	public bool mIsSoundPlaying(int aID) {
		return pSounds.Exists(lInstance => (lInstance.pID == aID) && (!lInstance.pPaused));
	}

	public void mPauseSound(int aID, bool aPause) {
		foreach (clInstance lInstance in pSounds) {
			if (lInstance.pID == aID)
				lInstance.pPaused = aPause;
		}
	}

	public void mSetFadeOut(int aHandle, float aFadeStep, float aFadeTime) {
		clInstance lInstance = pSounds.Find(lEntry => lEntry.pHandle == aHandle);
		if (lInstance != null)
			mSetFade(lInstance, enFade.Out, aFadeStep, aFadeTime);
	}

	/// <summary>
	/// One music at a time; a new one replaces the old.
	/// </summary>
	public void mPlayMusic(int aMusicID, bool aLoop) {
		pMusic = mCreate(aMusicID, aLoop, 1f, 1f, 0f);
	}
	public bool mIsMusicPlaying() {
		return (pMusic != null);
	}
	public void mStopMusic() {
		pMusic = null;
	}
	public void mSetMusicFadeOut(float aFadeStep, float aFadeTime) {
		if (pMusic != null)
			mSetFade(pMusic, enFade.Out, aFadeStep, aFadeTime);
	}

	/// <summary>
	/// Holds every sound and the music where they are.
	/// </summary>
	public void mPause(bool aPaused) {
		pPaused = aPaused;
	}

	/// <summary>
	/// Stops every sound, loops included; the music is left to mStopMusic.
	/// </summary>
	public void mReset() {
		pSounds.Clear();
	}

	void Update() {
		if (pPaused)
			return;
		float lDeltaTime = Time.deltaTime;
		for (int i = pSounds.Count - 1; i >= 0; i--) {
			if (!mAdvance(pSounds[i], lDeltaTime))
				pSounds.RemoveAt(i);
		}
		if ((pMusic != null) && (!mAdvance(pMusic, lDeltaTime)))
			pMusic = null;
	}
}
