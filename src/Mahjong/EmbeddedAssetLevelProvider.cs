/*
 * Serves Mahjong levels from JSON text files under the streaming assets folder, one file per level
 * number in one folder per difficulty, and reports each difficulty's level count and the stars
 * needed to unlock it. getLevel builds the path, reads the text through WWW when the path is a URL
 * or from disk otherwise, and parses it with MiniJSON into a MahjongLevel. The level's map is
 * copied into a jagged int array of layers, rows and cells. The same count constants bound the
 * level numbers in getLevel and are returned by getNumLevels.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Mahjong
{
    public class EmbeddedAssetLevelProvider : Singleton<EmbeddedAssetLevelProvider>, ILevelProvider
    {
        private static string TAG = "EmbeddedAssetLevelProvider";
        /// <summary>
        /// Highest level number for each difficulty; getLevel returns null for any level above it.
        /// </summary>
        private const int EASY_LEVELS = 100;
        private const int MEDIUM_LEVELS = 265;
        private const int HARD_LEVELS = 315;
        private const int FOOTBALL_LEVELS = 215;
        private const int CASINO_LEVELS = 215;
        private const int FRUIT_LEVELS = 200;

        /// <summary>
        /// Total stars a player needs before each difficulty unlocks, as returned by
        /// getUnlockStars.
        /// </summary>
        private const int EASY_UNLOCK_STARS = 0;
        private const int MEDIUM_UNLOCK_STARS = 0;
        private const int HARD_UNLOCK_STARS = 80;
        private const int FOOTBALL_UNLOCK_STARS = 150;
        private const int CASINO_UNLOCK_STARS = 350;
        private const int FRUITS_UNLOCK_STARS = 500;

        public MahjongLevel getLevel(MahjongDifficulty difficulty, int level)
        {
            // Level numbers start at 1, so 0 is always refused.
            if (level == 0)
            {
                //Explicitly disable level 0
                return null;
            }
            string mapPath = "levels/";
            if (difficulty == MahjongDifficulty.EASY)
            {
                if (level > EASY_LEVELS) { return null; }
                mapPath += "easy/";
            }
            else if (difficulty == MahjongDifficulty.MEDIUM)
            {
                if (level > MEDIUM_LEVELS) { return null; }
                mapPath += "medium/";
            }
            else if (difficulty == MahjongDifficulty.HARD)
            {
                if (level > HARD_LEVELS) { return null; }
                mapPath += "hard/";
            }
            else if (difficulty == MahjongDifficulty.FOOTBALL)
            {
                if (level > FOOTBALL_LEVELS) { return null; }
                mapPath += "soccer/";
            }
            else if (difficulty == MahjongDifficulty.CASINO)
            {
                if (level > CASINO_LEVELS) { return null; }
                mapPath += "casino/";
            }
            else if (difficulty == MahjongDifficulty.FRUITS)
            {
                if (level > FRUIT_LEVELS) { return null;}
                mapPath += "fruits/";
            }
            // For HARD level 12 the path becomes levels/hard/12.txt, and a difficulty not listed
            // above leaves it as levels/12.txt.
            mapPath = mapPath + level + ".txt";

            string fullPath = Path.Combine (Application.streamingAssetsPath, mapPath);
            string content = null;
            // A path containing :// cannot be read with File, so it is fetched through WWW, and
            // the empty loop blocks the calling thread until the download completes.
            if (fullPath.Contains ("://")) {
                var www = new WWW (fullPath);
                while (!www.isDone) {
                    //busy-wait
                }
                content = www.text;
            } else {
                content = File.ReadAllText(fullPath);
            }
            // MiniJSON returns whole numbers as long, so the fields below are cast to long. A
            // missing key throws KeyNotFoundException, and text that is not a JSON object leaves
            // dic null, so the first lookup throws.
            var dic = Json.Deserialize(content) as Dictionary<string, object>;
            GLog.d(TAG, "MAP: " + content);
            var mapLevel = new MahjongLevel();
            mapLevel.name = (string)dic["name"];
            mapLevel.totalTiles = (long)dic["totalTiles"];
            mapLevel.uniqueTiles = (long)dic["uniqueTiles"];
            mapLevel.layers = (long)dic["layers"];
            mapLevel.width = (long)dic["width"];
            mapLevel.height = (long)dic["height"];
            // identifier and difficulty come from the request and not from the file.
            mapLevel.identifier = level;
            mapLevel.difficulty = difficulty;
            var map = (IList)dic["map"];

            // map is nested as layers, then rows, then cells. Each row gets its own array sized
            // from the JSON, so rows may differ in length, and Convert.ToInt32 narrows each long
            // value to an int.
            var copyMap = new int[map.Count][][];
            for (int i = 0; i < map.Count; i++)
            {
                var layer = (IList)map[i];
                copyMap[i] = new int[layer.Count][];
                for (int j = 0; j < layer.Count; j++)
                {
                    var row = (IList)layer[j];
                    copyMap[i][j] = new int[row.Count];
                    for (int k = 0; k < row.Count; k++)
                    {
                        copyMap[i][j][k] = Convert.ToInt32(row[k]);
                    }
                }
            }
            mapLevel.map = copyMap;
            return mapLevel;
        }

        /// <summary>
        /// Returns the level count for a difficulty, or 0 for a difficulty not listed.
        /// </summary>
        public int getNumLevels(MahjongDifficulty difficulty)
        {
            if (difficulty == MahjongDifficulty.EASY)
            {
                return EASY_LEVELS;
            }
            if (difficulty == MahjongDifficulty.MEDIUM)
            {
                return MEDIUM_LEVELS;
            }
            if (difficulty == MahjongDifficulty.HARD)
            {
                return HARD_LEVELS;
            }
            if (difficulty == MahjongDifficulty.FOOTBALL)
            {
                return FOOTBALL_LEVELS;
            }
            if (difficulty == MahjongDifficulty.CASINO)
            {
                return CASINO_LEVELS;
            }
            if (difficulty == MahjongDifficulty.FRUITS)
            {
                return FRUIT_LEVELS;
            }
            return 0;
        }

        /// <summary>
        /// EASY, MEDIUM and any difficulty not listed need 0 stars.
        /// </summary>
        public int getUnlockStars(MahjongDifficulty difficulty)
        {
            if (difficulty == MahjongDifficulty.EASY)
            {
                return EASY_UNLOCK_STARS;
            }
            if (difficulty == MahjongDifficulty.MEDIUM)
            {
                return MEDIUM_UNLOCK_STARS;
            }
            if (difficulty == MahjongDifficulty.HARD)
            {
                return HARD_UNLOCK_STARS;
            }
            if (difficulty == MahjongDifficulty.FOOTBALL)
            {
                return FOOTBALL_UNLOCK_STARS;
            }
            if (difficulty == MahjongDifficulty.CASINO)
            {
                return CASINO_UNLOCK_STARS;
            }
            if (difficulty == MahjongDifficulty.FRUITS)
            {
                return FRUITS_UNLOCK_STARS;
            }
            return 0;
        }
    }
}
