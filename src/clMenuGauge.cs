/*
 * Scales a sprite along x or y to show a value from 0 to 1, mapped linearly from scaleEmpty to
 * scaleFull. Only SetValue clamps the value and applies it, so writing the public field alone
 * leaves the sprite unchanged.
 */
using UnityEngine;

public class clMenuGauge : MonoBehaviour
{
	#region ENUMERATIONS:
	public enum GAUGE_TYPE
	{
		HORIZONTAL,
		VERTICAL
	}
	#endregion

	#region PUBLIC:
	public GameObject target;
	public GAUGE_TYPE gaugeType;
	public float value;
	public float scaleEmpty;
	public float scaleFull = 1.0f;
	#endregion
	
	#region PRIVATE:
	private SpriteRenderer sprite;
	#endregion

	#region DEBUG:
	public bool debugPingPongValue;
	#endregion

	void Awake()
	{
		sprite = target == null ? this.gameObject.GetComponent<SpriteRenderer>() : target.GetComponent<SpriteRenderer>();
		if(sprite == null)
		{
			Debug.Log ("ERROR: No target sprite assigned, or the gameobject does not have a sprite renderer component!");
		}
	}
	
	private void UpdateGauge()
	{
		// For example, scaleEmpty 0, scaleFull 1 and value 0.25 give a scale of 0.25 on the gauge
		// axis, and the other axes are left untouched.
		float newScale = Mathf.Lerp(scaleEmpty, scaleFull, value);
		if (gaugeType == GAUGE_TYPE.HORIZONTAL)
		{
			sprite.transform.localScale = new Vector3(newScale, sprite.transform.localScale.y, sprite.transform.localScale.z);
		}
		else
		{
			sprite.transform.localScale = new Vector3(sprite.transform.localScale.x, newScale, sprite.transform.localScale.z);
		}
	}

	public void SetValue(float val)
	{
		if (val > 1) { value = 1f; }
		else if (val < 0) { value = 0f; }
		else { value = val; }

		UpdateGauge();
	}
}
