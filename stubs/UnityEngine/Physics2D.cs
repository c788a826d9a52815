// Stand-in for Unity's 2D physics components (Rigidbody2D, Collider2D, Collision2D): holders of what is set; nothing is simulated.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
	}

	public struct ContactPoint2D
	{
		public Collider2D collider { get; set; }
		public Collider2D otherCollider { get; set; }
	}

	public class Collision2D
	{
		public Collider2D collider { get; set; }
		public ContactPoint2D[] contacts { get; set; }
		public Vector2 relativeVelocity { get; set; }
	}
}
