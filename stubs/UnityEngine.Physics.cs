// Stand-in for the game engine's physics (UnityEngine): box colliders and ray casts against them,
// tested in each box's own space through its transform.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public struct Ray
	{
		private Vector3 rayDirection;

		public Vector3 origin;

		/// <summary>Normalized when set, as the engine does.</summary>
		public Vector3 direction
		{
			get { return rayDirection; }
			set { rayDirection = value.normalized; }
		}

		public Vector3 GetPoint(float distance) { return origin + rayDirection * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>The nearest hit within maxDistance on an active box collider whose layer is in layerMask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (GameObject go in Engine.SceneObjects)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !box.enabled || (layerMask & (1 << go.layer)) == 0 || !go.InScene)
				{
					continue;
				}
				float t;
				if (HitBox(box, ray, out t) && t <= maxDistance && (!found || t < hitInfo.distance))
				{
					found = true;
					hitInfo.collider = box;
					hitInfo.distance = t;
					hitInfo.point = ray.GetPoint(t);
				}
			}
			return found;
		}

		/// <summary>Slab test in the box's space; t stays a world distance since the mapping is affine.</summary>
		private static bool HitBox(BoxCollider box, Ray ray, out float hit)
		{
			Transform tr = box.transform;
			Vector3 o = tr.InverseTransformPoint(ray.origin) - box.center;
			Vector3 s = tr.lossyScale;
			Vector3 d = Quaternion.Inverse(tr.rotation) * ray.direction;
			d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			float near = 0f;
			float far = float.MaxValue;
			float[] origin = { o.x, o.y, o.z };
			float[] dir = { d.x, d.y, d.z };
			float[] half = { box.size.x / 2f, box.size.y / 2f, box.size.z / 2f };
			hit = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-9f)
				{
					if (origin[i] < -half[i] || origin[i] > half[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (-half[i] - origin[i]) / dir[i];
				float t2 = (half[i] - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
				{
					return false;
				}
			}
			hit = near;
			return true;
		}
	}
}
