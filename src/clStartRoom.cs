/*
 * Runs a start-screen character. Start poses the animator and computes the right screen limit.
 * mRun switches the state to Action, and Update then moves the character right each frame until it
 * passes that limit, after which the state stays Done. Until mRun is called the state stays Null
 * and Update does nothing.
 */
using UnityEngine;
using System;

public class clStartRoom : MonoBehaviour
{
	enum enPrgCtrl
	{
		Null,
		Idle,
		Action,
		Done,
	}
	const string cCHARACTER_ANIM_PARAMETER_RUN = "Speed_f";
	const string cCHARACTER_ANIM_PARAMETER_WEAPON_TYPE = "WeaponType_int";
	const string cCHARACTER_ANIM_PARAMETER_BODY_HORIZONTAL = "Body_Horizontal_f";
	const string cCHARACTER_ANIM_PARAMETER_BODY_VERTICAL = "Body_Vertical_f";
	const string cCHARACTER_ANIM_PARAMETER_HEAD_HORIZONTAL = "Head_Horizontal_f";
	const string cCHARACTER_ANIM_PARAMETER_HEAD_VERTICAL = "Head_Vertical_f";

	enPrgCtrl pPrgCtrl;
	float pScreenLimitX;

	public Transform pTransform;
	public Animator pAnimator;

	void mIdle()
	{

	}
	void mAction()
	{
		// The character moves 6 units per second. The run parameter gets ten times the per-frame
		// step, which is 1 at 60 fps, so its value changes with frame rate.
		float lMove = 6f * Time.deltaTime;

		pTransform.localPosition = new Vector3(pTransform.localPosition.x + lMove,pTransform.localPosition.y,pTransform.localPosition.z);

		if(pTransform.position.x >= pScreenLimitX)
		{
			pPrgCtrl = enPrgCtrl.Done;
		}

		pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_RUN,lMove * 10);
	}
	public void mRun()
	{
		pTransform.localScale = new Vector3(1f,1f,1f);
		pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_RUN,1f);
		pPrgCtrl = enPrgCtrl.Action;
	}
	void Start ()
	{
		// The limit is one unit past half the camera view width; mAction ends once the character's
		// world x reaches it.
		pScreenLimitX = clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2f + 1f;

		pAnimator.speed = 2f;

		pAnimator.SetInteger(cCHARACTER_ANIM_PARAMETER_WEAPON_TYPE,2);
		pAnimator.SetFloat(cCHARACTER_ANIM_PARAMETER_BODY_HORIZONTAL,0.2f);
	}
	void Update ()
	{
		switch(pPrgCtrl)
		{
			case enPrgCtrl.Idle:
				mIdle();
			break;
			case enPrgCtrl.Action:
				mAction();
			break;
			case enPrgCtrl.Done:
			break;
		}
	}
}
