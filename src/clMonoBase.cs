/*
 * Base component for game objects. It holds a type and id, a cached transform and movement fields,
 * and empty virtual mDefaults, mReset and mTriggerEnter hooks for subclasses to override.
 */
using UnityEngine;

public class clMonoBase : MonoBehaviour {

	public enum enDirection {
		Null,
		Left,
		Right
	};
	public enum enSide {
		Null,
		Left,
		Right
	};

	/// <summary>
	/// Static and shared by every subclass; the loader sets it once booting finishes.
	/// </summary>
	public static bool pWarmUpDone = false;
	[HideInInspector]public int pID;
	[HideInInspector]public int pType;
	public Transform pParticles;

	protected bool pWarmUp;
	protected bool pEnabled;
	protected Transform pTransform;
	protected float pDeltaTime;
	protected enDirection pDirection;
	protected enSide pSide;
	protected int pBehavior;
	
	public virtual void mDefaults(int aType, int aID) {}
	public virtual void mDefaults(int aType, int aID, Vector3 aPosition) {}
	public virtual void mDefaults(int aType, int aID, Vector3 aPosition, Vector3 aRotation) {}
	public virtual void mDefaults(int aType, int aID, Vector3 aPosition, Quaternion aRotation, enSide aSide, enDirection aDirection) {}
	public virtual void mDefaults(int aType, int aID, float aPosX,  enSide aSide, enDirection aDirection, int aBehavior) {}
	public virtual void mDefaults(int aType, int aID, Vector3 aPosition, enSide aSide, enDirection aDirection, int aBehavior) {}
	public virtual void mReset() {}
	public virtual void mTriggerEnter(Collider aOther) {}
	
	/// <summary>
	/// Before warm-up is done, the first call on each instance deactivates its object. Later calls,
	/// and any call after warm-up, do nothing.
	/// </summary>
	protected void mWarmUp() {
		if (clMonoBase.pWarmUpDone) return;
		if (!pWarmUp) {
			pWarmUp = true;
			gameObject.SetActive(false);
		}
	}
	
	public virtual void Awake() {
		pTransform = transform;
	}
	
	public void mEnabled(bool aEnabled) {
		pEnabled = aEnabled;
	}
}
