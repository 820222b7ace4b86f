// Stand-in of Unity's 2D physics parts; Engine moves the bodies, holds the hinges and finds the overlaps.
namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force,
		Impulse
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }

		public float angularVelocity { get; set; }

		public bool isKinematic { get; set; }

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
		}
	}

	/// <summary>
	/// While enabled, keeps its object at its connected body's position plus connectedAnchor.
	/// </summary>
	public class HingeJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }

		public Vector2 connectedAnchor { get; set; }
	}

	/// <summary>
	/// A trigger box of its RectTransform's sizeDelta around its position.
	/// </summary>
	public class Collider2D : Behaviour
	{
		internal bool Overlaps(Collider2D other)
		{
			Vector2 a = transform.position, b = other.transform.position;
			Vector2 size = ((RectTransform)transform).sizeDelta + ((RectTransform)other.transform).sizeDelta;
			return Mathf.Abs(a.x - b.x) * 2 < size.x && Mathf.Abs(a.y - b.y) * 2 < size.y;
		}
	}
}
