/*
 * Moves an item from below the floor up to its resting height over 0.25 s, then enables its
 * collider and shadow. Its mesh spins about y for as long as the item is enabled. mDefaults starts
 * the sequence and plays a fade-in sound.
 */
using UnityEngine;
using System;

public class clAmmo_C : clAmmo 
{
	public BoxCollider pCollider;
	public Transform pShadow;
	public Transform pMesh;
	
	const float cDEFAULT_POS_Y = 0.34f;
	const float cSTART_POS_Y = -1.75f;
	
	float pAngle;
	stMove pMove;
	
	// Public //////////////////////////////////////////////////////////////////////
	
	public override void mDefaults(int aType, int aID, float aPosX, enSide aSide, enDirection aDirection, int aBehavior) 
	{
		pType = aType;
		pID = aID;
		
		pTransform.position = new Vector3(aPosX, cSTART_POS_Y, 2.0f);
		pMesh.localRotation = Quaternion.Euler(0, 0, 45.0f);
		
		pCollider.enabled = false;
		pShadow.gameObject.SetActive(false);
		
		// Resets every value mMove and mRotate read, so a repeat call restarts the rise from the
		// bottom.
		pMove.pEnabled = true;
		pMove.pTime = 0.0f;
		pAngle = 0.0f;
		
		// Pitch varies from 0.9 to 1.1 on each call.
		float lPitch = UnityEngine.Random.Range(0.9f, 1.1f);
		clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_ITEM_FADEIN, false, lPitch);
		
		pEnabled = true;
	}
	
	// Private /////////////////////////////////////////////////////////////////////
	
	void mMove()
	{
		if(!pMove.pEnabled) return;
		pMove.pTime += Time.deltaTime;
		float lTime = pMove.pTime / 0.25f;
		float lValueY = Mathf.SmoothStep(cSTART_POS_Y, cDEFAULT_POS_Y, lTime);
		pTransform.position = new Vector3(pTransform.position.x, lValueY, pTransform.position.z);
		if(lTime >= 1)
		{
			pMove.pEnabled = false;
			pCollider.enabled = true;
			pShadow.gameObject.SetActive(true);
		}
	}
	
	void mRotate()
	{
		pAngle += 180.0f * Time.deltaTime;
		pMesh.localRotation = Quaternion.Euler(0, pAngle, 45);
	}
	
	// Base ////////////////////////////////////////////////////////////////////////
	
	void Update()
	{
		// mWarmUp runs every frame, even before mDefaults has set pEnabled.
		mWarmUp();
		
		if(pEnabled)
		{
			mMove();
			mRotate();
		}
	}
	
	// Embedded Structures /////////////////////////////////////////////////////////
	
	struct stMove
	{
		public bool pEnabled;
		public float pTime;
	}
}
