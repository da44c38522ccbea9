using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Mahjong.Tests
{
    public class SaveTests : IDisposable
    {
        /// <summary>
        /// The earlier value is kept so Dispose can put it back after each test.
        /// </summary>
        readonly string before = Environment.GetEnvironmentVariable("MAHJONG_SAVE");
        readonly string internalDir, externalDir;

        public SaveTests()
        {
            // Each test instance gets its own folder, so save files from one test never reach
            // another.
            Environment.SetEnvironmentVariable("MAHJONG_SAVE", TestSetup.NewSaveFolder());
            // The storage paths are asked for only after MAHJONG_SAVE has been set.
            var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            internalDir = activity.Call<string>("getInternalStorageDataPath");
            externalDir = activity.Call<string>("getExternalStorageDataPath");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("MAHJONG_SAVE", before);
        }

        static string SaveWithUnlocked(int easy)
        {
            // For example, SaveWithUnlocked(3) gives a save whose unlockedLevels.EASY is 3.
            return new JObject { ["unlockedLevels"] = new JObject { ["EASY"] = easy } }.ToString();
        }

        int BackupUnlocked()
        {
            // This throws if no backup was written or it lacks the EASY entry.
            return (int)JObject.Parse(File.ReadAllText(Path.Combine(internalDir, "savegamev2.bak")))["unlockedLevels"]["EASY"];
        }

        [Fact]
        public void ProgressKeepsTheBestAndSurvivesARestart()
        {
            var player = new LocalFilePlayerInfo();
            Assert.True(player.firstTime);
            // A fresh player starts with two levels unlocked, shown here on HARD.
            Assert.Equal(2, player.getLastUnlockedLevel(MahjongDifficulty.HARD));

            // The lower score, stars and unlock written second must not replace the higher ones:
            // the best of each is kept.
            player.setLevelScore(MahjongDifficulty.EASY, 2, 500);
            player.setLevelScore(MahjongDifficulty.EASY, 2, 300);
            player.setLevelStars(MahjongDifficulty.EASY, 2, 3);
            player.setLevelStars(MahjongDifficulty.EASY, 2, 1);
            player.setLevelUnlocked(MahjongDifficulty.EASY, 4);
            player.setLevelUnlocked(MahjongDifficulty.EASY, 3);
            player.firstTime = false;

            var again = new LocalFilePlayerInfo();
            Assert.False(again.firstTime);
            Assert.Equal(500, again.getLevelScore(MahjongDifficulty.EASY, 2));
            // A level never played reads as 0.
            Assert.Equal(0, again.getLevelScore(MahjongDifficulty.EASY, 1));
            Assert.Equal(3, again.getLevelStars(MahjongDifficulty.EASY, 2));
            Assert.Equal(4, again.getLastUnlockedLevel(MahjongDifficulty.EASY));
            // Totals add up over all levels, and only level 2 has values here.
            Assert.Equal(500, again.getTotalScore());
            Assert.Equal(3, again.getTotalStars());
        }

        [Fact]
        public void TheCopyWithMoreUnlockedLevelsWinsAndTheOtherIsKeptAsBackup()
        {
            File.WriteAllText(Path.Combine(internalDir, "savegamev2.bin"), SaveWithUnlocked(3));
            File.WriteAllText(Path.Combine(externalDir, "savegamev2.bin"), SaveWithUnlocked(9));

            // The external copy has 9 unlocked against 3, so it wins and its file is removed,
            // while the internal 3 goes to the backup.
            Assert.Equal(9, new LocalFilePlayerInfo().getLastUnlockedLevel(MahjongDifficulty.EASY));
            Assert.False(File.Exists(Path.Combine(externalDir, "savegamev2.bin")));
            Assert.Equal(3, BackupUnlocked());

            // On a tie or a smaller external copy the internal one stays.
            File.WriteAllText(Path.Combine(externalDir, "savegamev2.bin"), SaveWithUnlocked(4));
            // Now the external 4 loses to the internal 9, and the 4 becomes the backup.
            Assert.Equal(9, new LocalFilePlayerInfo().getLastUnlockedLevel(MahjongDifficulty.EASY));
            Assert.Equal(4, BackupUnlocked());
        }

        [Fact]
        public void AnOnlyExternalOrOldSaveIsMovedInAndRaisedToTwoLevels()
        {
            File.WriteAllText(Path.Combine(externalDir, "savegamev2.bin"), SaveWithUnlocked(1));

            var player = new LocalFilePlayerInfo();
            // A lone external save is moved inside and raised from 1 to 2. FRUITS also reads 2
            // although the save never mentions it.
            Assert.Equal(2, player.getLastUnlockedLevel(MahjongDifficulty.EASY));
            Assert.Equal(2, player.getLastUnlockedLevel(MahjongDifficulty.FRUITS));
            Assert.True(File.Exists(Path.Combine(internalDir, "savegamev2.bin")));
            Assert.False(File.Exists(Path.Combine(externalDir, "savegamev2.bin")));
        }

        [Fact]
        public void WithoutExternalStorageTheInternalSaveIsRead()
        {
            File.WriteAllText(Path.Combine(internalDir, "savegamev2.bin"), SaveWithUnlocked(7));
            // DeviceSettings.Data is shared static state, so the flag is set back in finally.
            var activity = (JObject)DeviceSettings.Data["activity"];
            activity["isExternalStorageReadable"] = false;
            try
            {
                Assert.Equal(7, new LocalFilePlayerInfo().getLastUnlockedLevel(MahjongDifficulty.EASY));
            }
            finally
            {
                activity["isExternalStorageReadable"] = true;
            }
        }
    }
}
