// Stand-in for Unity's engine (UnityEngine): a small physics. Colliders are boxes from the object's
// position and scale; rigid bodies fall, spin and bounce on the static colliders under them, and a
// body at rest there with little spin lies flat on its nearest face.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

	public struct Bounds
	{
		public Vector3 center, extents;
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>Size and centre in local units: a unit box unless set.</summary>
		public Vector3 size = Vector3.one, center = Vector3.zero;
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				// Extents ignore rotation, so a turned box keeps its unturned extents; Unity's
				// bounds grow to enclose the rotated shape.
				return new Bounds { center = transform.TransformPoint(center), extents = new Vector3(Mathf.Abs(s.x * size.x), Mathf.Abs(s.y * size.y), Mathf.Abs(s.z * size.z)) / 2 };
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic;
		public float mass = 1, maxAngularVelocity = 7;
		internal bool touching;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Velocity changes at once, and Force scales by the frame's deltaTime; Unity applies the
		/// force during its next physics step with the fixed time step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			float dt = Time.deltaTime;
			switch (mode)
			{
			case ForceMode.Force: velocity += force * (dt / mass); break;
			case ForceMode.Impulse: velocity += force / mass; break;
			case ForceMode.Acceleration: velocity += force * dt; break;
			default: velocity += force; break;
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(new Ray(origin, direction), out hit, maxDistance); }
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float best = maxDistance;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				float d;
				// A ray that starts inside a box hits it at distance 0 here, while Unity's raycast
				// ignores colliders that contain its origin.
				if (!c.enabled || !Intersect(ray, c.bounds, out d) || d > best) continue;
				best = d;
				hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
			}
			return hit.collider != null;
		}

		static bool Intersect(Ray ray, Bounds b, out float dist)
		{
			float tmin = 0, tmax = float.MaxValue;
			dist = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tmin = Mathf.Max(tmin, t1);
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			dist = tmin;
			return true;
		}

		internal static void Step(float dt)
		{
			Collider[] statics = Object.FindObjectsOfType<Collider>().Where(c => c.enabled && !c.rigidbody).ToArray();
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				if (body.isKinematic) continue;
				Transform t = body.transform;
				if (body.useGravity) body.velocity += gravity * dt;
				if (body.angularVelocity.magnitude > body.maxAngularVelocity) body.angularVelocity = body.angularVelocity.normalized * body.maxAngularVelocity;
				float half = body.collider ? body.collider.bounds.extents.y : t.lossyScale.y / 2;
				float bottomBefore = t.position.y - half;
				t.position += body.velocity * dt;
				float spin = body.angularVelocity.magnitude;
				if (spin > 0) t.rotation = (Quaternion.AngleAxis(spin * dt * Mathf.Rad2Deg, body.angularVelocity) * t.rotation).Normalized();

				Collider floor = null;
				Vector3 p = t.position;
				foreach (Collider c in statics)
				{
					Bounds b = c.bounds;
					if (p.x < b.min.x || p.x > b.max.x || p.z < b.min.z || p.z > b.max.z) continue;
					if (bottomBefore >= b.max.y - 0.05f && p.y - half <= b.max.y && (floor == null || b.max.y > floor.bounds.max.y)) floor = c;
				}
				bool wasTouching = body.touching;
				body.touching = floor != null;
				if (floor == null) continue;

				t.position = new Vector3(p.x, floor.bounds.max.y + half, p.z);
				Vector3 v = body.velocity;
				v.y = v.y < -1 ? -v.y * 0.3f : 0;
				body.velocity = new Vector3(v.x * 0.9f, v.y, v.z * 0.9f);
				body.angularVelocity *= 0.9f;
				if (body.velocity.magnitude < 0.1f && body.angularVelocity.magnitude < 1) LieFlat(t);
				if (!wasTouching)
				{
					Collision hit = new Collision { collider = floor, contacts = new[] { new ContactPoint { point = new Vector3(p.x, floor.bounds.max.y, p.z) } } };
					World.Send(body.gameObject, "OnCollisionEnter", hit);
				}
			}
		}

		/// <summary>Turns the body so that the local axis nearest to straight down points straight down.</summary>
		static void LieFlat(Transform t)
		{
			Vector3[] axes = { t.right, -t.right, t.up, -t.up, t.forward, -t.forward };
			Vector3 nearest = axes.OrderByDescending(a => Vector3.Dot(a, Vector3.down)).First();
			Vector3 axis = Vector3.Cross(nearest, Vector3.down);
			float angle = Mathf.Atan2(axis.magnitude, Vector3.Dot(nearest, Vector3.down)) * Mathf.Rad2Deg;
			if (axis.magnitude > 1e-6f) t.rotation = (Quaternion.AngleAxis(angle, axis) * t.rotation).Normalized();
		}
	}
}
