using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// Models, App, PlayerPrefs and the engine's frame are static: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    static class TestSetup
    {
        // PlayerPrefs and FileSerializer fix their folder on first use: point it at a fresh temp folder before any test.
        [ModuleInitializer]
        internal static void Init()
        {
            var path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", path);
            AppDomain.CurrentDomain.ProcessExit += (_, _) => { try { Directory.Delete(path, true); } catch (IOException) { } };
        }
    }
}
