using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Xunit;
using Xunit.Abstractions;

// Models, App, PlayerPrefs and the engine's frame are static: the tests run one after another, the started program's
// first (in a fresh process, as the player starts it), then HudScreensTests', ServerEventsTests' and each *JobsTests' (on the same started
// program, before other tests replace its models), then the others by name.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Game.Tests.TestSetup", "Game.Tests")]

namespace Game.Tests
{
    sealed class TestSetup : ITestCollectionOrderer
    {
        // PlayerPrefs and FileSerializer fix their folder on first use: point it at a fresh temp folder before any test.
        [ModuleInitializer]
        internal static void Init()
        {
            // The GUID suffix keeps separate test runs from sharing one folder.
            var path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", path);
            // Request.BASE_URL is read once, maybe by another test's App: the port of GameFixture's server stand-in.
            Environment.SetEnvironmentVariable("BACKEND_URL", GameFixture.FreeUrl());
            // Delete throws DirectoryNotFoundException, an IOException, when nothing ever created
            // the folder. The exit must not fail for that.
            AppDomain.CurrentDomain.ProcessExit += (_, _) => { try { Directory.Delete(path, true); } catch (IOException) { } };
        }

        /// <summary>
        /// The collections are ranked 0 to 4 and sorted by name within a rank. The "." prefix keeps
        /// a class whose name merely ends in the same text from matching. Ordinal sorting keeps the
        /// order independent of culture.
        /// </summary>
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections) =>
            collections.OrderBy(c => c.DisplayName.EndsWith("." + nameof(ProgramStartsTests)) ? 0 : c.DisplayName.EndsWith("." + nameof(HudScreensTests)) ? 1
                : c.DisplayName.EndsWith("." + nameof(ServerEventsTests)) ? 2
                : c.DisplayName.EndsWith("JobsTests") ? 3 : 4)
                .ThenBy(c => c.DisplayName, StringComparer.Ordinal);
    }
}
