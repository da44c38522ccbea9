using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Model class that stores the player data.
/// </summary>
namespace Mahjong
{
    /// <summary>
    /// Serialized as the save data, so renaming or removing a field can break existing saves.
    /// </summary>
    [Serializable]
    public class PlayerInfoStoredData {

        /// <summary>
        /// Stores the amount of unlocked levels of each difficulty.
        /// </summary>
        public Dictionary<MahjongDifficulty, int> unlockedLevels = new Dictionary<MahjongDifficulty, int> ();

        /// <summary>
        /// Stores the amount of points in each level of each difficulty, validating only if the new item is greater than the previous one
        /// </summary>
        public Dictionary<MahjongDifficulty, List<double>> levelScore = new Dictionary<MahjongDifficulty, List<double>> ();

        /// <summary>
        /// Stores the amount of stars in each level of each difficulty, validating only if the new item is greater than the previous one
        /// </summary>
        public Dictionary<MahjongDifficulty, List<int>> levelStars = new Dictionary<MahjongDifficulty, List<int>> ();

        /// <summary>
        /// Stores the state of music.
        /// </summary>
        public bool musicOn = true;

        /// <summary>
        /// Stores the state of sound.
        /// </summary>
        public bool soundOn = true;

        /// <summary>
        /// Stores the state auto theme preference.
        /// </summary>
        public bool autoThemeOn = true;

        /// <summary>
        /// Stores the state highlight preference.
        /// </summary>
        public bool highlightOn = true;

        /// <summary>
        /// Stores the state of the player control
        /// </summary>
        public bool firstTime = true;

        /// <summary>
        /// has the player ever installed or updated the game? useful just for the first run to unlock all special themes. later in the game we deal with user expectatives
        /// </summary>
        public bool firstRunSinceInstallOrUpdate = true;

        /// <summary>
        /// Stores the player selected theme.
        /// </summary>
        public MahjongTheme themeId;

        /// <summary>
        /// Stores the player selected tile.
        /// </summary>
        public MahjongTile tileId;
        
        /// <summary>
        /// Stores the player selected difficulty.
        /// </summary>
        public MahjongDifficulty selectedDifficulty;

        /// <summary>
        /// Stores levels that should be highlighted
        /// </summary>
        public Dictionary<MahjongDifficulty, bool> newFirstSeasonLevels;
        /// <summary>
        /// Not included in ToString.
        /// </summary>
        public long lastUpdatePopupShown;

        public PlayerInfoStoredData ()
        {
        }

        public override string ToString ()
        {
            string s = string.Concat ("unlockedLevels: ", unlockedLevels,
                "\nlevelScore: ", levelScore,
                "\nlevelStars: ", levelStars, 
                "\nmusicOn: ", musicOn, 
                "\nautoThemeOn: ", autoThemeOn, 
                "\nsoundOn: ", soundOn, 
                "\nthemeId: ", themeId, 
                "\ntileId: ", tileId,
                "\nselectedDifficulty: ", selectedDifficulty,
                "\nfirstTime: ", firstTime,
                "\nnewFirstSeasonLevels: ", newFirstSeasonLevels);

            return s;
        }
    }
}
