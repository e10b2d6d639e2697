// Stand-in for the Unity engine's physics module (UnityEngine.PhysicsModule): bodies and colliders hold
// their values; nothing is simulated, the host delivers trigger and collision messages.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public float angularDrag = 0.05f;
		public float mass = 1f;
		public bool isKinematic;
		public bool freezeRotation;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
	}

	public class Collision
	{
		public Collider collider;

		public Collision(Collider collider)
		{
			this.collider = collider;
		}

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}

		public Transform transform
		{
			get { return collider.transform; }
		}
	}
}
