/*
 * Resets and toggles one physics-driven piece of the balloon, switching its Rigidbody2D between
 * kinematic and dynamic and enabling its hinge when one exists.
 */
using UnityEngine;

public class BalloonBodyPart : MonoBehaviour
{
	private Rigidbody2D rigidbody2D;
	
	private Vector3 startPosition;

	private Quaternion startRotation;

	[HideInInspector]
	public HingeJoint2D hingeJoint2D;
	
	private void Awake()
	{
		rigidbody2D = GetComponent<Rigidbody2D>();
		hingeJoint2D = GetComponent<HingeJoint2D>();
		startPosition = transform.localPosition;
		startRotation = transform.localRotation;
	}
	
	public void ResetPosition()
	{
		// Made kinematic before moving, then dynamic again, with velocities cleared so no old
		// motion carries over.
		rigidbody2D.isKinematic = true;
		transform.localPosition = startPosition;
		transform.localRotation = startRotation;
		TogglePhysics(true);
		rigidbody2D.velocity = Vector3.zero;
		rigidbody2D.angularVelocity = 0;
	}
	
	public void TogglePhysics(bool enabled)
	{
		if(hingeJoint2D != null)
		{
			hingeJoint2D.enabled = enabled;
		}
		
		rigidbody2D.isKinematic = !enabled;
	}
}
