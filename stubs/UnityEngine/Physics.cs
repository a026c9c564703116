// Stand-ins for Unity's Rigidbody and box colliders: bodies move by their velocity, boxes turned and moved with
// their transform are tested for overlap each frame (see Scene).
namespace UnityEngine
{
	public enum ForceMode
	{
		Impulse
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		/// <summary>
		/// The torque is ignored and the body never turns, unlike Unity's Rigidbody, which spins
		/// under an added torque.
		/// </summary>
		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>
		/// A collider is a trigger unless set otherwise in this stub, whereas Unity's colliders
		/// start with isTrigger false.
		/// </summary>
		public bool isTrigger = true;

		internal virtual Vector3 Center()
		{
			return transform.position;
		}

		internal virtual Vector3 HalfSize()
		{
			return Vector3.zero;
		}

		// Separating axis test of two oriented boxes
		internal bool Overlaps(Collider other)
		{
			Vector3 d = other.Center() - Center();
			Vector3 ha = HalfSize();
			Vector3 hb = other.HalfSize();
			if (d.magnitude > ha.magnitude + hb.magnitude)
			{
				return false;
			}
			Quaternion ra = transform.rotation;
			Quaternion rb = other.transform.rotation;
			Vector3[] a = { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward };
			Vector3[] b = { rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
			for (int i = 0; i < 15; i++)
			{
				Vector3 axis = i < 3 ? a[i] : i < 6 ? b[i - 3] : Vector3.Cross(a[(i - 6) / 3], b[(i - 6) % 3]);
				if (axis.sqrMagnitude < 1e-6f)
				{
					continue;
				}
				float ra1 = ha.x * Mathf.Abs(Vector3.Dot(a[0], axis)) + ha.y * Mathf.Abs(Vector3.Dot(a[1], axis)) + ha.z * Mathf.Abs(Vector3.Dot(a[2], axis));
				float rb1 = hb.x * Mathf.Abs(Vector3.Dot(b[0], axis)) + hb.y * Mathf.Abs(Vector3.Dot(b[1], axis)) + hb.z * Mathf.Abs(Vector3.Dot(b[2], axis));
				if (Mathf.Abs(Vector3.Dot(d, axis)) > ra1 + rb1)
				{
					return false;
				}
			}
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 Center()
		{
			return transform.TransformPoint(center);
		}

		internal override Vector3 HalfSize()
		{
			Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		}
	}
}
