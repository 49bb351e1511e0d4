using UnityEngine;

/// <summary>
/// The camera of the menus, HUD and controls. It registers itself in clGameRefs in Awake, so it
/// must wake before any clButton.
/// </summary>
public class clMenuCamera : MonoBehaviour {

	public Camera pCamera;

	void Awake() {
		if (pCamera == null)
			pCamera = GetComponent<Camera>();
		clGameRefs.pMenuCamera = new clGenericHolder<clMenuCamera>();
		GameObject lObject = gameObject;
		clGameRefs.pMenuCamera.mAssign(ref lObject);
	}
}
