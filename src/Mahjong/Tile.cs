/*
 * Represents one board tile as a GameObject with a shadow child and a clickable face child, both
 * drawn from a sprite sheet. The constructor stores identity and sprite data, then calls load,
 * which builds that hierarchy under the given parent. Most setters write directly to the transform
 * or the renderers, so they require load to have run and destroy not to have run since. Stacking
 * is encoded twice: layer sets a negative local z, and layer together with depth sets the sorting
 * order of both renderers. Selection takes priority over highlighting when tinting, and shake
 * chains short random rotation tweens.
 */
using UnityEngine;

namespace Mahjong
{
	public class Tile
	{
		/// <summary>
		/// These are shared static defaults, copied into each tile by the constructor, so changing
		/// them affects only tiles created afterwards.
		/// </summary>
		public static Color DEFAULT_HIGHLIGHT_COLOR = new Color(0.6f, 0.6f, 0.6f);
		public static Color DEFAULT_SELECTION_COLOR = new Color(0.13333334f, 0.91764706f, 0.3254902f);
		public static Color HINT_COLOR = new Color(1f, 0.6f, 0.6f);

		public int indexY;
		public int indexX;
		public int addedToBoardAt;
		private GameObject _parent;
		private GameObject _gameObject;
		private GameObject _face;
		private GameObject _shadow;
		private SpriteRenderer _faceRenderer;
		private SpriteRenderer _shadowRenderer;
		private Color _selectionColor;
		private Color _highlightColor;
		private int _id;
		private int _value;
		private int _layer;
		private int _depth;
		private bool _highlighted;
		private bool _selected;
		private Sprite _faceSprite;
		private Sprite _shadowSprite;
		private string _textureName;
		private SpriteSheet _spriteSheet;
		/// <summary>
		/// Set by load and cleared by destroy, this flag guards destroy, changeImage and
		/// updateColor.
		/// </summary>
		private bool _loaded;
		private float _x;
		private float _y;
		private float _z;
		/// <summary>
		/// Counts the rotation tweens in the current shake; doShake stops at 20.
		/// </summary>
		private int _shakeCount;

		public GameObject face
		{
			get { return _face; }
		}

		public GameObject gameObject
		{
			get { return _gameObject; }
		}

		public int layer
		{
			get { return _layer; }
			set
			{
				_layer = value;
				// Higher layers get a more negative z; for example, layer 3 gives z = -0.3.
				_z = -_layer * 0.1f;
				Vector3 localPosition = _gameObject.transform.localPosition;
				localPosition.z = _z;
				_gameObject.transform.localPosition = localPosition;
			}
		}

		public int depth
		{
			get { return _depth; }
			set
			{
				_depth = value;
				// Each layer spans 500 sorting slots, and a face sits 300 above its shadow. For
				// example, depth 5 on layer 2 gives a face order of 1305 and a shadow order of
				// 1005. Layers stay cleanly separated only while depth is below 200.
				_faceRenderer.sortingOrder = _depth + 300 + layer * 500;
				_shadowRenderer.sortingOrder = _depth + layer * 500;
				// z is recomputed from the layer alone, so depth has no effect on it.
				_z = -_layer * 0.1f;
				Vector3 localPosition = _gameObject.transform.localPosition;
				localPosition.z = _z;
				_gameObject.transform.localPosition = localPosition;
			}
		}

		public Vector3 position
		{
			get { return _gameObject.transform.localPosition; }
			set { _gameObject.transform.localPosition = value; }
		}

		public float x
		{
			get { return _x; }
			set
			{
				_x = value;
				Vector3 localPosition = _gameObject.transform.localPosition;
				localPosition.x = _x;
				_gameObject.transform.localPosition = localPosition;
			}
		}

		public float y
		{
			get { return _y; }
			set
			{
				_y = value;
				Vector3 localPosition = _gameObject.transform.localPosition;
				localPosition.y = _y;
				_gameObject.transform.localPosition = localPosition;
			}
		}

		public int width
		{
			// Width and height come from the shadow sprite's rect, so they follow the sheet given
			// to changeImage; the private setters discard any value.
			get { return (int)_shadowSprite.rect.width; }
			private set { }
		}

		public int height
		{
			get { return (int)_shadowSprite.rect.height; }
			private set { }
		}

		public int id
		{
			get { return _id; }
			private set { _id = value; }
		}

		public int value
		{
			get { return _value; }
			set { _value = value; }
		}

		public bool highlighted
		{
			get { return _highlighted; }
			set
			{
				_highlighted = value;
				updateColor();
			}
		}

		public bool selected
		{
			get { return _selected; }
			set
			{
				_selected = value;
				updateColor();
			}
		}

		public Color selectionColor
		{
			get { return _selectionColor; }
			set
			{
				_selectionColor = value;
				updateColor();
			}
		}

		public Color highlightColor
		{
			get { return _highlightColor; }
			set { _highlightColor = value; }
		}

		public Tile(int id, int value, SpriteSheet spriteSheet, string textureName, GameObject parent)
		{
			_selectionColor = DEFAULT_SELECTION_COLOR;
			_highlightColor = DEFAULT_HIGHLIGHT_COLOR;
			// The default depth is id + 1, so on the same layer a higher id draws above a lower
			// one.
			_depth = id + 1;
			_id = id;
			_value = value;
			_spriteSheet = spriteSheet;
			_textureName = textureName;
			_parent = parent;
			// load runs here, so properties that touch the renderers or the transform work as soon
			// as construction finishes.
			load();
		}

		public void load()
		{
			_gameObject = new GameObject(_textureName);
			_gameObject.layer = GameRoot.LAYER;
			_gameObject.transform.parent = _parent.transform;
			_gameObject.transform.localScale = Vector3.one;
			_shadow = new GameObject();
			_shadow.layer = GameRoot.LAYER;
			_shadow.transform.parent = _gameObject.transform;
			_shadow.transform.localScale = Vector3.one;
			_shadowRenderer = _shadow.AddComponent<SpriteRenderer>();
			_shadowSprite = _spriteSheet.getSpriteByName("Tiles_Depth");
			_shadowRenderer.sprite = _shadowSprite;
			// On the first load, layer is still 0, giving the shadow order equal to depth and the
			// face order depth + 300.
			_shadowRenderer.sortingOrder = _depth + layer * 500;
			_face = new GameObject();
			_face.layer = GameRoot.LAYER;
			_face.transform.parent = _gameObject.transform;
			_face.transform.localScale = Vector3.one;
			_faceRenderer = _face.AddComponent<SpriteRenderer>();
			_faceSprite = _spriteSheet.getSpriteByName(_textureName);
			_faceRenderer.sprite = _faceSprite;
			_faceRenderer.sortingOrder = _depth + 300 + layer * 500;
			// Only the face gets a collider, flattened to 0.001 in z; isClickable toggles it.
			BoxCollider faceCollider = _face.AddComponent<BoxCollider>();
			Vector3 size = faceCollider.size;
			size.z = 0.001f;
			faceCollider.size = size;
			// The cached coordinates are applied after the hierarchy is built, so a reload keeps
			// the last x, y and layer-derived z.
			Vector3 localPosition = _gameObject.transform.localPosition;
			localPosition.x = _x;
			localPosition.y = _y;
			localPosition.z = _z;
			_gameObject.transform.localPosition = localPosition;
			_gameObject.name = _textureName + "_" + _id;
			_loaded = true;
		}

		public void destroy()
		{
			if (_loaded)
			{
				// Destroying the root also removes the shadow and face children. References are
				// cleared, so the tile needs a new load before any renderer or transform property
				// is used again.
				Object.Destroy(_gameObject);
				_gameObject = null;
				_shadow = null;
				_shadowSprite = null;
				_face = null;
				_faceSprite = null;
				_loaded = false;
				_faceRenderer = null;
				_shadowRenderer = null;
			}
		}

		/// <summary>
		/// Swaps sprites on the existing renderers. When the tile is not loaded, only the sheet is
		/// stored for the next load.
		/// </summary>
		public void changeImage(SpriteSheet spriteSheet)
		{
			_spriteSheet = spriteSheet;
			if (_loaded)
			{
				_shadowSprite = _spriteSheet.getSpriteByName("Tiles_Depth");
				_faceSprite = _spriteSheet.getSpriteByName(_textureName);
				_shadowRenderer.sprite = _shadowSprite;
				_faceRenderer.sprite = _faceSprite;
				updateColor();
			}
		}

		/// <summary>
		/// Face and shadow are tinted together, and selected wins over highlighted; a tile that is
		/// both shows the selection color. The highlightColor setter does not call this, so a new
		/// highlight color appears only on the next state change.
		/// </summary>
		private void updateColor()
		{
			if (_loaded)
			{
				if (_selected)
				{
					_faceRenderer.color = _selectionColor;
					_shadowRenderer.color = _selectionColor;
				}
				else if (_highlighted)
				{
					_faceRenderer.color = _highlightColor;
					_shadowRenderer.color = _highlightColor;
				}
				else
				{
					_faceRenderer.color = Color.white;
					_shadowRenderer.color = Color.white;
				}
			}
		}

		/// <summary>
		/// Reads and toggles the face collider's enabled flag; this needs a loaded tile.
		/// </summary>
		public bool isClickable
		{
			get
			{
				BoxCollider faceCollider = _face.GetComponent<BoxCollider>();
				return faceCollider.enabled;
			}
			set
			{
				BoxCollider faceCollider = _face.GetComponent<BoxCollider>();
				faceCollider.enabled = value;
			}
		}

		public void shake()
		{
			// Starting a shake resets the counter; if a rotation tween is still attached, it is
			// rewound rather than starting a second chain.
			_shakeCount = 0;
			if (_gameObject.GetComponent<TweenRotation>() != null)
			{
				_gameObject.GetComponent<TweenRotation>().ResetToBeginning();
			}
			else
			{
				doShake();
			}
		}

		private void doShake()
		{
			// Each step tweens from zero to a random z angle between -5 and 5 degrees over 0.05
			// seconds, then re-enters doShake, so 20 steps take about one second.
			float angle = Random.Range(-5f, 5f);
			if (_shakeCount < 20)
			{
				TweenRotation tweenRotation = TweenRotation.Begin(_gameObject, 0.05f, Quaternion.identity);
				tweenRotation.to = new Vector3(0f, 0f, angle);
				tweenRotation.from = Vector3.zero;
				tweenRotation.AddOnFinished(doShake);
				_shakeCount++;
			}
			else
			{
				// After 20 steps, the tween component is removed and the rotation is reset to
				// zero.
				Object.Destroy(_gameObject.GetComponent<TweenRotation>());
				_gameObject.transform.eulerAngles = Vector3.zero;
			}
		}

		/// <summary>
		/// The copy is built under the same parent with the same id, value, sheet and texture, and
		/// copies x and y. Layer, any custom depth, and selection or highlight state are not
		/// copied.
		/// </summary>
		public Tile clone()
		{
			Tile tile = new Tile(_id, _value, _spriteSheet, _textureName, _parent);
			tile.x = _x;
			tile.y = _y;
			return tile;
		}
	}
}
