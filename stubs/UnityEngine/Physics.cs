// Stand-in for the Unity engine: plain box physics (colliders, rigidbodies, casts, wheel colliders,
// character controller) and the nav-mesh agent. Every collider is an axis-aligned box.
using System.Collections.Generic;

namespace UnityEngine
{
	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	public class Collider : Component
	{
		bool on = true;
		public bool enabled { get { return this.on; } set { this.on = value; if (!value) this.SwitchedOff(); } }
		internal virtual void SwitchedOff() { }
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = this.transform; (object)t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r)
						return r;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				Vector3 min, max;
				this.WorldBox(out min, out max);
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		// The world box that holds the collider's (scaled, rotated) local box.
		internal void WorldBox(out Vector3 min, out Vector3 max)
		{
			Transform t = this.transform;
			Vector3 s = t.lossyScale, size = this.LocalSize;
			Vector3 h = new Vector3(Mathf.Abs(s.x * size.x), Mathf.Abs(s.y * size.y), Mathf.Abs(s.z * size.z)) * 0.5f;
			Quaternion r = t.rotation;
			Vector3 ex = r * Vector3.right, ey = r * Vector3.up, ez = r * Vector3.forward;
			Vector3 e = new Vector3(
				Mathf.Abs(ex.x) * h.x + Mathf.Abs(ey.x) * h.y + Mathf.Abs(ez.x) * h.z,
				Mathf.Abs(ex.y) * h.x + Mathf.Abs(ey.y) * h.y + Mathf.Abs(ez.y) * h.z,
				Mathf.Abs(ex.z) * h.x + Mathf.Abs(ey.z) * h.y + Mathf.Abs(ez.z) * h.z);
			Vector3 c = t.TransformPoint(this.LocalCenter);
			min = c - e;
			max = c + e;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter { get { return this.center; } }
		internal override Vector3 LocalSize { get { return this.size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Vector3 LocalCenter { get { return this.center; } }
		internal override Vector3 LocalSize { get { return Vector3.one * (2f * this.radius); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;

		internal override Vector3 LocalCenter { get { return this.center; } }
		internal override Vector3 LocalSize { get { return new Vector3(2f * this.radius, Mathf.Max(this.height, 2f * this.radius), 2f * this.radius); } }
	}

	/// <summary>
	/// The mesh is never read, so this collider is the default unit cube (centre zero, size one)
	/// scaled and turned by its transform, unlike Unity, which collides with the assigned mesh.
	/// </summary>
	public class MeshCollider : Collider
	{
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;

		// Forces added since the last step, as an acceleration.
		internal Vector3 pendingAcceleration;
		// The velocity of the last step before contacts changed it (for Collision.relativeVelocity).
		internal Vector3 stepVelocity;

		public void AddForce(Vector3 force)
		{
			this.pendingAcceleration += force / this.mass;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Rigidbody rigidbody { get { return this.collider ? this.collider.attachedRigidbody : null; } }

		public Transform transform
		{
			get
			{
				if (!this.collider)
					return null;
				Rigidbody r = this.collider.attachedRigidbody;
				return r ? r.transform : this.collider.transform;
			}
		}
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
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;

		public GameObject gameObject { get { return this.rigidbody ? this.rigidbody.gameObject : this.collider.gameObject; } }
		public Transform transform { get { return this.rigidbody ? this.rigidbody.transform : this.collider.transform; } }
	}

	public struct WheelHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float forwardSlip;
		public float sidewaysSlip;
		public Collider collider;
	}

	// Acts through a ray down from its centre; it is not a box for casts or contacts.
	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float suspensionDistance = 0.3f;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;

		internal float groundDistance = float.PositiveInfinity;
		internal WheelHit groundHit;
		internal bool grounded;
		internal float spin;

		public bool isGrounded { get { return this.grounded; } }

		internal override Vector3 LocalSize { get { return Vector3.one * (2f * this.radius); } }

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = this.grounded ? this.groundHit : new WheelHit();
			return this.grounded;
		}

		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			// The pose is the transform's own position, with no drop for suspension travel, unlike
			// Unity, which places the wheel where its suspension holds it against the ground.
			pos = this.transform.position;
			quat = this.transform.rotation * Quaternion.Euler(this.spin, this.steerAngle, 0f);
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float height = 2f;
		public float radius = 0.5f;

		internal bool grounded;
		internal Vector3 lastVelocity;
		float fallSpeed;

		public bool isGrounded { get { return this.grounded; } }
		public Vector3 velocity { get { return this.lastVelocity; } }

		// Switched off, it touches nothing: it is grounded again only when a move of its own finds ground.
		internal override void SwitchedOff() { this.grounded = false; }

		internal override Vector3 LocalCenter { get { return this.center; } }
		internal override Vector3 LocalSize { get { return new Vector3(2f * this.radius, Mathf.Max(this.height, 2f * this.radius), 2f * this.radius); } }

		// Moves by motion; it does not sink below the ground under it, and steps up onto it.
		public void Move(Vector3 motion)
		{
			if (!this.enabled || !this.gameObject.activeInHierarchy)
				return;
			Transform t = this.transform;
			Vector3 before = t.position;
			// The sideways part of motion is applied with no check, so the controller passes
			// through walls and other boxes, unlike Unity, which stops it and slides it along
			// them. There is also no stepOffset or slope limit: any ground whose top is below the
			// box centre lifts it up.
			t.position = before + new Vector3(motion.x, 0f, motion.z);
			Vector3 min, max;
			this.WorldBox(out min, out max);
			Vector3 c = (min + max) * 0.5f;
			float dy = motion.y;
			float gap = float.PositiveInfinity;
			RaycastHit hit;
			if (Physics.Cast(PhysicsWorld.Colliders(), c, Vector3.down, 0f, float.PositiveInfinity, -5, false, PhysicsWorld.Owner(this), out hit))
			{
				float bottom = min.y;
				dy = Mathf.Max(motion.y, hit.point.y - bottom);
				gap = bottom + dy - hit.point.y;
			}
			t.position += new Vector3(0f, dy, 0f);
			this.grounded = gap <= 0.08f;
			if (Time.deltaTime > 0f)
				this.lastVelocity = (t.position - before) / Time.deltaTime;
		}

		// Moves at speed (its y ignored) and falls with gravity while not grounded.
		public bool SimpleMove(Vector3 speed)
		{
			float dt = Time.deltaTime;
			this.fallSpeed = this.grounded ? 0f : this.fallSpeed + Physics.gravity.y * dt;
			this.Move(new Vector3(speed.x * dt, this.fallSpeed * dt, speed.z * dt));
			return this.grounded;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// The layer collision settings: for each layer, the layers its boxes do not meet.
		static readonly int[] ignoredLayers = new int[32];

		/// <summary>
		/// There is no ignore flag, so a pair of layers set here stays apart for good, unlike
		/// Unity, where passing false as the third argument lets the layers meet again.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			ignoredLayers[layer1] |= 1 << layer2;
			ignoredLayers[layer2] |= 1 << layer1;
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return (ignoredLayers[layer1] & (1 << layer2)) != 0;
		}

		// Layer mask -5 is every layer but "Ignore Raycast", as Unity's default.
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -5)
		{
			RaycastHit hit;
			return Cast(PhysicsWorld.Colliders(), origin, direction, 0f, maxDistance, layerMask, true, null, out hit);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
		{
			return Cast(PhysicsWorld.Colliders(), ray.origin, ray.direction, 0f, maxDistance, layerMask, true, null, out hitInfo);
		}

		// A thick ray from the middle of the capsule, reaching as far as its front end sweeps.
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
		{
			Vector3 d = direction.normalized;
			float ahead = Mathf.Abs(Vector3.Dot(point2 - point1, d)) * 0.5f;
			bool found = Cast(PhysicsWorld.Colliders(), (point1 + point2) * 0.5f, d, radius, maxDistance + ahead, layerMask, true, null, out hitInfo);
			hitInfo.distance = Mathf.Max(0f, hitInfo.distance - ahead);
			return found;
		}

		// Nearest box hit by the ray (boxes grown by inflate). Boxes holding the origin are not hit,
		// as in Unity; nor are colliders under ignore.
		internal static bool Cast(List<Collider> colliders, Vector3 origin, Vector3 direction, float inflate, float maxDistance, int layerMask, bool triggers, Transform ignore, out RaycastHit hit)
		{
			hit = new RaycastHit();
			if (direction.sqrMagnitude == 0f)
				return false;
			Vector3 dir = direction.normalized;
			Vector3 grow = new Vector3(inflate, inflate, inflate);
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in colliders)
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !triggers))
					continue;
				if ((object)ignore != null && PhysicsWorld.IsUnder(c.transform, ignore))
					continue;
				Vector3 min, max;
				c.WorldBox(out min, out max);
				Vector3 lo = min - grow, hi = max + grow;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int axis = 0;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = PhysicsWorld.Axis(origin, i), d = PhysicsWorld.Axis(dir, i);
					float a = PhysicsWorld.Axis(lo, i), b = PhysicsWorld.Axis(hi, i);
					if (Mathf.Abs(d) < 1e-8f)
					{
						miss = o < a || o > b;
						continue;
					}
					float t1 = (a - o) / d, t2 = (b - o) / d;
					if (t1 > t2)
					{
						float s = t1;
						t1 = t2;
						t2 = s;
					}
					if (t1 > tmin)
					{
						tmin = t1;
						axis = i;
					}
					tmax = Mathf.Min(tmax, t2);
					miss = tmin > tmax;
				}
				if (miss || tmin < 0f || tmin > best)
					continue;
				best = tmin;
				found = true;
				Vector3 p = origin + dir * tmin;
				p = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
				hit.point = p;
				hit.normal = PhysicsWorld.Unit(axis) * (PhysicsWorld.Axis(dir, axis) > 0f ? -1f : 1f);
				hit.distance = tmin;
				hit.collider = c;
			}
			return found;
		}
	}

	internal static class PhysicsWorld
	{
		const float Touch = 0.01f;   // boxes this close count as touching
		const float Rest = 0.05f;    // a body this close above ground rests on it
		const float Grip = 8f;       // how fast grounded wheels take out sideways speed, per second

		struct Pair
		{
			public Collider a, b;
			public Vector3 point, normal;   // normal points from b to a
		}

		static Dictionary<(int, int), Pair> touching = new Dictionary<(int, int), Pair>();

		internal static float Axis(Vector3 v, int i)
		{
			return i == 0 ? v.x : (i == 1 ? v.y : v.z);
		}

		internal static Vector3 Unit(int i)
		{
			return i == 0 ? Vector3.right : (i == 1 ? Vector3.up : Vector3.forward);
		}

		internal static bool IsUnder(Transform t, Transform root)
		{
			for (; (object)t != null; t = t.parent)
			{
				if ((object)t == (object)root)
					return true;
			}
			return false;
		}

		// The transform a collider moves with: its rigidbody's, or its own.
		internal static Transform Owner(Collider c)
		{
			Rigidbody r = c.attachedRigidbody;
			return r ? r.transform : c.transform;
		}

		static bool Dynamic(Rigidbody r)
		{
			return r && !r.isKinematic;
		}

		static bool Valid(Collider c)
		{
			return c && c.enabled && c.gameObject.activeInHierarchy;
		}

		// Every active, enabled collider that is a box (wheel colliders are not).
		internal static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.AllObjects)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if ((object)col != null && col.enabled && !(col is WheelCollider))
						list.Add(col);
				}
			}
			return list;
		}

		internal static void Step(float dt)
		{
			if (dt <= 0f)
				return;
			List<Collider> cols = new List<Collider>();
			List<WheelCollider> wheels = new List<WheelCollider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<AI.NavMeshAgent> agents = new List<AI.NavMeshAgent>();
			foreach (GameObject go in Engine.AllObjects)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					if (c is WheelCollider w)
					{
						if (w.enabled)
							wheels.Add(w);
					}
					else if (c is Collider col)
					{
						if (col.enabled)
							cols.Add(col);
					}
					else if (c is Rigidbody rb)
					{
						if (!rb.isKinematic)
							bodies.Add(rb);
					}
					else if (c is AI.NavMeshAgent agent)
						agents.Add(agent);
				}
			}

			foreach (AI.NavMeshAgent agent in agents)
				agent.Step(dt);

			Rigidbody[] owners = new Rigidbody[cols.Count];
			for (int i = 0; i < cols.Count; i++)
				owners[i] = cols[i].attachedRigidbody;

			// Wheels feel the ground with a ray down from their centre.
			Dictionary<Rigidbody, List<WheelCollider>> bodyWheels = new Dictionary<Rigidbody, List<WheelCollider>>();
			foreach (WheelCollider w in wheels)
			{
				Rigidbody r = w.attachedRigidbody;
				RaycastHit hit;
				w.groundDistance = float.PositiveInfinity;
				w.groundHit = new WheelHit();
				if (Physics.Cast(cols, w.transform.position, Vector3.down, 0f, float.PositiveInfinity, -5, false, Owner(w), out hit))
				{
					w.groundDistance = hit.distance;
					w.groundHit.point = hit.point;
					w.groundHit.normal = hit.normal;
					w.groundHit.collider = hit.collider;
				}
				w.grounded = w.groundDistance <= w.radius + w.suspensionDistance + Rest;
				if (r)
				{
					if (!bodyWheels.ContainsKey(r))
						bodyWheels[r] = new List<WheelCollider>();
					bodyWheels[r].Add(w);
				}
			}

			foreach (Rigidbody rb in bodies)
				MoveBody(rb, dt, cols, owners, bodyWheels.ContainsKey(rb) ? bodyWheels[rb] : new List<WheelCollider>());

			// Contacts: every pair of touching boxes where one side has a rigidbody or is a
			// character controller, not counting parts of one body or of one's own hierarchy, nor
			// layers that the layer settings keep apart.
			int n = cols.Count;
			Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
			Transform[] ownerT = new Transform[n];
			bool[] movers = new bool[n];
			for (int i = 0; i < n; i++)
			{
				cols[i].WorldBox(out mins[i], out maxs[i]);
				ownerT[i] = owners[i] ? owners[i].transform : cols[i].transform;
				movers[i] = owners[i] || cols[i] is CharacterController;
			}
			Dictionary<(int, int), Pair> now = new Dictionary<(int, int), Pair>();
			for (int i = 0; i < n; i++)
			{
				if (!movers[i])
					continue;
				for (int j = 0; j < n; j++)
				{
					if (j == i || (movers[j] && j < i))
						continue;
					if (IsUnder(cols[j].transform, ownerT[i]) || IsUnder(cols[i].transform, ownerT[j]))
						continue;
					if (Physics.GetIgnoreLayerCollision(cols[i].gameObject.layer, cols[j].gameObject.layer))
						continue;
					float pen = float.PositiveInfinity;
					int axis = 0;
					bool apart = false;
					for (int k = 0; k < 3 && !apart; k++)
					{
						float p = Mathf.Min(Axis(maxs[i], k) - Axis(mins[j], k), Axis(maxs[j], k) - Axis(mins[i], k));
						apart = p < -Touch;
						if (p < pen)
						{
							pen = p;
							axis = k;
						}
					}
					if (apart)
						continue;
					float side = Axis(mins[i] + maxs[i], axis) < Axis(mins[j] + maxs[j], axis) ? -1f : 1f;
					Pair pair = new Pair();
					pair.a = cols[i];
					pair.b = cols[j];
					pair.normal = Unit(axis) * side;
					pair.point = (Vector3.Max(mins[i], mins[j]) + Vector3.Min(maxs[i], maxs[j])) * 0.5f;
					int ia = cols[i].GetInstanceID(), ib = cols[j].GetInstanceID();
					now[ia < ib ? (ia, ib) : (ib, ia)] = pair;
					if (!cols[i].isTrigger && !cols[j].isTrigger && pen > 0f)
						Separate(owners[i], owners[j], pair.normal * pen);
				}
			}

			List<(GameObject, string, object)> messages = new List<(GameObject, string, object)>();
			foreach (KeyValuePair<(int, int), Pair> kv in now)
			{
				Pair p = kv.Value;
				bool was = touching.ContainsKey(kv.Key);
				if (p.a.isTrigger || p.b.isTrigger)
				{
					string name = was ? "OnTriggerStay" : "OnTriggerEnter";
					Tell(messages, p.a, name, p.b);
					Tell(messages, p.b, name, p.a);
				}
				else if (!was && (Dynamic(p.a.attachedRigidbody) || Dynamic(p.b.attachedRigidbody)))
				{
					// Only OnCollisionEnter is sent for solid pairs. OnCollisionStay and
					// OnCollisionExit never go out, unlike Unity, which sends both.
					Tell(messages, p.a, "OnCollisionEnter", Hit(p.a, p.b, p.point, p.normal));
					Tell(messages, p.b, "OnCollisionEnter", Hit(p.b, p.a, p.point, -p.normal));
				}
			}
			foreach (KeyValuePair<(int, int), Pair> kv in touching)
			{
				Pair p = kv.Value;
				if (!now.ContainsKey(kv.Key) && (p.a.isTrigger || p.b.isTrigger) && Valid(p.a) && Valid(p.b))
				{
					Tell(messages, p.a, "OnTriggerExit", p.b);
					Tell(messages, p.b, "OnTriggerExit", p.a);
				}
			}
			touching = now;

			foreach ((GameObject go, string name, object arg) in messages)
			{
				if (go)
					go.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		// Integrates one non-kinematic body: forces, gravity until it rests on something, its
		// wheels, drag and constraints, then moves its transform.
		static void MoveBody(Rigidbody rb, float dt, List<Collider> cols, Rigidbody[] owners, List<WheelCollider> wheels)
		{
			Transform t = rb.transform;
			// Clearance: how far the body can fall before one of its boxes or wheels meets ground.
			float clear = float.PositiveInfinity;
			for (int i = 0; i < cols.Count; i++)
			{
				if ((object)owners[i] != (object)rb || cols[i].isTrigger)
					continue;
				Vector3 min, max;
				cols[i].WorldBox(out min, out max);
				RaycastHit hit;
				if (Physics.Cast(cols, (min + max) * 0.5f, Vector3.down, 0f, float.PositiveInfinity, -5, false, t, out hit))
					clear = Mathf.Min(clear, hit.distance - (max.y - min.y) * 0.5f);
			}
			foreach (WheelCollider w in wheels)
				clear = Mathf.Min(clear, w.groundDistance - (w.radius + w.suspensionDistance));
			bool grounded = clear <= Rest;

			Vector3 v = rb.velocity + rb.pendingAcceleration * dt;
			rb.pendingAcceleration = Vector3.zero;
			if (rb.useGravity && !grounded)
				v += Physics.gravity * dt;
			Vector3 av = rb.angularVelocity;
			rb.stepVelocity = v;

			// Wheels: motor torque pushes along the steered wheel, brakes take out forward speed,
			// steering turns the body, and grip takes out sideways speed.
			Vector3 fwd = t.forward, right = t.right;
			float yawRate = 0f;
			int onGround = 0, steering = 0;
			foreach (WheelCollider w in wheels)
			{
				float vf = Vector3.Dot(v, fwd);
				w.spin = (w.spin + vf / w.radius * Mathf.Rad2Deg * dt) % 360f;
				if (!w.grounded)
					continue;
				onGround++;
				Vector3 wf = Quaternion.AngleAxis(w.steerAngle, w.transform.up) * w.transform.forward;
				v += wf * (w.motorTorque / w.radius / rb.mass * dt);
				vf = Vector3.Dot(v, fwd);
				if (w.brakeTorque > 0f)
				{
					float dv = Mathf.Min(Mathf.Abs(vf), w.brakeTorque / w.radius / rb.mass * dt);
					v -= fwd * (vf > 0f ? dv : -dv);
				}
				// forwardSlip takes only the fixed values -1 and 0 here, and sidewaysSlip is a
				// plain speed ratio, unlike Unity, which reports slip from its tyre friction
				// model.
				w.groundHit.forwardSlip = (w.brakeTorque > 0f && Mathf.Abs(vf) > 1f) ? -1f : 0f;
				w.groundHit.sidewaysSlip = Vector3.Dot(v, right) / Mathf.Max(v.magnitude, 1f);
				if (w.steerAngle != 0f)
				{
					float wheelBase = Mathf.Max(1f, 2f * Mathf.Abs(Vector3.Dot(w.transform.position - t.position, fwd)));
					yawRate += vf * (float)System.Math.Tan(w.steerAngle * Mathf.Deg2Rad) / wheelBase;
					steering++;
				}
			}
			if (onGround > 0)
			{
				v -= right * (Vector3.Dot(v, right) * Mathf.Min(1f, Grip * dt));
				av.y = steering > 0 ? yawRate / steering : 0f;
			}

			if (grounded && v.y < 0f)
				v.y = 0f;
			v *= Mathf.Clamp01(1f - rb.drag * dt);
			av *= Mathf.Clamp01(1f - rb.angularDrag * dt);
			RigidbodyConstraints k = rb.constraints;
			if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			if ((k & RigidbodyConstraints.FreezeRotationX) != 0) av.x = 0f;
			if ((k & RigidbodyConstraints.FreezeRotationY) != 0) av.y = 0f;
			if ((k & RigidbodyConstraints.FreezeRotationZ) != 0) av.z = 0f;

			// Land on the ground instead of passing it; settle onto it, or climb out when sunk into it.
			if ((k & RigidbodyConstraints.FreezePositionY) == 0)
			{
				if (clear < 0f || (grounded && v.y <= 0f))
				{
					t.position += Vector3.up * -clear;
					v.y = Mathf.Max(v.y, 0f);
				}
				else if (v.y * dt < -clear)
					v.y = -clear / dt;
			}
			t.position += v * dt;
			if (av.sqrMagnitude > 0f)
				t.rotation = Quaternion.AngleAxis(av.magnitude * Mathf.Rad2Deg * dt, av.normalized) * t.rotation;
			rb.velocity = v;
			rb.angularVelocity = av;
		}

		// Pushes the moving side(s) of an overlapping pair apart by push (the push for a) and
		// takes out their speed into each other.
		static void Separate(Rigidbody a, Rigidbody b, Vector3 push)
		{
			bool da = Dynamic(a), db = Dynamic(b);
			if (!da && !db)
				return;
			float share = (da && db) ? 0.5f : 1f;
			Vector3 n = push.normalized;
			if (da)
			{
				a.transform.position += push * share;
				float into = Vector3.Dot(a.velocity, n);
				if (into < 0f)
					a.velocity -= n * into;
			}
			if (db)
			{
				b.transform.position -= push * share;
				float into = Vector3.Dot(b.velocity, -n);
				if (into < 0f)
					b.velocity += n * into;
			}
		}

		static Vector3 Speed(Collider c)
		{
			Rigidbody r = c.attachedRigidbody;
			if (r)
				return r.isKinematic ? Vector3.zero : r.stepVelocity;
			CharacterController cc = c as CharacterController;
			return cc ? cc.velocity : Vector3.zero;
		}

		static Collision Hit(Collider self, Collider other, Vector3 point, Vector3 normal)
		{
			Collision col = new Collision();
			col.collider = other;
			col.rigidbody = other.attachedRigidbody;
			col.relativeVelocity = Speed(other) - Speed(self);
			ContactPoint cp = new ContactPoint();
			cp.point = point;
			cp.normal = normal;
			// There is just one contact, the middle of the two boxes' overlap, unlike Unity, which
			// can report several contact points.
			col.contacts = new ContactPoint[] { cp };
			return col;
		}

		// A message goes to the collider's object and, when different, its rigidbody's object.
		static void Tell(List<(GameObject, string, object)> messages, Collider self, string name, object arg)
		{
			messages.Add((self.gameObject, name, arg));
			Rigidbody r = self.attachedRigidbody;
			if (r && (object)r.gameObject != (object)self.gameObject)
				messages.Add((r.gameObject, name, arg));
		}
	}
}

namespace UnityEngine.AI
{
	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		// Every point is on the nav mesh.
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			hit.position = sourcePosition;
			return true;
		}
	}

	// Walks straight toward its destination at its speed, once per physics step. Its nav mesh is the
	// flat ground: it walks level, whatever height the destination has.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		public bool updatePosition = true;
		public bool updateRotation = true;

		Vector3 target;
		Vector3 simPosition;
		bool synced;
		bool pathSet;

		public bool isOnNavMesh { get { return this.isActiveAndEnabled; } }
		public bool hasPath { get { return this.pathSet; } }
		public Vector3 nextPosition { get { return this.synced ? this.simPosition : this.transform.position; } }
		public float remainingDistance { get { return this.pathSet ? this.Ahead(this.nextPosition).magnitude : 0f; } }

		Vector3 Ahead(Vector3 from)
		{
			Vector3 to = this.target - from;
			to.y = 0f;
			return to;
		}

		public Vector3 destination
		{
			get { return this.target; }
			set { this.SetDestination(value); }
		}

		public bool SetDestination(Vector3 target)
		{
			if (!this.isOnNavMesh)
				return false;
			this.target = target;
			this.pathSet = true;
			return true;
		}

		internal void Step(float dt)
		{
			if (!this.isActiveAndEnabled)
			{
				this.synced = false;
				return;
			}
			if (!this.synced || this.updatePosition)
				this.simPosition = this.transform.position;
			this.synced = true;
			if (!this.pathSet)
				return;
			Vector3 to = this.Ahead(this.simPosition);
			float dist = to.magnitude;
			if (dist <= Mathf.Max(this.stoppingDistance, 0.001f))
				return;
			Vector3 step = to * (Mathf.Min(this.speed * dt, dist) / dist);
			this.simPosition += step;
			if (this.updatePosition)
				this.transform.position = this.simPosition;
			if (this.updateRotation && step.sqrMagnitude > 1e-8f)
				this.transform.rotation = Quaternion.LookRotation(step);
		}
	}
}
