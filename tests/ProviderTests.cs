using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Verse;
using WeatherStandIn;
using Xunit;

namespace RimTuberRealSense.Tests
{
    public class ProviderTests
    {
        /// <summary>
        /// Each weather test reads Server. That makes sure this initializer has run, so the server
        /// is listening and the variable is set before the fetch.
        /// </summary>
        private static readonly WeatherServer Server = StartServer();

        private static WeatherServer StartServer()
        {
            // Port 0 lets the system pick a free port, which is read and then freed for the
            // server.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new WeatherServer(port);
            Environment.SetEnvironmentVariable("RIMTUBER_RS_WEATHER_URL", server.Url);
            return server;
        }

        /// <summary>
        /// Types the city into the page, saves as the settings window does, and waits for the fetch.
        /// </summary>
        private static void SaveCity(string language, string city)
        {
            Host.Start(language);
            RealSenseSettings.WeatherEnabled = RealSenseSettings.AstronomyEnabled = true;
            // With weather on, field 1 is the city name.
            TextGui.Type(1, city);
            Host.Frame();
            Host.Mod.WriteSettings();
            // This polls every 100 ms while the status starts with "Fetching", up to 100 times, so
            // it waits about ten seconds at most.
            for (int i = 0; i < 100 && WeatherProvider.GetStatusText(false).StartsWith("Fetching"); i++) Thread.Sleep(100);
        }

        [Fact]
        public void WeatherOfKnownCityReachesPageContextAndSunTimes()
        {
            Assert.NotNull(Server);
            SaveCity("English", "London");
            Assert.Contains("Current weather: Light rain, 12°C, humidity 81%", Host.Frame());
            Assert.StartsWith("Real world: London, Light rain, 12°C, humidity 81%; Moon: ", Host.Context());
            // London, 2024-06-21: sunrise 03:43 UTC, sunset 20:21 UTC.
            string[] times = AstronomyCalculator.GetSunriseSunset(false, new DateTime(2024, 6, 21)).Replace("Sunrise ", "").Split(new[] { ", sunset " }, 0);
            AssertNear(new DateTime(2024, 6, 21, 3, 43, 0, DateTimeKind.Utc), times[0]);
            AssertNear(new DateTime(2024, 6, 21, 20, 21, 0, DateTimeKind.Utc), times[1]);

            SaveCity("ChineseSimplified", "北京");
            // The Chinese line uses full-width punctuation and the lang_zh description.
            Assert.StartsWith("现实世界：北京，晴，-3°C，湿度35%；月相: ", Host.Context());
        }

        private static void AssertNear(DateTime utc, string localTime)
        {
            // The UTC reference is turned into this machine's local time. For example, 03:43 UTC
            // at UTC+1 becomes 04:43, and a result of "04:45" is 2 minutes off, which passes the
            // 3-minute limit.
            var expected = utc.ToLocalTime().TimeOfDay;
            var actual = DateTime.ParseExact(localTime, "HH:mm", CultureInfo.InvariantCulture).TimeOfDay;
            Assert.InRange(Math.Abs((expected - actual).TotalMinutes), 0, 3);
        }

        [Fact]
        public void UnknownCityShowsTheErrorAndAddsNothing()
        {
            Assert.NotNull(Server);
            SaveCity("English", "Atlantis");
            Assert.Contains("Weather fetch failed: ", Host.Frame());
            Assert.Contains("404", WeatherProvider.GetDebugInfo());
            Assert.Equal("", AstronomyCalculator.GetSunriseSunset(false));
            Assert.DoesNotContain("Atlantis", Host.Context());
        }

        [Fact]
        public void MoonPhaseFollowsTheMeanSynodicMonth()
        {
            Assert.Equal("New Moon", AstronomyCalculator.GetMoonPhase(false, new DateTime(2024, 1, 11, 11, 57, 0, DateTimeKind.Utc)));
            Assert.Equal("First Quarter", AstronomyCalculator.GetMoonPhase(false, new DateTime(2024, 1, 18, 3, 53, 0, DateTimeKind.Utc)));
            // Before the reference new moon of 2000.
            Assert.Equal("满月", AstronomyCalculator.GetMoonPhase(true, new DateTime(1999, 12, 22, 17, 31, 0, DateTimeKind.Utc)));
        }

        [Fact]
        public void SolarTermsFallOnTheirBeijingDates()
        {
            // A term shows only on its own day, so 22 December gives nothing.
            Assert.Equal("Solar term today: Winter Solstice", SolarTermCalculator.GetTodaySolarTerm(false, new DateTime(2024, 12, 21)));
            Assert.Equal("", SolarTermCalculator.GetTodaySolarTerm(false, new DateTime(2024, 12, 22)));
            // 0° is crossed on the day of the spring equinox.
            Assert.Equal("今日节气：春分", SolarTermCalculator.GetTodaySolarTerm(true, new DateTime(2025, 3, 20)));
            // A term 7 days ahead is announced, but at 8 days, from 13 December, nothing is
            // returned.
            Assert.Equal("Next solar term: Winter Solstice in 7 days", SolarTermCalculator.GetNextSolarTerm(false, new DateTime(2024, 12, 14)));
            Assert.Equal("", SolarTermCalculator.GetNextSolarTerm(false, new DateTime(2024, 12, 13)));
        }

        [Fact]
        public void SteamFolderGivesRecentGamesNewestFirst()
        {
            // Alpha and Gamma go in the Steam folder's own steamapps. Beta goes in a second
            // library, found only through libraryfolders.vdf.
            string steam = Host.TempDir(), library = Host.TempDir();
            Manifest(steam, "10", "Alpha");
            Manifest(steam, "30", "Gamma");
            Manifest(library, "20", "Beta");
            File.WriteAllText(Path.Combine(steam, "steamapps", "libraryfolders.vdf"),
                $"\"libraryfolders\"\n{{\n\t\"0\"\n\t{{\n\t\t\"path\"\t\t\"{library}\"\n\t}}\n}}\n");
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Directory.CreateDirectory(Path.Combine(steam, "userdata", "42", "config"));
            // LastPlayed is in Unix seconds: Beta an hour ago, Alpha two days ago, and Gamma
            // thirty days ago, outside the 7-day window. That leaves two games, newest first, and
            // Gamma is left out despite having the most playtime.
            File.WriteAllText(Path.Combine(steam, "userdata", "42", "config", "localconfig.vdf"),
                "\"UserLocalConfigStore\" { \"Software\" { \"Valve\" { \"Steam\" { \"apps\" { "
                + $"\"10\" {{ \"LastPlayed\" \"{now - 2 * 86400}\" \"Playtime\" \"90\" }} "
                + $"\"20\" {{ \"LastPlayed\" \"{now - 3600}\" \"Playtime\" \"5\" }} "
                + $"\"30\" {{ \"LastPlayed\" \"{now - 30 * 86400}\" \"Playtime\" \"600\" }} }} }} }} }} }}");

            Host.Start("English");
            RealSenseSettings.SteamTrackerEnabled = true;
            // Fields with weather off: 1-3 the new holiday, 4 the Steam path.
            TextGui.Type(4, steam);
            TextGui.Press("Refresh Steam");
            // The first frame applies the refresh, and the second one shows its result.
            Host.Frame();
            string frame = Host.Frame();
            Assert.Contains("2 games played in the last 7 days", frame);
            Assert.Contains("Recently played on Steam: Beta, Alpha", frame);
            Assert.EndsWith("; Recently played on Steam: Beta, Alpha", Host.Context());

            // A path that does not exist gives the not-found status and takes the Steam part out
            // of the context.
            TextGui.Type(4, library + "-none");
            TextGui.Press("Refresh Steam");
            Host.Frame();
            Assert.Contains("Steam folder not found", Host.Frame());
            Assert.DoesNotContain("Steam", Host.Context());
        }

        /// <summary>
        /// This writes steamapps/appmanifest_&lt;id&gt;.acf, holding the appid and name the tracker
        /// reads.
        /// </summary>
        private static void Manifest(string library, string id, string name)
        {
            Directory.CreateDirectory(Path.Combine(library, "steamapps"));
            File.WriteAllText(Path.Combine(library, "steamapps", $"appmanifest_{id}.acf"),
                $"\"AppState\"\n{{\n\t\"appid\"\t\t\"{id}\"\n\t\"name\"\t\t\"{name}\"\n}}\n");
        }
    }
}
