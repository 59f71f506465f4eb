// Stand-in for the engine's physics (UnityEngine): a plain step with gravity, velocity, forces,
// kinematic bodies, axis-aligned sphere and box colliders, triggers, ignored pairs, overlap queries
// and fixed joints, calling the collision and trigger messages of the scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		internal Vector3 force;

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: force += f / mass; break;
				case ForceMode.Acceleration: force += f; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				case ForceMode.VelocityChange: velocity += f; break;
			}
		}

		/// <summary>
		/// AddTorque divides by mass rather than by the inertia tensor, and Step never turns a body
		/// by its angularVelocity. In Unity, torque actually rotates the body.
		/// </summary>
		public void AddTorque(Vector3 torque) => angularVelocity += torque * Time.fixedDeltaTime / mass;
	}

	public class Collider : Component
	{
		bool isEnabled = true;
		public bool enabled { get => isEnabled; set => isEnabled = value; }
		public bool isTrigger;
		public Vector3 center;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parentT)
					if (t.gameObject.rigidbody) return t.gameObject.rigidbody;
				return null;
			}
		}
		internal bool Live => !destroyed && isEnabled && gameObject.active;
		internal Vector3 Center => transform.TransformPoint(center);
		internal virtual Vector3 HalfSize => Vector3.zero;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override Vector3 HalfSize => Vector3.one * WorldRadius;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		/// <summary>
		/// The half size ignores the transform's rotation, so boxes here stay lined up with the
		/// world axes. Unity's box colliders turn with their object.
		/// </summary>
		internal override Vector3 HalfSize { get { var s = Vector3.Scale(transform.lossyScale, size) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		internal Vector3 offset;
		internal bool linked;

		/// <summary>Holds the connected body at the place it had, relative to the anchor, when joined.</summary>
		internal void Hold()
		{
			if (!connectedBody || !gameObject.active) return;
			var a = transform.TransformPoint(anchor);
			if (!linked) { offset = connectedBody.transform.position - a; linked = true; }
			// Only the position is held, and the connected body is moved there outright while its
			// rotation stays free. A Unity FixedJoint also locks rotation and lets both bodies
			// pull on each other.
			connectedBody.transform.position = a + offset;
			connectedBody.velocity = gameObject.rigidbody && !gameObject.rigidbody.isKinematic ? gameObject.rigidbody.velocity : Vector3.zero;
		}
	}

	public class FixedJoint : Joint { }

	public static class Physics
	{
		const float Skin = 0.001f;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> triggering = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
			Colliders(EngineHost.AllObjects()).Where(c => ((1 << c.gameObject.layer) & layerMask) != 0 && Penetration(position, radius, c, out _, out _) >= 0).ToArray();

		static List<Collider> Colliders(IEnumerable<Object> all) => all.OfType<Collider>().Where(c => c.Live).ToList();

		internal static void Step(float dt)
		{
			var all = EngineHost.AllObjects();
			var colliders = Colliders(all);
			var bodies = all.OfType<Rigidbody>().Where(b => b.gameObject.active).ToList();
			foreach (var b in bodies.Where(b => !b.isKinematic))
			{
				if (b.useGravity) b.velocity += gravity * dt;
				b.velocity += b.force * dt;
				b.velocity *= Math.Max(0, 1 - b.drag * dt);
				b.transform.position += b.velocity * dt;
			}
			foreach (var b in bodies) b.force = Vector3.zero;
			foreach (var j in all.OfType<Joint>().ToList()) j.Hold();

			var nowTouching = new HashSet<(Collider, Collider)>();
			var nowTriggering = new HashSet<(Collider, Collider)>();
			var events = new List<Action>();
			var contacts = new List<(Collider a, Collider c, float depth)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int k = i + 1; k < colliders.Count; k++)
				{
					var a = colliders[i]; var c = colliders[k];
					var ra = a.attachedRigidbody; var rc = c.attachedRigidbody;
					bool aMoves = ra && !ra.isKinematic, cMoves = rc && !rc.isKinematic;
					if (ra == rc && ra) continue;
					if (ignored.Contains((a, c))) continue;
					if (a.isTrigger || c.isTrigger)
					{
						if ((ra || rc) && Overlap(a, c, out _, out _) > 0) nowTriggering.Add((a, c));
						continue;
					}
					if (!aMoves && !cMoves) continue;
					if (!aMoves) (a, c) = (c, a);
					float depth = Overlap(a, c, out _, out _);
					if (depth >= -Skin) contacts.Add((a, c, depth));
				}
			// The deepest contacts are resolved first; a shallower one may then be gone.
			foreach (var (a, c, _) in contacts.OrderByDescending(x => x.depth))
			{
				var ra = a.attachedRigidbody; var rc = c.attachedRigidbody;
				bool cMoves = rc && !rc.isKinematic;
				float depth = Overlap(a, c, out var normal, out var point);
				if (depth < -Skin) continue;
				var relative = ra.velocity - (rc ? rc.velocity : Vector3.zero);
				if (depth > 0)
				{
					var push = cMoves ? normal * (depth * 0.5f) : normal * depth;
					ra.transform.position += push;
					if (cMoves) rc.transform.position -= push;
					float into = Vector3.Dot(relative, normal);
					if (into < 0)
					{
						ra.velocity -= normal * (cMoves ? into * 0.5f : into);
						if (cMoves) rc.velocity += normal * (into * 0.5f);
					}
				}
				var key = (a, c);
				nowTouching.Add(key);
				string msg = touching.Contains(key) || touching.Contains((c, a)) ? "OnCollisionStay" : "OnCollisionEnter";
				var forA = new Collision { collider = c, rigidbody = rc, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
				var forC = new Collision { collider = a, rigidbody = ra, contacts = new[] { new ContactPoint { point = point, normal = normal * -1 } } };
				events.Add(() => { Send(a, msg, forA); Send(c, msg, forC); });
			}
			foreach (var (a, c) in touching.Where(p => !nowTouching.Contains(p) && !nowTouching.Contains((p.Item2, p.Item1))).ToList())
				events.Add(() =>
				{
					Send(a, "OnCollisionExit", new Collision { collider = c, rigidbody = c.attachedRigidbody, contacts = new ContactPoint[0] });
					Send(c, "OnCollisionExit", new Collision { collider = a, rigidbody = a.attachedRigidbody, contacts = new ContactPoint[0] });
				});
			foreach (var (a, c) in nowTriggering.Where(p => !triggering.Contains(p)))
				events.Add(() => { Send(a, "OnTriggerEnter", c); Send(c, "OnTriggerEnter", a); });
			foreach (var (a, c) in triggering.Where(p => !nowTriggering.Contains(p)).ToList())
				events.Add(() => { Send(a, "OnTriggerExit", c); Send(c, "OnTriggerExit", a); });
			touching = nowTouching;
			triggering = nowTriggering;
			foreach (var e in events) e();
		}

		/// <summary>Sends a message to the collider's object and, when it differs, to its body's object.</summary>
		static void Send(Collider to, string message, object arg)
		{
			if (!to) return;
			var targets = new List<GameObject> { to.gameObject };
			var body = to.attachedRigidbody;
			if (body && body.gameObject != to.gameObject) targets.Add(body.gameObject);
			// A disabled script gets no message here. Unity still sends collision and trigger
			// messages to disabled scripts.
			foreach (var go in targets)
				foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
					if (b.awoken && b.enabled && go.active && !b.destroyed) b.Call(message, arg);
		}

		/// <summary>Depth of overlap of a into c (negative when apart), the normal pushing a out of c and a contact point.</summary>
		static float Overlap(Collider a, Collider c, out Vector3 normal, out Vector3 point)
		{
			if (a is SphereCollider sa)
				return Penetration(a.Center, sa.WorldRadius, c, out normal, out point);
			if (c is SphereCollider sc)
			{
				float d = Penetration(c.Center, sc.WorldRadius, a, out normal, out point);
				normal = normal * -1;
				return d;
			}
			return BoxBox(a.Center, a.HalfSize, c.Center, c.HalfSize, out normal, out point);
		}

		static float Penetration(Vector3 p, float r, Collider c, out Vector3 normal, out Vector3 point)
		{
			if (c is SphereCollider s)
			{
				var d = p - c.Center;
				float dist = d.magnitude;
				normal = dist > 1e-5f ? d / dist : Vector3.up;
				point = c.Center + normal * s.WorldRadius;
				return r + s.WorldRadius - dist;
			}
			var h = c.HalfSize; var o = c.Center;
			var closest = new Vector3(Mathf.Clamp(p.x, o.x - h.x, o.x + h.x), Mathf.Clamp(p.y, o.y - h.y, o.y + h.y), Mathf.Clamp(p.z, o.z - h.z, o.z + h.z));
			var diff = p - closest;
			float len = diff.magnitude;
			if (len > 1e-5f) { normal = diff / len; point = closest; return r - len; }
			return BoxBox(p, Vector3.one * r, o, h, out normal, out point);
		}

		static float BoxBox(Vector3 pa, Vector3 ha, Vector3 pc, Vector3 hc, out Vector3 normal, out Vector3 point)
		{
			var d = pa - pc;
			float ox = ha.x + hc.x - Math.Abs(d.x), oy = ha.y + hc.y - Math.Abs(d.y), oz = ha.z + hc.z - Math.Abs(d.z);
			float depth = Math.Min(ox, Math.Min(oy, oz));
			if (depth == oy) normal = new Vector3(0, d.y >= 0 ? 1 : -1, 0);
			else if (depth == ox) normal = new Vector3(d.x >= 0 ? 1 : -1, 0, 0);
			else normal = new Vector3(0, 0, d.z >= 0 ? 1 : -1);
			point = pa - Vector3.Scale(normal, ha);
			return depth;
		}
	}
}
