/*
 * Plays a walk animation when the popup starts and tags button A's press with this popup's id for
 * the manager.
 */
using UnityEngine;

public class clPopupTutorial : clPopup
{
	public clMenuTouchComponent buttonA;
	public Animator pZombieAnimator;
	
	/// <summary>
	/// The state hash is computed once per instance from the full layer-qualified state name.
	/// </summary>
	private readonly int cANIM_STATE_WALK = Animator.StringToHash("Base Layer.Zombie_Walk");

	void Start (){
		pZombieAnimator.Play(cANIM_STATE_WALK);
	}
	
	public override void SetButtonANotification(string notificationName)
	{
		buttonA.touchUpNotification = notificationName;
		buttonA.touchNotificationHash = "" + popupID;
	}
}
