// Stand-in for Unity's engine 2D rendering parts: Sprite, Texture2D, Renderer, SpriteRenderer and an
// orthographic Camera (screen <-> world conversions from the device's screen size).
namespace UnityEngine
{
	public sealed class Texture2D : Object { }

	// A sprite at one world unit per pixel, centred on its object.
	public sealed class Sprite : Object
	{
		readonly Rect spriteRect;

		internal Sprite(string name, float width, float height)
		{
			this.name = name;
			spriteRect = new Rect(0f, 0f, width, height);
		}

		public Rect rect { get { return spriteRect; } }

		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(spriteRect.width, spriteRect.height, 0.2f)); } }
	}

	public class Renderer : Component
	{
		public int sortingOrder { get; set; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		Color spriteColor = Color.white;

		public Sprite sprite { get; set; }

		public Color color { get { return spriteColor; } set { spriteColor = value; } }
	}

	// Orthographic, looking along +z from its transform's position; orthographicSize is half the
	// screen height in world units.
	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		// As NGUI sets its cameras: rays start 10 units behind the camera, so objects at the camera's
		// own depth (where ScreenToWorldPoint puts points) are still hit.
		public float nearClipPlane { get; set; } = -10f;

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width * 0.5f) * UnitsPerPixel,
				c.y + (position.y - Screen.height * 0.5f) * UnitsPerPixel,
				c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width * 0.5f,
				(position.y - c.y) / UnitsPerPixel + Screen.height * 0.5f,
				position.z - c.z);
		}

		// Starts on the near plane and points along +z.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(p, new Vector3(0f, 0f, 1f));
		}
	}
}
