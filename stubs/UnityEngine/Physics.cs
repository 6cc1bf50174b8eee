// Stand-in for Unity's physics (Unity itself is not rebuilt here): the floor is the plane y = 0,
// and only the members that src/ calls are here.
namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public class Collider : Component
	{
		public Bounds bounds
		{
			get { return new Bounds { extents = transform.localScale * 0.5f }; }
		}
	}

	public class CharacterController : Collider
	{
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		/// <summary>A move that would cross the floor from above stops on it.</summary>
		public void Move(Vector3 motion)
		{
			Vector3 from = transform.position;
			Vector3 to = from + motion;
			isGrounded = from.y >= 0 && to.y <= 0;
			if (isGrounded)
			{
				to.y = 0;
			}
			transform.position = to;
			velocity = (to - from) / Time.deltaTime;
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;

		public void AddForce(Vector3 force)
		{
			velocity += force / mass * Time.deltaTime;
		}
	}

	public class ControllerColliderHit
	{
		public GameObject gameObject;
	}

	public class Collision
	{
	}
}
