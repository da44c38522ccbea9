using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The game keeps its models, singletons and dispatcher in statics, once per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mahjong.Tests
{
    static class TestSetup
    {
        // Every save, preference and storage folder of this test run lands in a fresh temp folder.
        [ModuleInitializer]
        internal static void PointSavesAtTemp()
        {
            Environment.SetEnvironmentVariable("MAHJONG_SAVE", NewSaveFolder());
        }

        internal static string NewSaveFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mahjong-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
