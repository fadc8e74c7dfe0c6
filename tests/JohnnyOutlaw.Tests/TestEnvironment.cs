using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace JohnnyOutlaw.Tests
{
    static class TestEnvironment
    {
        /// <summary>
        /// Saves and settings go to a fresh folder, never the user's own; sound goes to OpenAL's null output.
        /// </summary>
        [ModuleInitializer]
        internal static void Initialize()
        {
            // A new GUID folder per run, so runs never share saves or settings.
            string home = Path.Combine(Path.GetTempPath(), "johnny-outlaw-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            // Set before any test code runs, so the game's save path, read back through
            // SaveFolder, resolves inside the new folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            Environment.SetEnvironmentVariable("ALSOFT_DRIVERS", "null");
        }

        public static string SaveFolder
        {
            // "x" is only a file name used to get the save folder.
            get { return Path.GetDirectoryName(DataManager.GetFullPath("x")); }
        }
    }
}
