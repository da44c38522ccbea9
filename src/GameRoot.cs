/*
 * Defines a virtual screen whose height is the height field (640 by default) and whose width
 * follows the aspect ratio, scales this root so that height spans 2 world units, and stretches the
 * background sprite to cover it.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class GameRoot : MonoBehaviour
{
    // The preference layer, other layers will be CHILDREN of this layer
    public const int LAYER = 9;

    // Scale
    public float height = 640f;
    public GameObject staticBackground;

    // Size and scale
    private static Vector2 _size;
    private static Vector3 _scale;

    // Constructor
    public GameRoot()
    {
    }
    
    public void Awake()
    {
        // Screen variables
        _size = new Vector2(this.height / Screen.height * Screen.width, this.height);
        // A 1920 by 1080 screen gives about 1137.8 by 640; the fields are static, so ScreenWidth
        // and ScreenHeight return the values set by the last Awake.
        _scale = new Vector3(2f / _size.y, 2f / _size.y, 1f);
    }
    
    // Start
    public void Start()
    {
        transform.localScale = _scale;
        
        SpriteRenderer sRenderer = staticBackground.GetComponent<SpriteRenderer> ();
        float wScale = ScreenWidth / sRenderer.sprite.bounds.size.x;
        float hScale = ScreenHeight / sRenderer.sprite.bounds.size.y;
        
        // Uses the larger of the two fits so the sprite covers the whole screen, cropping the
        // other axis.
        if ((sRenderer.sprite.bounds.size.y * wScale) < ScreenHeight) 
        {
        	staticBackground.transform.localScale = new Vector3 (hScale, hScale, 1f);
    	} 
    	else 
    	{
       		staticBackground.transform.localScale = new Vector3 (wScale, wScale, 1f);
    	}
    	
    }
    
    // Fetches screen height scaled to GameRoot
    public static float ScreenHeight
    {
        get
        {
            return _size.y;
        }
    }

    public static float ScreenWidth
    {
        get
        {
            return _size.x;
        }
    }
}
