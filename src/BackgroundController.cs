/*
 * Draws the scene background from a theme's sprite, scales it to cover the screen and keeps
 * PlayerInfo.themeId in step. Assigning Background_ID stores the theme, broadcasts CHANGE_THEME
 * and loads the sprite. The handlers reload the sprite in three cases: from the stored theme, from
 * the current difficulty's theme, or at game start from a random theme when auto-theming is on.
 * _currentBackgroundPath keeps the last requested path, so a game start can skip reloading the
 * same sprite.
 */
using Mahjong;
using static Mahjong.GameModels;
using UnityEngine;
using Renvarix;

public class BackgroundController : MonoBehaviour
{
	[SerializeField]
	private MahjongTheme _background_ID;

	public MahjongTheme Background_ID
	{
		get { return _background_ID; }
		set 
		{ 
			_background_ID = value;
			PlayerInfo.themeId = _background_ID;
            // Its own handler is detached around the broadcast so other listeners hear the change,
            // while this controller sets the texture directly below.
            EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_THEME, OnChangeTheme);
            EventDispatcher.Instance.dispatchEvent(UIEvent.CHANGE_THEME);
			EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_THEME, OnChangeTheme);
			setTexture(_background_ID.AtlasPath());
		}
	}

    private string _currentBackgroundPath;

	void setTexture(string pathName)
	{
		Sprite sprite = (Sprite) Resources.Load(pathName, typeof(Sprite));
        // Records the requested path, not the fallback one, so OnStartGame compares against the
        // theme that was asked for.
        _currentBackgroundPath = pathName;
        
        if (sprite == null)
		{
			sprite = (Sprite) Resources.Load("Background/bg1", typeof(Sprite));
		}

		gameObject.GetComponent<SpriteRenderer>().sprite = sprite;

	    SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
	    // Scaling is uniform: a width shortfall sets it first, and a height shortfall then
	    // overwrites it. For a 720x1280 screen and a 600x1000 sprite, 1.2 becomes 1.28. With no
	    // shortfall the previous scale stays.
	    if (GameRoot.ScreenWidth > (spriteRenderer.sprite.bounds.size.x))
	    {
	        float scale = GameRoot.ScreenWidth/(spriteRenderer.sprite.bounds.size.x);
            transform.localScale = new Vector3(scale, scale, 1);
        }

	    if (GameRoot.ScreenHeight > (spriteRenderer.sprite.bounds.size.y))
	    {
	        float scale = GameRoot.ScreenHeight/ (spriteRenderer.sprite.bounds.size.y);
            transform.localScale = new Vector3(scale, scale, 1);
        }
    }

    private void OnChangeTheme(BaseEvent evt)
    {
        setTexture(PlayerInfo.themeId.AtlasPath());
    }

    private void OnChangeBackground(BaseEvent evt)
    {
        setTexture(GameModels.MatchConfig.difficulty.DifficultyToTheme().AtlasPath());
    }

    private void OnStartGame(BaseEvent evt)
    {
        if (!GameModels.MatchConfig.difficulty.isSpecial() && PlayerInfo.autoThemeOn)
        {
            MahjongTheme newTheme;
            System.Array values = System.Enum.GetValues(typeof(MahjongTheme));

            do
            {
                // Draws from the first six theme values (RandomRange includes its upper bound) and
                // draws again until the theme is not special.
                newTheme = (MahjongTheme)values.GetValue(NGUITools.RandomRange(0, 5));
            }
            while (newTheme.isSpecial());
            PlayerInfo.themeId = newTheme;

            // Goes through the setter so the new theme is broadcast as well as drawn.
            Background_ID = PlayerInfo.themeId;
        }
        else if (_currentBackgroundPath != PlayerInfo.themeId.AtlasPath())
        {
            setTexture(PlayerInfo.themeId.AtlasPath());
        }
    }

    void Awake()
	{
		Background_ID = PlayerInfo.themeId;
        EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_BACKGROUND, OnChangeBackground);
        EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_THEME, OnChangeTheme);
        EventDispatcher.Instance.addEventListener(GameEvent.START_GAME, OnStartGame);
	}

    void OnDestroy()
    {
        EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_BACKGROUND, OnChangeBackground);
        EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_THEME, OnChangeTheme);
        EventDispatcher.Instance.removeEventListener(GameEvent.START_GAME, OnStartGame);
    }
}
