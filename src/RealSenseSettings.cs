/*
 * Holds the mod's options as static fields that RimWorld's settings system saves and loads through
 * ExposeData, so every other class reads them directly without an instance. Holidays are kept as
 * one multi-line string of "month/day name" lines; ParseHolidays turns that text into a lookup
 * table, and the two default tables supply built-in dates.
 */
using System.Collections.Generic;
using Verse;

namespace RimTuberRealSense
{
    public class RealSenseSettings : ModSettings
    {
        public static bool WeatherEnabled = true;
        public static string CityName = "";
        public static bool AstronomyEnabled = true;
        public static bool HolidaysEnabled = true;
        public static bool SolarTermsEnabled = true;
        public static string CustomHolidays = ""; // 格式: "3/8 妇女节" 每行一个
        public static bool SteamTrackerEnabled = true;
        public static string CustomSteamPath = ""; // 手动指定 Steam 路径

        /// <summary>
        /// Each call builds a new dictionary, so a caller can add entries to it without touching
        /// later calls.
        /// </summary>
        public static Dictionary<string, string> GetDefaultHolidaysCN()
        {
            return new Dictionary<string, string>
            {
                { "1/1", "元旦" }, { "2/14", "情人节" }, { "5/1", "劳动节" },
                { "6/1", "儿童节" }, { "10/1", "国庆节" }, { "12/25", "圣诞节" },
            };
        }
        public static Dictionary<string, string> GetDefaultHolidaysEN()
        {
            return new Dictionary<string, string>
            {
                { "1/1", "New Year's Day" }, { "2/14", "Valentine's Day" }, { "3/17", "St. Patrick's Day" },
                { "10/31", "Halloween" },
                // Thanksgiving falls on the fourth Thursday of November
                { "11/" + (22 + (11 - (int)new System.DateTime(System.DateTime.Now.Year, 11, 1).DayOfWeek) % 7), "Thanksgiving" },
                { "12/25", "Christmas" },
            };
        }

        /// <summary>
        /// Splits on line breaks, cuts each line at its first space (or at its first tab when there
        /// is no space) into key and name, and keeps only keys that contain a slash and are at
        /// least three characters long; for example "3/8 妇女节" gives key "3/8". A later line with
        /// the same key replaces the earlier one. Keys are kept as typed, so "03/08" would not
        /// match the unpadded date key that GetHoliday builds.
        /// </summary>
        public static Dictionary<string, string> ParseHolidays(string raw)
        {
            var dict = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(raw)) return dict;
            foreach (var line in raw.Split(new[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                var trimmed = line.Trim();
                if (string.IsNullOrEmpty(trimmed)) continue;
                int sp = trimmed.IndexOf(' ');
                if (sp < 0) sp = trimmed.IndexOf('\t');
                if (sp >= 0)
                {
                    var key = trimmed.Substring(0, sp).Trim();
                    var val = trimmed.Substring(sp + 1).Trim();
                    if (key.Contains("/") && key.Length >= 3) dict[key] = val;
                }
            }
            return dict;
        }

        public override void ExposeData()
        {
            Scribe_Values.Look(ref WeatherEnabled, "WeatherEnabled", true);
            Scribe_Values.Look(ref CityName, "CityName", "");
            Scribe_Values.Look(ref AstronomyEnabled, "AstronomyEnabled", true);
            Scribe_Values.Look(ref HolidaysEnabled, "HolidaysEnabled", true);
            Scribe_Values.Look(ref SolarTermsEnabled, "SolarTermsEnabled", true);
            Scribe_Values.Look(ref CustomHolidays, "CustomHolidays", "");
            Scribe_Values.Look(ref SteamTrackerEnabled, "SteamTrackerEnabled", true);
            Scribe_Values.Look(ref CustomSteamPath, "CustomSteamPath", "");
            // Runs only while loading: an empty stored list, whether never set or saved empty, is
            // refilled with starter entries chosen by the active language, so a list cleared on
            // the settings page is filled again on the next load.
            if (Scribe.mode == LoadSaveMode.LoadingVars && string.IsNullOrEmpty(CustomHolidays))
            {
                if (LanguageDatabase.activeLanguage.FriendlyNameEnglish.Contains("Chinese"))
                    CustomHolidays = "1/1 元旦\n2/14 情人节\n5/1 劳动节\n6/1 儿童节\n10/1 国庆节\n12/25 圣诞节\n1/26 大叔生日";
                else
                    CustomHolidays = "1/1 New Year's Day\n2/14 Valentine's Day\n3/17 St. Patrick's Day\n10/31 Halloween\n12/25 Christmas\n1/26 Uncle's Birthday";
            }
            base.ExposeData();
        }
    }
}
