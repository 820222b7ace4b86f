/*
 * Pushes the character sideways away from any enemy it touches with one impulse.
 */
using UnityEngine;

public class CharacterShaker : MonoBehaviour
{
	[SerializeField]
	private float force;

	private Rigidbody2D rigidbody2D;
	// Use this for initialization
	private void Start ()
	{
		rigidbody2D = GetComponent<Rigidbody2D>();
	}

	private void OnTriggerEnter2D(Collider2D target)
	{
		if(target.tag == "Enemy")
		{
			// Mathf.Sign returns 1 for zero, so an enemy directly above or below pushes to the
			// right.
			float side = Mathf.Sign(transform.position.x - target.transform.position.x);
			rigidbody2D.AddForce(new Vector2(side * force, 0), ForceMode2D.Impulse);
		}
	}
}
