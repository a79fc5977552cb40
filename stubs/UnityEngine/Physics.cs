// A stand-in for the Unity engine: a little physics of boxes and rigidbodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, freezeRotation;
		public float mass = 1;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode) => velocity += Change(force, mode);
		public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);
		public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += Change(torque, mode);
		Vector3 Change(Vector3 v, ForceMode mode) => mode == ForceMode.Force ? v * Time.fixedDeltaTime / mass
			: mode == ForceMode.Acceleration ? v * Time.fixedDeltaTime : mode == ForceMode.Impulse ? v / mass : v;

		internal void Move(float dt)
		{
			if (useGravity) velocity += Physics.gravity * dt;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			transform.position += velocity * dt;
			// Turning stops here only through freezeRotation. The FreezeRotation flags of
			// constraints are never read, though Unity honours them.
			if (!freezeRotation && angularVelocity != Vector3.zero)
				transform.rotation = Quaternion.Euler(angularVelocity * (Mathf.Rad2Deg * dt)) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = Vector3.one;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
				return null;
			}
		}
		/// <summary>
		/// Bounds are an axis-aligned box around the transform's position, sized by lossyScale.
		/// Rotation is ignored and there is no center offset, unlike Unity's BoxCollider.
		/// </summary>
		internal Vector3 min => transform.position - Extents;
		internal Vector3 max => transform.position + Extents;
		Vector3 Extents { get { var s = Vector3.Scale(transform.lossyScale, size) / 2; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
	}
	public class BoxCollider : Collider { }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders() =>
			Engine.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => !c.gone).ToList();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) => Raycast(origin, direction, out hit, distance, ~4);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = default;
			Vector3 d = direction.normalized;
			float best = distance;
			foreach (var c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
			{
				float near = 0, far = float.MaxValue;
				bool miss = false, inside = true;
				for (int i = 0; i < 3; i++)
				{
					float o = Get(origin, i), v = Get(d, i), lo = Get(c.min, i), hi = Get(c.max, i);
					if (o < lo || o > hi) inside = false;
					if (Math.Abs(v) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (miss || inside || near > far || near > best) continue;
				best = near;
				hit = new RaycastHit { collider = c };
			}
			return hit.collider != null;
		}
		static float Get(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

		internal static void Step(float dt)
		{
			foreach (var r in Engine.Live().SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
				if (!r.gone) r.Move(dt);
			var all = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == null && rb == null || !Overlap(a, b, -0.01f)) continue;
					now.Add((a, b));
					bool trigger = a.isTrigger || b.isTrigger;
					if (!touching.Contains((a, b)))
					{
						if (trigger) { a.SendMessage("OnTriggerEnter", b); b.SendMessage("OnTriggerEnter", a); }
						else { a.SendMessage("OnCollisionEnter", new Collision { collider = b }); b.SendMessage("OnCollisionEnter", new Collision { collider = a }); }
					}
					// Only a rigidbody against a collider without one is pushed apart. Two
					// rigidbodies keep overlapping here, where Unity would resolve them.
					if (!trigger && (ra == null || rb == null) && !a.gone && !b.gone) Separate(ra != null ? a : b, ra != null ? b : a);
				}
			// Only trigger pairs get an exit message. This stub never sends OnCollisionExit or any
			// Stay message, both of which Unity sends.
			foreach (var (a, b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToList())
				if (!a.gone && !b.gone) { a.SendMessage("OnTriggerExit", b); b.SendMessage("OnTriggerExit", a); }
			touching = now;
		}

		static bool Overlap(Collider a, Collider b, float margin)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			for (int i = 0; i < 3; i++)
				if (Get(amin, i) - margin >= Get(bmax, i) || Get(bmin, i) - margin >= Get(amax, i)) return false;
			return true;
		}

		// Pushes a moving box out of a still one along the shallowest axis.
		static void Separate(Collider moving, Collider still)
		{
			if (!Overlap(moving, still, 0)) return;
			Vector3 amin = moving.min, amax = moving.max, bmin = still.min, bmax = still.max;
			int axis = 0;
			float push = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float up = Get(bmax, i) - Get(amin, i), down = Get(amax, i) - Get(bmin, i);
				float p = up < down ? up : -down;
				if (Math.Abs(p) < Math.Abs(push)) { push = p; axis = i; }
			}
			var r = moving.attachedRigidbody;
			var shift = axis == 0 ? new Vector3(push, 0, 0) : axis == 1 ? new Vector3(0, push, 0) : new Vector3(0, 0, push);
			r.transform.position += shift;
			var v = r.velocity;
			if (axis == 0 && v.x * push < 0) v.x = 0;
			if (axis == 1 && v.y * push < 0) v.y = 0;
			if (axis == 2 && v.z * push < 0) v.z = 0;
			r.velocity = v;
		}
	}
}
