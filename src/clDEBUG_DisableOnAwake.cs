using UnityEngine;

/// <summary>
/// Disable all this script's gameobjects in the awake method. 
/// For development purpose only
/// </summary>
public class clDEBUG_DisableOnAwake : MonoBehaviour 
{
	/// <summary>
	/// Deactivates its own GameObject as soon as it wakes, so the object never shows at runtime.
	/// </summary>
	void Awake()
	{
		gameObject.SetActive(false);
	}
}
