// Drives the example as a player would: a fresh data folder and culture, the typed commands, the screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Play
    {
        /// <summary>A first run: empty data folder, the given system culture, the named scene (or build index 0).</summary>
        public static void FirstRun(string scene = null, string culture = "en-US")
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            Example.Program.Start(scene);
        }

        /// <summary>The program run again on the same data folder.</summary>
        public static void NextRun(string scene = null) => Example.Program.Start(scene);

        public static void Do(params string[] commands)
        {
            foreach (string c in commands) Example.Program.Run(c, TextWriter.Null);
        }

        public static string Text(string name) =>
            Example.Program.Screen().Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).FirstOrDefault();

        public static GameObject Find(string name) => GameObject.Find(name);
    }
}
