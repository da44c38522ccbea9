/*
 * Gives static access to shared game models. PlayerInfo and LevelProvider look up their singletons
 * on every read, while one MatchConfig and one MahjongGame are created once in the static
 * constructor.
 */
using UnityEngine;

namespace Mahjong {
    public class GameModels {
        public static IPlayerInfo PlayerInfo { get { return Singleton<LocalFilePlayerInfo>.Instance; } private set { } }
        public static ILevelProvider LevelProvider { get { return Singleton<EmbeddedAssetLevelProvider>.Instance; } private set { } }

        private static MatchConfig matchConfig;
        public static MatchConfig MatchConfig { get { return matchConfig; } private set { } }

        private static MahjongGame mahjongGame;
        public static MahjongGame MahjongGame { get { return mahjongGame; } private set { } }

        static GameModels() {
            matchConfig = new MatchConfig ();
            mahjongGame = new MahjongGame ();
        }
    }
}
