/*
 * These tests drive the mod only through Host and TextGui: Host.Start resets the language and
 * settings, and the tests then fill fields with TextGui.Type or press buttons with TextGui.Press.
 * In each test the input acts on the next drawn frame, so every Press is followed by Host.Frame or
 * Host.FrameConsole before anything is checked. They cover the context line in network mode and in
 * both languages, today's holiday and the developer buttons, editing the holiday list, saving and
 * reloading settings, and the page's translations.
 */
using RimTuber;
using System;
using UnityEngine;
using Verse;
using Xunit;

namespace RimTuberRealSense.Tests
{
    public class ModTests
    {
        [Fact]
        public void ContextLineFollowsNetworkModeAndLanguage()
        {
            Host.Start("English", networkApi: false);
            // With the network API off the context is empty, and the page says why.
            Assert.Equal("", Host.Context());
            Assert.Contains("(nothing is added: turn on RimTuber's network API mode)", Host.Frame());

            RimTuberSettings.UseNetworkAPI = true;
            // The English line starts with today's weekday name and an HH:mm time.
            Assert.Matches($@"^Real world: {DateTime.Now.DayOfWeek} \d\d:\d\d", Host.Context());
            Host.Start("ChineseSimplified");
            Assert.Matches(@"^现实世界：周[一二三四五六日] \d\d:\d\d", Host.Context());
        }

        [Fact]
        public void TodaysHolidayComesFromUserListThenDefaultsAndDevButtons()
        {
            Host.Start("English");
            var today = DateTime.Now;
            // Keys have no leading zeros: 8 March gives "3/8".
            string key = $"{today.Month}/{today.Day}";
            RealSenseSettings.CustomHolidays = $"{key} Test Day";
            Assert.Contains("; Today is Test Day", Host.Context());
            // Both developer buttons print to the console, which FrameConsole captures.
            TextGui.Press("Today's holiday");
            TextGui.Press("Show full context");
            string printed = Host.FrameConsole();
            Assert.Contains($"Today is Test Day ({key})", printed);
            Assert.Contains("Full context: Real world: ", printed);

            RealSenseSettings.CustomHolidays = "";
            Host.Start("ChineseSimplified");
            // The built-in Chinese list may have no entry for today, so each outcome is checked.
            RealSenseSettings.GetDefaultHolidaysCN().TryGetValue(key, out string builtIn);
            if (builtIn != null) Assert.Contains("今天是" + builtIn, Host.Context());
            else Assert.DoesNotContain("今天是", Host.Context());

            // With developer mode off, the developer buttons are not drawn.
            Prefs.DevMode = false;
            Assert.DoesNotContain("[button: 今天的节日]", Host.Frame());
        }

        [Fact]
        public void HolidayListIsEditedOnThePage()
        {
            Host.Start("English");
            RealSenseSettings.CustomHolidays = "1/1 New Year's Day";
            // Fields of the page with weather off: 1 month, 2 day, 3 name.
            TextGui.Type(1, "13");
            TextGui.Type(2, "08");
            TextGui.Type(3, "Women's Day");
            TextGui.Press("Add");
            Host.Frame();
            Assert.Equal("1/1 New Year's Day", RealSenseSettings.CustomHolidays);

            // The day and name fields keep their text after the rejected Add, so only the month is
            // typed again. "03" and "08" are stored as "3/8" and placed after the existing entry.
            TextGui.Type(1, "03");
            TextGui.Press("Add");
            Host.Frame();
            Assert.Equal("1/1 New Year's Day\n3/8 Women's Day", RealSenseSettings.CustomHolidays);
            // A successful Add clears the month field.
            Assert.Contains("<field 1: >", Host.Frame());

            // The first X removes the first row, the 1/1 entry.
            TextGui.Press("X");
            Host.Frame();
            // The surrounding space and trailing newline are trimmed, and the pasted line is added
            // after the list.
            GUIUtility.systemCopyBuffer = " 5/1 Labour Day\n";
            TextGui.Press("Paste from clipboard");
            Host.Frame();
            Assert.Equal("3/8 Women's Day\n5/1 Labour Day", RealSenseSettings.CustomHolidays);

            TextGui.Press("Copy AI prompt");
            Host.Frame();
            // The prompt ends with the current list, so a reply can skip those dates.
            Assert.EndsWith("(do not duplicate):\n3/8 Women's Day\n5/1 Labour Day", GUIUtility.systemCopyBuffer);
            TextGui.Press("Copy to clipboard");
            Host.Frame();
            Assert.Equal(RealSenseSettings.CustomHolidays, GUIUtility.systemCopyBuffer);
        }

        [Fact]
        public void SettingsAreSavedAndLoadedAndAnEmptyListIsRefilledByLanguage()
        {
            Host.Start("ChineseSimplified");
            RealSenseSettings.CityName = "上海";
            RealSenseSettings.CustomHolidays = "3/8 妇女节";
            // Each new RimTuberRealSenseMod reads what WriteSettings saved in Host's config
            // folder. The saved values then replace the in-memory changes made after saving.
            Host.Mod.WriteSettings();
            RealSenseSettings.CityName = "";
            RealSenseSettings.SolarTermsEnabled = true;
            new RimTuberRealSenseMod(Host.Content);
            Assert.Equal("上海", RealSenseSettings.CityName);
            Assert.False(RealSenseSettings.SolarTermsEnabled);
            Assert.Equal("3/8 妇女节", RealSenseSettings.CustomHolidays);

            // When an empty list is saved, loading it fills in the defaults for the active
            // language, here Chinese.
            RealSenseSettings.CustomHolidays = "";
            Host.Mod.WriteSettings();
            new RimTuberRealSenseMod(Host.Content);
            Assert.StartsWith("1/1 元旦\n2/14 情人节", RealSenseSettings.CustomHolidays);
        }

        [Fact]
        public void PageIsTranslatedInBothLanguages()
        {
            foreach (string language in new[] { "English", "ChineseSimplified" })
            {
                Host.Start(language);
                RealSenseSettings.WeatherEnabled = RealSenseSettings.AstronomyEnabled = RealSenseSettings.SolarTermsEnabled = true;
                RealSenseSettings.SteamTrackerEnabled = true;
                // Pressing detect prints to the console, so the console output and the page are
                // checked together for untranslated keys.
                TextGui.Press(language == "English" ? "Detect Steam folder" : "自动检测 Steam 目录");
                string frame = Host.FrameConsole() + Host.Frame();
                Assert.DoesNotContain("RimTuberRS_", frame);
            }
        }
    }
}
