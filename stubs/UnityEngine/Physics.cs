// Stand-in for the Unity engine's physics (namespace UnityEngine), not a physics engine: rigidbodies move by
// their velocity, axis-aligned boxes report trigger overlaps and stop a rigidbody at solid ones. See README.md.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		static readonly bool[,] ignored = new bool[32, 32];
		static HashSet<KeyValuePair<BoxCollider, BoxCollider>> touching = new HashSet<KeyValuePair<BoxCollider, BoxCollider>>();

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = true;
		}

		internal static void Reset()
		{
			System.Array.Clear(ignored, 0, ignored.Length);
			touching.Clear();
		}

		/// <summary>
		/// Moves each rigidbody by its velocity, then looks at each pair of active boxes on layers that
		/// collide, one of them on a rigidbody: a trigger overlap that begins sends OnTriggerEnter to both
		/// objects' scripts; two solid boxes push the rigidbody's object out along the axis of least overlap.
		/// </summary>
		internal static void Simulate()
		{
			List<Rigidbody> bodies = Engine.live.OfType<Rigidbody>().Where(b => b.gameObject.activeInHierarchy).ToList();
			foreach (Rigidbody body in bodies)
				body.transform.position += body.velocity * Engine.Step;

			List<BoxCollider> boxes = Engine.live.OfType<BoxCollider>().Where(b => b.gameObject.activeInHierarchy).ToList();
			HashSet<KeyValuePair<BoxCollider, BoxCollider>> now = new HashSet<KeyValuePair<BoxCollider, BoxCollider>>();
			for (int i = 0; i < boxes.Count; i++)
			{
				BoxCollider a = boxes[i];
				Rigidbody body = a.GetComponent<Rigidbody>();
				if (body == null)
					continue;
				for (int j = 0; j < boxes.Count; j++)
				{
					BoxCollider b = boxes[j];
					if (a.gameObject == b.gameObject || (j < i && b.GetComponent<Rigidbody>() != null)
						|| ignored[a.gameObject.layer, b.gameObject.layer])
						continue;
					Vector3 overlap = Overlap(a, b);
					if (overlap.x <= 0 || overlap.y <= 0 || overlap.z <= 0)
						continue;
					if (a.isTrigger || b.isTrigger)
					{
						KeyValuePair<BoxCollider, BoxCollider> pair = new KeyValuePair<BoxCollider, BoxCollider>(a, b);
						now.Add(pair);
						if (!touching.Contains(pair))
						{
							Engine.Send(a.gameObject, "OnTriggerEnter", b);
							Engine.Send(b.gameObject, "OnTriggerEnter", a);
						}
					}
					else
					{
						PushOut(body, a.Center.y < b.Center.y ? -1 : 1, a.Center.x < b.Center.x ? -1 : 1, overlap);
					}
				}
			}
			touching = now;
		}

		// Positive on every axis where the boxes overlap; touching edges give 0.
		static Vector3 Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 ca = a.Center, cb = b.Center, ea = a.WorldExtents, eb = b.WorldExtents;
			return new Vector3(ea.x + eb.x - Mathf.Abs(ca.x - cb.x), ea.y + eb.y - Mathf.Abs(ca.y - cb.y), ea.z + eb.z - Mathf.Abs(ca.z - cb.z));
		}

		static void PushOut(Rigidbody body, float signY, float signX, Vector3 overlap)
		{
			Vector3 position = body.transform.position, velocity = body.velocity;
			if (overlap.y <= overlap.x)
			{
				position.y += signY * overlap.y;
				velocity.y = 0;
			}
			else
			{
				position.x += signX * overlap.x;
				velocity.x = 0;
			}
			body.transform.position = position;
			body.velocity = velocity;
		}
	}

	/// <summary>Mass 1, no gravity of its own: it moves by velocity each physics step.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }

		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			Vector3 force = new Vector3(x, y, z);
			velocity += mode == ForceMode.Impulse ? force : force * Engine.Step;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	/// <summary>An axis-aligned box, scaled by its object's world scale.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		public Vector3 extents
		{
			get { return size * 0.5f; }
			set { size = value * 2; }
		}

		internal Vector3 Center { get { return transform.position + Vector3.Scale(transform.lossyScale, center); } }

		internal Vector3 WorldExtents
		{
			get
			{
				Vector3 e = Vector3.Scale(transform.lossyScale, extents);
				return new Vector3(Mathf.Abs(e.x), Mathf.Abs(e.y), Mathf.Abs(e.z));
			}
		}
	}
}
