// Stand-in for Unity's 2D physics components (Rigidbody2D, Collider2D, Collision2D): holders of what is set; nothing is simulated.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float rotation { get; set; }

		public void MoveRotation(float angle) { rotation = angle; }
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

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}
}
