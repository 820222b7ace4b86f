/*
 * Swings the object's z rotation around its starting angle by sampling an animation curve over
 * time.
 */
using UnityEngine;

public class BalloonRotation : MonoBehaviour
{
	[HideInInspector]
	public float distanceMultiplier = 1;

	[SerializeField]
	private AnimationCurve curve;
	
	[SerializeField]
	private float curveTime;
	
	[SerializeField]
	private float speed;
	
	[SerializeField]
	private float distance;

	private Vector3 startingRotation;
	
	private void Start ()
	{
		startingRotation = transform.rotation.eulerAngles;
	}

	private void Update ()
	{
		curveTime += Time.deltaTime * speed;
		float result = curve.Evaluate(curveTime);

		Vector3 rotation = transform.rotation.eulerAngles;
		// X and y are kept; z is the start plus curve times distance times multiplier, so curve
		// 0.5 and distance 10 give start plus 5 degrees.
		rotation.z = startingRotation.z + result * (distance * distanceMultiplier);
		transform.rotation = Quaternion.Euler(rotation);
	}
}
