/*
 * Checks that MahjongAMFPrefs.LoadAMFData turns an old Flash save into PlayerInfoStoredData. The
 * test encodes a sample object with the nested Amf3 writer, deflates it, writes it at the path the
 * loader reads and checks each field; the file is deleted even when an assertion fails.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ionic.Zlib;
using Xunit;

namespace Mahjong.Tests
{
    public class FlashMigrationTests
    {
        const string FlashSave = "/data/data/air.com.lanlador.mahjong/com.lanlador.mahjong/Local Store/savegame.bin";

        // A minimal AMF3 writer for the Flash save's shape: one dynamic object of booleans, ints and dictionaries.
        class Amf3
        {
            readonly MemoryStream stream = new MemoryStream();

            public byte[] Bytes { get { return stream.ToArray(); } }

            /// <summary>
            /// AMF3 variable-length integer: seven bits per byte, high bit set on all but the last.
            /// Only the one- to three-byte forms are written, so values must lie in 0..2^21-1.
            /// Example: 200 = 1 × 128 + 72 gives 0x81 0x48.
            /// </summary>
            void U29(int value)
            {
                if (value < 0x80) { stream.WriteByte((byte)value); return; }
                if (value < 0x4000) { stream.WriteByte((byte)(value >> 7 | 0x80)); stream.WriteByte((byte)(value & 0x7F)); return; }
                stream.WriteByte((byte)(value >> 14 | 0x80)); stream.WriteByte((byte)(value >> 7 & 0x7F | 0x80)); stream.WriteByte((byte)(value & 0x7F));
            }

            /// <summary>
            /// Header length &lt;&lt; 1 | 1, whose low bit marks an inline value rather than a
            /// back-reference; the empty string is the single byte 0x01.
            /// </summary>
            public void Name(string text)
            {
                byte[] utf8 = Encoding.UTF8.GetBytes(text);
                U29(utf8.Length << 1 | 1);
                stream.Write(utf8, 0, utf8.Length);
            }

            /// <summary>
            /// Markers: 0x02/0x03 false/true, 0x04 integer, 0x06 string, 0x0D int vector, 0x11
            /// dictionary; other types write nothing.
            /// </summary>
            public void Value(object value)
            {
                switch (value)
                {
                    case bool b: stream.WriteByte((byte)(b ? 0x03 : 0x02)); break;
                    case int i: stream.WriteByte(0x04); U29(i); break;
                    case string s: stream.WriteByte(0x06); Name(s); break;
                    case int[] ints:
                        // Count header, a 0 fixed-length flag, then each int as four big-endian
                        // bytes.
                        stream.WriteByte(0x0D); U29(ints.Length << 1 | 1); stream.WriteByte(0);
                        foreach (int n in ints) { stream.WriteByte((byte)(n >> 24)); stream.WriteByte((byte)(n >> 16)); stream.WriteByte((byte)(n >> 8)); stream.WriteByte((byte)n); }
                        break;
                    case Dictionary<string, object> dictionary:
                        // Count header, a 0 weak-keys flag, then keys and values alternating.
                        stream.WriteByte(0x11); U29(dictionary.Count << 1 | 1); stream.WriteByte(0);
                        foreach (var pair in dictionary) { Value(pair.Key); Value(pair.Value); }
                        break;
                }
            }

            public void DynamicObject(Dictionary<string, object> members)
            {
                stream.WriteByte(0x0A);
                // 0x0B: traits inline, dynamic, no sealed members.
                U29(0x0B);
                // Anonymous class name; the empty name after the members ends the dynamic list.
                Name("");
                foreach (var pair in members) { Name(pair.Key); Value(pair.Value); }
                Name("");
            }
        }

        [Fact]
        public void TheDeflatedFlashSaveBecomesTheGamesStoredData()
        {
            var amf = new Amf3();
            amf.DynamicObject(new Dictionary<string, object>
            {
                ["musicOn"] = false,
                ["soundOn"] = true,
                ["firstTime"] = false,
                ["tileId"] = 2,
                ["selectedDifficulty"] = 1,
                ["unlockedLevels"] = new Dictionary<string, object> { ["0"] = 7, ["1"] = 3 },
                ["levelStars"] = new Dictionary<string, object> { ["0"] = new[] { 3, 2, 1 } },
                ["newFirstSeasonLevels"] = new Dictionary<string, object> { ["2"] = true },
            });
            Directory.CreateDirectory(Path.GetDirectoryName(FlashSave));
            // CompressBuffer gives raw deflate data, which the loader must inflate.
            File.WriteAllBytes(FlashSave, DeflateStream.CompressBuffer(amf.Bytes));
            try
            {
                PlayerInfoStoredData info = new MahjongAMFPrefs().LoadAMFData();

                Assert.False(info.musicOn);
                Assert.True(info.soundOn);
                Assert.False(info.firstTime);
                // Stored 2 maps to TILE_3 and 1 to MEDIUM; dictionary keys "0", "1", "2" map to
                // EASY, MEDIUM, HARD.
                Assert.Equal(MahjongTile.TILE_3, info.tileId);
                Assert.Equal(MahjongDifficulty.MEDIUM, info.selectedDifficulty);
                Assert.Equal(7, info.unlockedLevels[MahjongDifficulty.EASY]);
                Assert.Equal(3, info.unlockedLevels[MahjongDifficulty.MEDIUM]);
                Assert.Equal(new List<int> { 3, 2, 1 }, info.levelStars[MahjongDifficulty.EASY]);
                Assert.True(info.newFirstSeasonLevels[MahjongDifficulty.HARD]);
            }
            finally
            {
                File.Delete(FlashSave);
            }
        }
    }
}
