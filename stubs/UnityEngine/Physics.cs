// Stand-in for Unity's engine physics as the game uses it: box colliders hit by a ray along z.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	// A box centred on its object; added beside a SpriteRenderer it takes the sprite's size.
	public sealed class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Physics
	{
		// The nearest enabled BoxCollider along the ray (from the camera along +z) on an object active
		// in the hierarchy whose layer is in the mask. Boxes are hit-tested in x/y through their
		// transform; on equal distance the one drawn on top (higher sortingOrder, then later in the
		// hierarchy) wins.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			BoxCollider best = null;
			float bestDistance = 0f;
			int bestOrder = 0;
			foreach (GameObject root in EngineLoop.Roots) Visit(root, ray, maxDistance, layerMask, ref best, ref bestDistance, ref bestOrder);
			if (best == null) return false;
			hitInfo.collider = best;
			return true;
		}

		static void Visit(GameObject go, Ray ray, float maxDistance, int layerMask, ref BoxCollider best, ref float bestDistance, ref int bestOrder)
		{
			if (!go.activeInHierarchy) return;
			BoxCollider box = go.GetComponent<BoxCollider>();
			if (box != null && box.enabled && (layerMask & (1 << go.layer)) != 0)
			{
				Transform t = go.transform;
				Vector3 local = t.InverseTransformPoint(ray.origin);
				Vector3 size = box.size;
				if (Mathf.Abs(local.x) <= Mathf.Abs(size.x) * 0.5f && Mathf.Abs(local.y) <= Mathf.Abs(size.y) * 0.5f)
				{
					Vector3 world = t.position;
					Vector3 scale = t.TransformPoint(new Vector3(0f, 0f, 1f)) - world;
					float halfDepth = Mathf.Abs(size.z * scale.z) * 0.5f;
					float along = (world.x - ray.origin.x) * ray.direction.x + (world.y - ray.origin.y) * ray.direction.y + (world.z - ray.origin.z) * ray.direction.z;
					float distance = along - halfDepth;
					if (along + halfDepth >= 0f && distance <= maxDistance)
					{
						if (distance < 0f) distance = 0f;
						Renderer renderer = go.GetComponent<Renderer>();
						int order = renderer == null ? int.MinValue : renderer.sortingOrder;
						if (best == null || distance < bestDistance - 1e-5f || (Mathf.Abs(distance - bestDistance) <= 1e-5f && order >= bestOrder))
						{
							best = box;
							bestDistance = distance;
							bestOrder = order;
						}
					}
				}
			}
			foreach (Transform child in go.transform.children) Visit(child.gameObject, ray, maxDistance, layerMask, ref best, ref bestDistance, ref bestOrder);
		}
	}
}
