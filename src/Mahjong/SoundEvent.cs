/*
 * Names the sound and music events that SoundHandler listens for; a sender must dispatch exactly
 * these strings to trigger each sound.
 */
namespace Mahjong
{
    public class SoundEvent
    {
        //Sound
        public const string UNDO_SOUND = "undoSound";
        public const string HINT_SOUND = "hintSound";
        public const string BUTTON_SOUND = "BUTTON_TOUCH";
        public const string HIGHLIGHT = "HIGHLIGHT";
        public const string ENDGAME_SOUND = "ENDGAME_SOUND";
        public const string OPENPOPUP_SOUND = "OPENPOPUP_SOUND";
        public const string MATCH_SOUND = "MATCH_SOUND";
        public const string LOBBY_SOUND = "LOBBY_SOUND";
        public const string FREEZE_SOUND = "FREEZE_SOUND";
        public const string UNFREEZE_SOUND = "UNFREEZE_SOUND";
        public const string STAR_SOUND = "STAR_SOUND";
        public const string CLOSEPOUP_SOUND = "CLOSEPOUP_SOUND";
        public const string HIT_SOUND = "HIT_SOUND";

        /// <summary>
        /// These four are static fields rather than constants, so they can be reassigned at run
        /// time and cannot be used where a constant is required.
        /// </summary>
        public static string START_MUSIC = "START_MUSIC";
        public static string STOP_MUSIC = "STOP_MUSIC";	

        public static string MUSIC_SWITCHED_OFF = "musicSwitchedOff";
        public static string MUSIC_SWITCHED_ON = "musicSwitchedOn";	
    }
}
