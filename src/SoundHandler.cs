/*
 * Connects sound events to audio clips. On Start it subscribes one handler for each SoundEvent
 * name, which plays its clip through SoundBoxController either as an effect or as background
 * music, plus handlers for UI changes to the music and sound settings. The game music track
 * depends on the current match difficulty, and an effect clip left unassigned is skipped.
 */
using Renvarix;
using Mahjong;
using UnityEngine;

public class SoundHandler : MonoBehaviour
{
    private static string TAG = "SoundHandler";
    public AudioClip ButtonFX;
    public AudioClip EndGameFX;
    public AudioClip UndoFX;
    public AudioClip OpenPopupFX;
    public AudioClip MatchFX;
    public AudioClip LobbyFX;
    public AudioClip UnfreezeFX;
    public AudioClip FreezeFX;
    public AudioClip HighlightFX;
    public AudioClip StarFX;
    public AudioClip ClosePopupFX;
    public AudioClip HintFX;
    public AudioClip HitFX;
    public AudioClip GameMusic;
    public AudioClip CasinoMusic;
    public AudioClip FootballMusic;
    // Use this for initialization

    void Start()
    {
        // Each handler ignores the event payload; only the event name selects the clip.
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.BUTTON_SOUND, (evt) =>
        {
            PlayFx(ButtonFX);
        });
        // The lobby clip goes through the background music path with looping off, unlike the other
        // clips, which play as effects.
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.LOBBY_SOUND, (evt) =>
        {
            PlayMusic(LobbyFX, false);
        });
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.UNDO_SOUND, (evt) =>
        {
            PlayFx(UndoFX);
        });
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.HIGHLIGHT, (evt) =>
        {
            PlayFx(HighlightFX);
        });
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.HINT_SOUND, (evt) =>
        {
            PlayFx(HintFX);
        });
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.ENDGAME_SOUND, (evt) =>
        {
            PlayFx(EndGameFX);
        });
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.OPENPOPUP_SOUND, (evt) =>
        {
            PlayFx(OpenPopupFX);
        });
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.MATCH_SOUND, (evt) =>
        {
            PlayFx(MatchFX);
        });
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.FREEZE_SOUND, (evt) =>
        {
            PlayFx(FreezeFX);
        });
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.UNFREEZE_SOUND, (evt) =>
        {
            PlayFx(UnfreezeFX);
        });
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.STAR_SOUND, (evt) =>
        {
            PlayFx(StarFX);
        });
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.CLOSEPOUP_SOUND, (evt) =>
        {
            PlayFx(ClosePopupFX);
        });
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.HIT_SOUND, (evt) =>
        {
            PlayFx(HitFX);
        });
        // The track is chosen from the difficulty at the moment the event arrives.
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.START_MUSIC, (evt) =>
        {
            PlayMusic();
        });
        EventDispatcher.Instance.addEventListener(Mahjong.SoundEvent.STOP_MUSIC, (evt) =>
        {
            StopMusic();
        });

        // Setting changes arrive under UIEvent names rather than SoundEvent names.
        EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_MUSIC, OnMusicChange);
        EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_SOUND, OnSoundChange);
    }

    /// <summary>
    /// Pauses or resumes the existing background source based on the saved musicOn setting without
    /// starting a new track; an AudioSource keeps its position while paused.
    /// </summary>
    void OnMusicChange(BaseEvent evt)
    {
        if (GameModels.PlayerInfo.musicOn)
        {
            SoundBoxController.Instance.BackgroundSource().Play();
        }
        else
        {
            SoundBoxController.Instance.BackgroundSource().Pause();
        }
    }

    /// <summary>
    /// Empty, so a sound setting change has no effect in this class.
    /// </summary>
    void OnSoundChange(BaseEvent evt)
    {
    }

    /// <summary>
    /// Null clips are ignored, and effects play at volume 1.
    /// </summary>
    void PlayFx(AudioClip fx)
    {
        if (fx != null)
        {
            GLog.d(TAG, "PlayFx: " + fx.name);
            SoundBoxController.Instance.PlayFX(fx, 1f);
        }
    }

	void StopMusic()
	{
		SoundBoxController.Instance.StopMusic ();
	}

    /// <summary>
    /// CASINO and FOOTBALL have their own tracks, and every other difficulty, including FRUITS,
    /// uses GameMusic.
    /// </summary>
    void PlayMusic()
    {
        MahjongDifficulty diff = GameModels.MatchConfig.difficulty;
        if (diff == MahjongDifficulty.CASINO)
        {
            PlayMusic(CasinoMusic, true);
        }
        else if (diff == MahjongDifficulty.FOOTBALL)
        {
            PlayMusic(FootballMusic, true);
        }
        else
        {
            PlayMusic(GameMusic, true);
        }
    }

    /// <summary>
    /// Volume is fixed at 1.
    /// </summary>
    void PlayMusic(AudioClip music, bool loop)
    {
        SoundBoxController.Instance.PlayBackground(music, 1,loop);
    }
}
