// Stand-in for Unity's 2D physics (UnityEngine): bodies keep their state but are not simulated; the
// player reports contacts and moves bodies.
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		public float mass = 1, inertia = 1;
		public RigidbodyConstraints2D constraints;

		public float rotation
		{
			get => transform.rotation.eulerAngles.z;
			set => transform.rotation = Quaternion.Euler(0, 0, value);
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (!isKinematic) velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
		}

		public void AddTorque(float torque)
		{
			if (!isKinematic) angularVelocity += torque / inertia * Time.fixedDeltaTime * Mathf.Rad2Deg;
		}
	}

	/// <summary>A box of size around the object, used for picking.</summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 size = new Vector2(1, 1);
	}

	public class PolygonCollider2D : Collider2D { }

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		/// <summary>The enabled colliders whose box holds the origin.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) => Engine.Objects()
			.SelectMany(o => o.GetComponents<Collider2D>())
			.Where(c => c.enabled && Mathf.Abs(origin.x - c.transform.position.x) <= c.size.x / 2 && Mathf.Abs(origin.y - c.transform.position.y) <= c.size.y / 2)
			.Select(c => new RaycastHit2D { collider = c }).ToArray();
	}

	public class PointEffector2D : Behaviour
	{
		public float forceMagnitude;
	}

	public struct JointMotor2D
	{
		public float motorSpeed;
		public override string ToString() => "motorSpeed " + motorSpeed;
	}

	public class HingeJoint2D : Behaviour
	{
		public JointMotor2D motor;
		public bool useMotor;
	}

	public class WheelJoint2D : HingeJoint2D { }
}
