// Stand-in for the Unity engine's physics (not the engine): gravity, box colliders, a character
// controller that stands on them, raycasts against them, and trigger enter and exit messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		internal virtual Vector3 HalfSize { get { return Vector3.zero; } }

		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

		// Axis-aligned box in world space.
		internal Vector3 Min { get { return transform.position + center - HalfSize; } }
		internal Vector3 Max { get { return transform.position + center + HalfSize; } }

		internal bool Overlaps (Collider o)
		{
			Vector3 a = Min, b = Max, c = o.Min, d = o.Max;
			return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		// Every scale is one here (Transform.lossyScale).
		internal override Vector3 HalfSize { get { return size / 2; } }
	}

	public class CharacterController : Collider
	{
		public float height = 2;
		public float radius = 0.5f;
		Vector3 moved;
		bool grounded;

		internal override Vector3 HalfSize { get { return new Vector3 (radius, height / 2, radius); } }
		public bool isGrounded { get { return grounded; } }
		public Vector3 velocity { get { return moved; } }

		// Moves by motion; going down, it stops on the top of any solid box beneath it.
		public void Move (Vector3 motion)
		{
			// Only downward motion onto the top of a box is stopped: sideways and upward moves
			// pass through boxes and nothing is returned, while Unity's Move collides in every
			// direction and returns CollisionFlags.
			if (!enabled) return;
			Vector3 start = transform.position;
			Vector3 end = start + motion;
			float foot = center.y - height / 2;
			grounded = false;
			foreach (Collider box in Physics.Solids ()) {
				Vector3 min = box.Min, max = box.Max;
				bool above = end.x + radius > min.x && end.x - radius < max.x && end.z + radius > min.z && end.z - radius < max.z;
				if (above && motion.y <= 0 && start.y + foot >= max.y - 0.05f && end.y + foot <= max.y) {
					end.y = max.y - foot;
					grounded = true;
				}
			}
			transform.position = end;
			moved = Time.deltaTime > 0 ? (end - start) / Time.deltaTime : Vector3.zero;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>> ();

		internal static IEnumerable<Collider> Solids ()
		{
			return Host.components.OfType<Collider> ().Where (c => c.Live && !c.isTrigger && !(c is CharacterController));
		}

		// Against solid boxes, leaving out any that hold the origin; the nearest hit wins.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit ();
			Vector3 d = direction.normalized;
			float best = distance;
			bool found = false;
			// Only Solids are searched, so triggers and character controllers are never hit,
			// unlike Unity, where raycasts hit triggers by default and also hit controllers; the
			// hit carries only its point.
			foreach (Collider box in Solids ()) {
				Vector3 min = box.Min, max = box.Max;
				if (origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y && origin.z >= min.z && origin.z <= max.z) continue;
				float near = 0, far = best;
				if (!Slab (origin.x, d.x, min.x, max.x, ref near, ref far) || !Slab (origin.y, d.y, min.y, max.y, ref near, ref far) || !Slab (origin.z, d.z, min.z, max.z, ref near, ref far)) continue;
				best = near;
				found = true;
				hit = new RaycastHit { point = origin + d * near };
			}
			return found;
		}

		static bool Slab (float o, float d, float min, float max, ref float near, ref float far)
		{
			if (System.Math.Abs (d) < 1e-8f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = System.Math.Max (near, System.Math.Min (t1, t2));
			far = System.Math.Min (far, System.Math.Max (t1, t2));
			return near <= far;
		}

		// A character controller coming into or leaving a trigger's box: both objects are told.
		internal static void CheckTriggers ()
		{
			List<Collider> colliders = Host.components.OfType<Collider> ().Where (c => c.Live).ToList ();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>> ();
			foreach (Collider mover in colliders.OfType<CharacterController> ())
				foreach (Collider trigger in colliders.Where (c => c.isTrigger && c.gameObject != mover.gameObject))
					if (mover.Overlaps (trigger)) now.Add (new KeyValuePair<Collider, Collider> (mover, trigger));
			foreach (KeyValuePair<Collider, Collider> pair in now.Where (p => !touching.Contains (p)).ToList ())
				Tell (pair, "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> pair in touching.Where (p => !now.Contains (p) && p.Key.Live && p.Value.Live).ToList ())
				Tell (pair, "OnTriggerExit");
			touching = now;
		}

		static void Tell (KeyValuePair<Collider, Collider> pair, string message)
		{
			pair.Value.gameObject.SendMessage (message, pair.Key, SendMessageOptions.DontRequireReceiver);
			pair.Key.gameObject.SendMessage (message, pair.Value, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset () { touching.Clear (); }
	}
}
