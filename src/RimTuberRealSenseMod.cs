/*
 * Registers a RimWorld mod that adds a short "real world" summary to RimTuber's game context and
 * draws the settings page that edits it. The constructor loads the static settings and subscribes
 * BuildExtraContext to GameContextBuilder.OnBuildExtraContext, after which that method builds one
 * joined line from weather, astronomy, weekday and time, holiday, solar-term and Steam text taken
 * from the provider classes. The settings window writes straight into RealSenseSettings' static
 * fields on every frame, previews the same providers, and calls BuildExtraContext itself for a
 * live preview. Saving the settings starts a weather fetch and a background Steam refresh.
 */
using RimTuber;
using RimWorld;
using System;
using System.Collections.Generic;
using UnityEngine;
using Verse;
using Verse.Sound;

namespace RimTuberRealSense
{
    public class RimTuberRealSenseMod : Mod
    {
        /// <summary>
        /// Set once in the constructor.
        /// </summary>
        public static RimTuberRealSenseMod Instance;
        /// <summary>
        /// Scroll offset of the whole settings page; static, so the position survives closing and
        /// reopening the window.
        /// </summary>
        private static Vector2 scrollPosition = Vector2.zero;
        /// <summary>
        /// Scroll offset of the inner holiday list box.
        /// </summary>
        private static Vector2 holidayScroll;
        /// <summary>
        /// IMGUI redraws every frame, so text typed into the add-holiday fields must live in fields
        /// like these between frames; they are cleared only after a successful add.
        /// </summary>
        private static string holidayMonthStr = "";
        private static string holidayDayStr = "";
        private static string holidayNameInput = "";

        public RimTuberRealSenseMod(ModContentPack content) : base(content)
        {
            Instance = this;
            // Loading the settings here fills the static fields before BuildExtraContext or the
            // settings page can read them.
            GetSettings<RealSenseSettings>();
            // From here on, RimTuber calls BuildExtraContext whenever it builds its context.
            GameContextBuilder.OnBuildExtraContext += BuildExtraContext;
        }

        public override void WriteSettings()
        {
            // Saves first, then starts the refreshes so they run against the values just stored.
            base.WriteSettings();
            // 设置变化时触发数据刷新
            if (RealSenseSettings.WeatherEnabled && !string.IsNullOrEmpty(RealSenseSettings.CityName))
            {
                // Fetching is skipped when no city is set.
                WeatherProvider.StartFetch();
            }
            if (RealSenseSettings.SteamTrackerEnabled)
            {
                // Queued on the thread pool so the settings window is not held up, and any
                // exception is swallowed so a failed refresh cannot take down a worker thread.
                System.Threading.ThreadPool.QueueUserWorkItem(_ => { try { SteamPlayTracker.Refresh(); } catch { } });
            }
        }

        /// <summary>
        /// Returns "" unless RimTuber's network API mode is on; otherwise adds each enabled section
        /// in a fixed order and joins them with a language-specific prefix and separator. With only
        /// holidays enabled on a Monday at 14:05 that is Christmas, the English result is "Real
        /// world: Monday 14:05; Today is Christmas".
        /// </summary>
        private string BuildExtraContext()
        {
            // 仅在 RimTuber 使用网络 API 时注入
            if (!RimTuberSettings.UseNetworkAPI) return "";
            var parts = new List<string>();
            // Chinese is chosen whenever the active language's English name contains "Chinese";
            // the same test is repeated in the settings page.
            bool isCN = LanguageDatabase.activeLanguage.FriendlyNameEnglish.Contains("Chinese");

            // 1. 天气
            if (RealSenseSettings.WeatherEnabled && !string.IsNullOrEmpty(RealSenseSettings.CityName))
            {
                string weatherInfo = WeatherProvider.GetCachedWeather();
                // A cache miss adds nothing, so the city name is never sent on its own.
                if (!string.IsNullOrEmpty(weatherInfo))
                {
                    parts.Add(isCN ? $"{RealSenseSettings.CityName}，{weatherInfo}" : $"{RealSenseSettings.CityName}, {weatherInfo}");
                }
            }

            // 2. 天文历（月相 + 日出日落）
            if (RealSenseSettings.AstronomyEnabled && !string.IsNullOrEmpty(RealSenseSettings.CityName))
            {
                string moonPhase = AstronomyCalculator.GetMoonPhase(isCN);
                if (!string.IsNullOrEmpty(moonPhase)) parts.Add(isCN ? $"月相: {moonPhase}" : $"Moon: {moonPhase}");

                string sunTimes = AstronomyCalculator.GetSunriseSunset(isCN);
                if (!string.IsNullOrEmpty(sunTimes)) parts.Add(sunTimes);
            }

            // 3. 时刻 + 星期
            var now = DateTime.Now;
            string dow = isCN ? GetDayOfWeekCN(now.DayOfWeek) : now.DayOfWeek.ToString();
            string timeStr = now.ToString("HH:mm");
            parts.Add($"{dow} {timeStr}");

            // 4. 自定义节日（规则引擎，用户可在设置页编辑）
            if (RealSenseSettings.HolidaysEnabled)
            {
                string holiday = GetHoliday(now, isCN);
                if (!string.IsNullOrEmpty(holiday))
                    parts.Add(isCN ? $"今天是{holiday}" : $"Today is {holiday}");
            }

            // 5. 节气
            if (RealSenseSettings.SolarTermsEnabled)
            {
                string todayST = SolarTermCalculator.GetTodaySolarTerm(isCN);
                if (!string.IsNullOrEmpty(todayST)) parts.Add(todayST);
                string nextST = SolarTermCalculator.GetNextSolarTerm(isCN);
                if (!string.IsNullOrEmpty(nextST)) parts.Add(nextST);
            }

            // 6. Steam 游戏记录
            if (RealSenseSettings.SteamTrackerEnabled)
            {
                string steamCtx = SteamPlayTracker.GetContext(isCN);
                if (!string.IsNullOrEmpty(steamCtx)) parts.Add(steamCtx);
            }

            if (parts.Count == 0) return "";
            return isCN ? "现实世界：" + string.Join("；", parts) : "Real world: " + string.Join("; ", parts);
        }

        private static string GetDayOfWeekCN(DayOfWeek dow)
        {
            switch (dow)
            {
                case DayOfWeek.Monday: return "周一";
                case DayOfWeek.Tuesday: return "周二";
                case DayOfWeek.Wednesday: return "周三";
                case DayOfWeek.Thursday: return "周四";
                case DayOfWeek.Friday: return "周五";
                case DayOfWeek.Saturday: return "周六";
                case DayOfWeek.Sunday: return "周日";
                default: return dow.ToString();
            }
        }

        /// <summary>
        /// Re-parses the user's text on every call, so edits take effect immediately. User entries
        /// win over defaults with the same key, and the lookup key has no zero padding, e.g.
        /// December 25 becomes "12/25". Returns null when nothing matches.
        /// </summary>
        private string GetHoliday(DateTime date, bool isCN)
        {
            // 合并默认节日 + 用户自定义
            var merged = RealSenseSettings.ParseHolidays(RealSenseSettings.CustomHolidays);
            if (isCN)
            {
                foreach (var kv in RealSenseSettings.GetDefaultHolidaysCN())
                    if (!merged.ContainsKey(kv.Key)) merged[kv.Key] = kv.Value;
            }
            else
            {
                foreach (var kv in RealSenseSettings.GetDefaultHolidaysEN())
                    if (!merged.ContainsKey(kv.Key)) merged[kv.Key] = kv.Value;
            }

            string key = $"{date.Month}/{date.Day}";
            return merged.TryGetValue(key, out string name) ? name : null;
        }

        /// <summary>
        /// Called every frame while the window is open. The listing sits inside a scroll view of
        /// fixed height 1000, so all sections together have to fit in that height to stay
        /// reachable.
        /// </summary>
        public override void DoSettingsWindowContents(Rect inRect)
        {
            // 内容高度（固定值确保完整显示，所有控件实际在 End() 前绘制）
            Rect viewRect = new Rect(0, 0, inRect.width - 20, 1000);
            Widgets.BeginScrollView(inRect, ref scrollPosition, viewRect, true);

            Listing_Standard ls = new Listing_Standard();
            bool isCN = LanguageDatabase.activeLanguage.FriendlyNameEnglish.Contains("Chinese");

            ls.Begin(viewRect);
            ls.Label($"<b>{"RimTuberRS_Title".Translate()}</b>");
            // Text.Font and GUI.color are global IMGUI state, so each block that changes them
            // restores Small and white afterwards; otherwise every later widget would be drawn
            // tiny or tinted.
            Text.Font = GameFont.Tiny;
            GUI.color = new Color(0.7f, 0.7f, 0.7f);
            ls.Label("RimTuberRS_Privacy".Translate());
            GUI.color = Color.white;
            Text.Font = GameFont.Small;

            ls.GapLine();

            // ========== 天气 ==========
            ls.CheckboxLabeled("RimTuberRS_WeatherEnabled".Translate(), ref RealSenseSettings.WeatherEnabled);
            if (RealSenseSettings.WeatherEnabled)
            {
                ls.Label("RimTuberRS_CityName".Translate());
                Rect cityRect = ls.GetRect(28);
                cityRect.width = 200;
                // Limited to 20 characters; a null value is shown as empty.
                RealSenseSettings.CityName = Widgets.TextField(cityRect, RealSenseSettings.CityName ?? "", 20);
                // 天气预览状态
                Text.Font = GameFont.Tiny;
                string weatherStatus = WeatherProvider.GetStatusText(isCN);
                // Green once a cached weather string exists, orange while there is none.
                GUI.color = WeatherProvider.GetCachedWeather() != null ? new Color(0.4f, 1f, 0.4f) : new Color(1f, 0.6f, 0.4f);
                ls.Label(weatherStatus);
                GUI.color = Color.white;
                Text.Font = GameFont.Small;
            }

            ls.Gap();

            // ========== 天文历 ==========
            ls.CheckboxLabeled("RimTuberRS_AstronomyEnabled".Translate(), ref RealSenseSettings.AstronomyEnabled, "RimTuberRS_AstronomyEnabledTip".Translate());
            if (RealSenseSettings.AstronomyEnabled)
            {
                if (string.IsNullOrEmpty(RealSenseSettings.CityName))
                {
                    Text.Font = GameFont.Tiny;
                    GUI.color = new Color(1f, 0.6f, 0.4f);
                    ls.Label("RimTuberRS_AstronomyNeedCity".Translate());
                    GUI.color = Color.white;
                    Text.Font = GameFont.Small;
                }
                else
                {
                    Text.Font = GameFont.Tiny;
                    string moonPhase = AstronomyCalculator.GetMoonPhase(isCN);
                    string sunTimes = AstronomyCalculator.GetSunriseSunset(isCN);
                    GUI.color = new Color(0.4f, 1f, 0.4f);
                    if (!string.IsNullOrEmpty(moonPhase)) ls.Label(isCN ? $"月相: {moonPhase}" : $"Moon: {moonPhase}");
                    if (!string.IsNullOrEmpty(sunTimes)) ls.Label(sunTimes);
                    GUI.color = Color.white;
                    Text.Font = GameFont.Small;
                }
            }

            ls.Gap();
            ls.CheckboxLabeled("RimTuberRS_HolidaysEnabled".Translate(), ref RealSenseSettings.HolidaysEnabled);
            if (RealSenseSettings.HolidaysEnabled)
            {
                ls.Label("RimTuberRS_CustomHolidays".Translate());
                Text.Font = GameFont.Tiny;
                ls.Label("RimTuberRS_HolidayFormatHint".Translate());
                Text.Font = GameFont.Small;

                // 添加新节日（月/日 + 名称）
                Rect addRow = ls.GetRect(28);
                float ax = addRow.x;
                float ay = addRow.y;
                holidayMonthStr = Widgets.TextField(new Rect(ax, ay, 36, 22), holidayMonthStr, 2);
                float slashX = ax + 38;
                Widgets.Label(new Rect(slashX, ay + 4, 10f, 22f), "/");
                float dayX = slashX + 12;
                holidayDayStr = Widgets.TextField(new Rect(dayX, ay, 36, 22), holidayDayStr, 2);
                float nameX = dayX + 40;
                holidayNameInput = Widgets.TextField(new Rect(nameX, ay, 130, 22), holidayNameInput, 20);
                if (Widgets.ButtonText(new Rect(nameX + 136, ay, 60, 22), "RimTuberRS_Add".Translate()))
                {
                    // Month must be 1–12 and day 1–31 for every month, and a name is required.
                    // Writing the parsed ints drops leading zeros, so "03" and "08" become "3/8",
                    // the form GetHoliday looks up.
                    if (int.TryParse(holidayMonthStr, out int m) && int.TryParse(holidayDayStr, out int d)
                        && m >= 1 && m <= 12 && d >= 1 && d <= 31 && !string.IsNullOrEmpty(holidayNameInput))
                    {
                        string entry = $"{m}/{d} {holidayNameInput}";
                        string cur = RealSenseSettings.CustomHolidays ?? "";
                        if (!string.IsNullOrEmpty(cur)) cur += "\n";
                        cur += entry;
                        RealSenseSettings.CustomHolidays = cur;
                        holidayMonthStr = "";
                        holidayDayStr = "";
                        holidayNameInput = "";
                    }
                }

                // ====== 滚动列表：已添加的节日（限宽一半） ======
                string raw = RealSenseSettings.CustomHolidays ?? "";
                if (!string.IsNullOrEmpty(raw))
                {
                    // Only '\n' is used here, so the indexes match the lines that are joined back
                    // after a delete.
                    string[] lines = raw.Split('\n');
                    float lineH = 24f;
                    // Content height grows 24 per line plus 4 of padding; 5 lines give 124, which
                    // fits the 150-high box without scrolling.
                    float viewH = lineH * lines.Length + 4f;
                    Rect holRect = ls.GetRect(150);
                    holRect.width = viewRect.width / 2f;
                    // 手动绘制边框盒子
                    Widgets.DrawBoxSolid(holRect, new Color(0.12f, 0.12f, 0.12f, 1f));
                    Widgets.DrawBox(holRect, 1);
                    // 20 narrower than the box to leave room for its scrollbar.
                    Rect innerRect = new Rect(0, 0, holRect.width - 20, viewH);
                    Widgets.BeginScrollView(holRect, ref holidayScroll, innerRect);
                    float ly = 2f;
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string line = lines[i].Trim();
                        // A blank line still takes a row, so rows stay aligned with line indexes,
                        // but it gets no delete button.
                        if (string.IsNullOrEmpty(line)) { ly += lineH; continue; }
                        Widgets.Label(new Rect(4, ly, innerRect.width - 60, 22), line);
                        if (Widgets.ButtonText(new Rect(innerRect.width - 46, ly, 40, 22), "X"))
                        {
                            var list = new List<string>(lines);
                            list.RemoveAt(i);
                            RealSenseSettings.CustomHolidays = string.Join("\n", list);
                            // The lines array is stale after a delete, so the loop stops and the
                            // new text is drawn on the next frame.
                            break;
                        }
                        ly += lineH;
                    }
                    Widgets.EndScrollView();
                }
                else
                {
                    Rect holRect = ls.GetRect(150);
                    holRect.width = viewRect.width / 2f;
                    Widgets.DrawBoxSolid(holRect, new Color(0.12f, 0.12f, 0.12f, 1f));
                    Widgets.DrawBox(holRect, 1);
                    Text.Font = GameFont.Tiny;
                    GUI.color = new Color(0.6f, 0.6f, 0.6f);
                    Widgets.Label(new Rect(holRect.x + 4, holRect.y + 4, holRect.width - 8, 30),
                        "RimTuberRS_NoHolidays".Translate());
                    GUI.color = Color.white;
                    Text.Font = GameFont.Small;
                }

                // 复制/粘贴按钮
                Rect copyRow = ls.GetRect(28);
                float cx = copyRow.x;
                if (Widgets.ButtonText(new Rect(cx, copyRow.y, 130, 24), "RimTuberRS_CopyClipboard".Translate()))
                {
                    GUIUtility.systemCopyBuffer = RealSenseSettings.CustomHolidays ?? "";
                }
                // Appends the trimmed clipboard text after a newline without checking it;
                // ParseHolidays drops malformed lines later, and a repeated date takes the name
                // from the later line.
                if (Widgets.ButtonText(new Rect(cx + 138, copyRow.y, 145, 24), "RimTuberRS_PasteClipboard".Translate()))
                {
                    string clip = GUIUtility.systemCopyBuffer;
                    if (!string.IsNullOrEmpty(clip))
                    {
                        string cur = RealSenseSettings.CustomHolidays ?? "";
                        if (!string.IsNullOrEmpty(cur)) cur += "\n";
                        cur += clip.Trim();
                        RealSenseSettings.CustomHolidays = cur;
                    }
                }

                // AI 辅助生成按钮
                Rect aiRow = ls.GetRect(28);
                // Copies a request that includes the current list to the clipboard; the answer can
                // then be brought back with the paste button above.
                if (Widgets.ButtonText(new Rect(aiRow.x, aiRow.y, 180, 24), "RimTuberRS_AIGeneratePrompt".Translate()))
                {
                    string prompt = isCN
                        ? "请帮我在下面补充20个重要节日，每行格式严格为\"月/日 名称\"，例如\"3/8 妇女节\"。只需要输出节日列表，不需要任何解释或额外文字。已有节日如下（不要重复）：\n"
                          + (RealSenseSettings.CustomHolidays ?? "1/1 元旦")
                        : "Please add 20 important holidays below, each line must strictly follow the format \"M/D Name\", e.g. \"3/8 International Women's Day\". Only output the holiday list, no explanation or extra text. Existing holidays (do not duplicate):\n"
                          + (RealSenseSettings.CustomHolidays ?? "1/1 New Year's Day");
                    GUIUtility.systemCopyBuffer = prompt;
                }
                Text.Font = GameFont.Tiny;
                GUI.color = new Color(0.4f, 0.85f, 1f);
                ls.Label("RimTuberRS_AIGenerateHint".Translate());
                GUI.color = Color.white;
                Text.Font = GameFont.Small;
            }

            ls.Gap();
            ls.CheckboxLabeled("RimTuberRS_SolarTermsEnabled".Translate(), ref RealSenseSettings.SolarTermsEnabled, "RimTuberRS_SolarTermsEnabledTip".Translate());
            if (RealSenseSettings.SolarTermsEnabled)
            {
                Text.Font = GameFont.Tiny;
                string todayST = SolarTermCalculator.GetTodaySolarTerm(isCN);
                string nextST = SolarTermCalculator.GetNextSolarTerm(isCN);
                GUI.color = new Color(0.4f, 1f, 0.4f);
                if (!string.IsNullOrEmpty(todayST)) ls.Label(todayST);
                if (!string.IsNullOrEmpty(nextST)) ls.Label(nextST);
                if (string.IsNullOrEmpty(todayST) && string.IsNullOrEmpty(nextST))
                    ls.Label(isCN ? "当前无近期节气" : "No solar term nearby");
                GUI.color = Color.white;
                Text.Font = GameFont.Small;
            }

            ls.Gap();
            ls.CheckboxLabeled("RimTuberRS_SteamEnabled".Translate(), ref RealSenseSettings.SteamTrackerEnabled, "RimTuberRS_SteamEnabledTip".Translate());
            if (RealSenseSettings.SteamTrackerEnabled)
            {
                Text.Font = GameFont.Tiny;
                ls.Label("RimTuberRS_SteamInfo".Translate());
                Text.Font = GameFont.Small;

                ls.Label("RimTuberRS_SteamPath".Translate());
                Rect pathRect = ls.GetRect(28);
                // The path box is at most 340 wide and takes up to 100 characters.
                pathRect.width = Mathf.Min(pathRect.width, 340);
                RealSenseSettings.CustomSteamPath = Widgets.TextField(pathRect, RealSenseSettings.CustomSteamPath ?? "", 100);

                Rect detectRow = ls.GetRect(28);
                // Unlike WriteSettings, detection and the refresh that follows run directly on the
                // UI thread.
                if (Widgets.ButtonText(new Rect(detectRow.x, detectRow.y, 160, 24), "RimTuberRS_SteamAutoDetect".Translate()))
                {
                    string found = SteamPlayTracker.FindSteamPath();
                    if (!string.IsNullOrEmpty(found))
                    {
                        RealSenseSettings.CustomSteamPath = found;
                        SteamPlayTracker.Refresh();
                        Messages.Message("RimTuberRS_SteamPathFound".Translate(found), MessageTypeDefOf.PositiveEvent);
                    }
                    else
                        Messages.Message("RimTuberRS_SteamPathNotFound".Translate(), MessageTypeDefOf.RejectInput);
                }

                // 状态预览
                Text.Font = GameFont.Tiny;
                string steamStatus = SteamPlayTracker.GetStatusText(isCN);
                // Green when recent games exist, orange otherwise; the game list below is shown
                // only in the green case.
                GUI.color = SteamPlayTracker.HasRecentGames() ? new Color(0.4f, 1f, 0.4f) : new Color(1f, 0.6f, 0.4f);
                ls.Label(steamStatus);
                GUI.color = Color.white;
                Text.Font = GameFont.Small;

                // 游戏列表
                if (SteamPlayTracker.HasRecentGames())
                {
                    Text.Font = GameFont.Tiny;
                    string steamCtx = SteamPlayTracker.GetContext(isCN);
                    if (!string.IsNullOrEmpty(steamCtx)) ls.Label(steamCtx);
                    Text.Font = GameFont.Small;
                }
            }

            ls.GapLine();
            ls.Label("RimTuberRS_Preview".Translate());
            // Rebuilt every frame from the same method RimTuber calls, so it also shows nothing
            // while network API mode is off.
            string ctx = BuildExtraContext();
            if (!string.IsNullOrEmpty(ctx))
            {
                Text.Font = GameFont.Tiny;
                ls.Label(ctx);
                Text.Font = GameFont.Small;
            }
            else
            {
                ls.Label("RimTuberRS_NoPreview".Translate());
            }

            ls.GapLine();
            // The debug buttons appear only in RimWorld's developer mode.
            if (Prefs.DevMode)
            {
                ls.Label($"<b>{"RimTuberRS_DebugTitle".Translate()}</b>");
                Rect wRow = ls.GetRect(28);
                if (Widgets.ButtonText(new Rect(wRow.x, wRow.y, 150, 24), "RimTuberRS_DebugFetchWeather".Translate()))
                {
                    WeatherProvider.StartFetch();
                    Messages.Message("RimTuberRS_DebugWeatherFetching".Translate(), MessageTypeDefOf.NeutralEvent);
                }
                if (Widgets.ButtonText(new Rect(wRow.x + 160, wRow.y, 170, 24), "RimTuberRS_DebugWeatherInfo".Translate()))
                {
                    // Sent both to the log and to an on-screen message.
                    string info = WeatherProvider.GetDebugInfo();
                    Log.Message("[RimTuberRealSense] Weather debug:\n" + info);
                    Messages.Message(info, MessageTypeDefOf.SilentInput);
                }
                Rect sRow = ls.GetRect(28);
                if (Widgets.ButtonText(new Rect(sRow.x, sRow.y, 150, 24), "RimTuberRS_DebugRefreshSteam".Translate()))
                {
                    SteamPlayTracker.Refresh();
                    Messages.Message("RimTuberRS_DebugSteamDone".Translate(), MessageTypeDefOf.NeutralEvent);
                }
                Rect fRow = ls.GetRect(28);
                if (Widgets.ButtonText(new Rect(fRow.x, fRow.y, 200, 24), "RimTuberRS_DebugFullContext".Translate()))
                {
                    string full = BuildExtraContext();
                    Log.Message("[RimTuberRealSense] Full context: " + (full ?? "(empty)"));
                    Messages.Message(full ?? "(empty)", MessageTypeDefOf.SilentInput);
                }
                // 调试：检查今天是否有节日
                Rect tRow = ls.GetRect(28);
                // Uses the same merge of user and default holidays as BuildExtraContext, so it
                // shows exactly what would be sent today.
                if (Widgets.ButtonText(new Rect(tRow.x, tRow.y, 200, 24), "RimTuberRS_DebugTodayHoliday".Translate()))
                {
                    DateTime today = DateTime.Now;
                    string todayHol = GetHoliday(today, isCN);
                    if (todayHol != null)
                        Messages.Message(isCN
                            ? $"今天是{todayHol} ({today.Month}/{today.Day})"
                            : $"Today is {todayHol} ({today.Month}/{today.Day})",
                            MessageTypeDefOf.SilentInput);
                    else
                        Messages.Message(isCN
                            ? $"今天{today.Month}/{today.Day}没有节日"
                            : $"No holiday on {today.Month}/{today.Day}",
                            MessageTypeDefOf.SilentInput);
                }
            }

            // The listing must end before the scroll view it was begun in is closed.
            ls.End();
            Widgets.EndScrollView();
        }

        /// <summary>
        /// Title shown for this mod in RimWorld's mod settings list.
        /// </summary>
        public override string SettingsCategory() => "RimTuber RealSense 真实传感扩展";
    }
}
