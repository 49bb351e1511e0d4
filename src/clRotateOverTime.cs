/*
 * Spins the object at rotationVector degrees per second from its starting angles, with the
 * direction optionally reversed at random once in Start.
 */
using UnityEngine;

public class clRotateOverTime : MonoBehaviour
{
	public Vector3 rotationVector;
	public bool randomDirection;
		
	
	private Vector3 initialRotation;
	private float rotationDirection;
	
	
	
	void Start ()
	{
		initialRotation = transform.eulerAngles;
		if(randomDirection)
		{
			rotationDirection = Random.Range(0,2)==0 ? 1 : -1;
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(!randomDirection)
		{
        	// Angles come from total time, not accumulated deltas: with rotationVector (0,90,0),
        	// at Time.time = 2 the y angle is the initial y plus 180.
        	transform.rotation = Quaternion.Euler(initialRotation + rotationVector * Time.time);
		}
		else
		{
        	transform.rotation = Quaternion.Euler(initialRotation + rotationVector * Time.time * rotationDirection);			
		}
    }
}
