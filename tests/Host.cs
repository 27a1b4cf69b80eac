using RimTuber;
using RimTuberRealSense;
using System;
using System.IO;
using Verse;
using Xunit;

// The mod keeps its state in static fields, as in the game, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RimTuberRealSense.Tests
{
    /// <summary>
    /// Plays the game's part once: config folder, the mod's content pack on the repository root,
    /// and the mod itself subscribed to RimTuber's event.
    /// </summary>
    internal static class Host
    {
        public static readonly ModContentPack Content;
        public static readonly RimTuberRealSenseMod Mod;

        static Host()
        {
            GenFilePaths.ConfigFolderPath = TempDir();
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "About", "About.xml"))) root = Path.GetDirectoryName(root);
            Content = new ModContentPack(root);
            Mod = new RimTuberRealSenseMod(Content);
        }

        /// <summary>
        /// Holidays on and every other section off, so each test turns on only what it looks at.
        /// </summary>
        public static void Start(string language, bool networkApi = true)
        {
            LanguageDatabase.activeLanguage = new LoadedLanguage(language);
            RimTuberSettings.UseNetworkAPI = networkApi;
            Prefs.DevMode = true;
            RealSenseSettings.WeatherEnabled = RealSenseSettings.AstronomyEnabled = RealSenseSettings.SolarTermsEnabled = RealSenseSettings.SteamTrackerEnabled = false;
            RealSenseSettings.HolidaysEnabled = true;
            RealSenseSettings.CityName = RealSenseSettings.CustomHolidays = RealSenseSettings.CustomSteamPath = "";
        }

        public static string Frame() => TextGui.Draw(Mod.DoSettingsWindowContents);
        public static string Context() => GameContextBuilder.BuildExtraContext();

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rtrs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Runs a frame with the console captured and returns what was printed.
        /// </summary>
        public static string FrameConsole()
        {
            var output = new StringWriter();
            var old = Console.Out;
            Console.SetOut(output);
            try { Frame(); }
            finally { Console.SetOut(old); }
            return output.ToString();
        }
    }
}
