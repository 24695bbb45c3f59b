// Stand-in for the Unity engine (not Unity): plain 2D physics with boxes, the 3D trigger boxes
// the scripts use, and the ground query the hero uses.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		// The overlap along each axis; none where one of them is not above 0.
		internal Vector3 Overlap(Bounds o)
		{
			return new Vector3(Mathf.Min(max.x, o.max.x) - Mathf.Max(min.x, o.min.x), Mathf.Min(max.y, o.max.y) - Mathf.Max(min.y, o.min.y), Mathf.Min(max.z, o.max.z) - Mathf.Max(min.z, o.min.z));
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
		public float gravityScale = 1;
		public bool isKinematic;

		// A force over one fixed step.
		public void AddForce(Vector2 force)
		{
			velocity += force * (Time.fixedDeltaTime / mass);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		public Bounds bounds
		{
			get { return new Bounds(transform.position + (Vector3)offset, new Vector3(size.x, size.y, 0)); }
		}
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		public Bounds bounds
		{
			get { return new Bounds(transform.position + center, size); }
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();

		internal static void Clear()
		{
			touching.Clear();
		}

		static List<T> Live<T>() where T : Behaviour
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t && t.enabled)
							found.Add(t);
			return found;
		}

		// The first solid box that overlaps the area between two corners.
		public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB)
		{
			Bounds area = new Bounds((pointA + pointB) * 0.5f, new Vector3(Mathf.Abs(pointA.x - pointB.x), Mathf.Abs(pointA.y - pointB.y), 0));
			foreach (BoxCollider2D box in Live<BoxCollider2D>())
			{
				Vector3 o = box.bounds.Overlap(area);
				// Trigger boxes are skipped; Unity's query also returns triggers while
				// Physics2D.queriesHitTriggers is on, its default.
				if (!box.isTrigger && o.x > 0 && o.y > 0)
					return box;
			}
			return null;
		}

		// Each active body falls, moves, and is pushed out of the solid boxes it overlaps along
		// the shallower side; trigger overlaps that begin or end send their messages to both objects.
		internal static void Step()
		{
			List<BoxCollider2D> boxes = Live<BoxCollider2D>();
			List<BoxCollider> boxes3D = Live<BoxCollider>();
			HashSet<(Component, Component)> now = new HashSet<(Component, Component)>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body == null || !go.activeInHierarchy)
					continue;
				float dt = Time.fixedDeltaTime;
				if (!body.isKinematic)
					body.velocity += gravity * (body.gravityScale * dt);
				go.transform.position += (Vector3)(body.velocity * dt);
				foreach (BoxCollider2D own in boxes)
				{
					if (own.gameObject != go || own.isTrigger)
						continue;
					foreach (BoxCollider2D other in boxes)
					{
						Bounds b = own.bounds;
						Vector3 o = b.Overlap(other.bounds);
						if (other.gameObject == go || o.x <= 0 || o.y <= 0)
							continue;
						// Solid contacts send no OnCollisionEnter2D or other collision messages
						// here, unlike Unity.
						if (other.isTrigger)
							now.Add((own, other));
						else if (!body.isKinematic && other.GetComponent<Rigidbody2D>() == null)
						{
							Vector3 away = other.bounds.center;
							if (o.x < o.y)
							{
								float side = b.center.x < away.x ? -o.x : o.x;
								go.transform.position += new Vector3(side, 0, 0);
								if (body.velocity.x * side < 0)
									body.velocity.x = 0;
							}
							else
							{
								float side = b.center.y < away.y ? -o.y : o.y;
								go.transform.position += new Vector3(0, side, 0);
								if (body.velocity.y * side < 0)
									body.velocity.y = 0;
							}
						}
					}
				}
				foreach (BoxCollider own in boxes3D)
					if (own.gameObject == go)
						foreach (BoxCollider other in boxes3D)
						{
							Vector3 o = own.bounds.Overlap(other.bounds);
							if (other.gameObject != go && other.isTrigger && o.x > 0 && o.y > 0 && o.z > 0)
								now.Add((own, other));
						}
			}
			foreach ((Component, Component) pair in now)
				if (!touching.Contains(pair))
					Tell(pair, pair.Item1 is Collider ? "OnTriggerEnter" : "OnTriggerEnter2D");
			foreach ((Component, Component) pair in touching)
				if (!now.Contains(pair) && pair.Item1 is Collider2D && pair.Item1 && pair.Item2)
					Tell(pair, "OnTriggerExit2D");
			touching = now;
		}

		static void Tell((Component, Component) pair, string message)
		{
			pair.Item1.gameObject.Send(message, pair.Item2);
			pair.Item2.gameObject.Send(message, pair.Item1);
		}
	}
}
