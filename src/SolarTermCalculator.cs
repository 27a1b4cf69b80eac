/*
 * The 24 solar terms fall where the sun's apparent ecliptic longitude reaches each multiple of 15°,
 * 春分 at 0°. A Beijing-time calendar day holds a term when the longitude passes such a multiple
 * between the day's start and its end; the sun's position follows Meeus' low-accuracy formula.
 */
using System;

namespace RimTuberRealSense
{
    public static class SolarTermCalculator
    {
        private static readonly string[] NamesCN = { "春分", "清明", "谷雨", "立夏", "小满", "芒种", "夏至", "小暑", "大暑", "立秋", "处暑", "白露",
            "秋分", "寒露", "霜降", "立冬", "小雪", "大雪", "冬至", "小寒", "大寒", "立春", "雨水", "惊蛰" };
        private static readonly string[] NamesEN = { "Spring Equinox", "Clear and Bright", "Grain Rain", "Start of Summer", "Grain Buds", "Grain in Ear",
            "Summer Solstice", "Minor Heat", "Major Heat", "Start of Autumn", "End of Heat", "White Dew", "Autumn Equinox", "Cold Dew",
            "Frost's Descent", "Start of Winter", "Minor Snow", "Major Snow", "Winter Solstice", "Minor Cold", "Major Cold",
            "Start of Spring", "Rain Water", "Awakening of Insects" };

        /// <summary>
        /// beijingDate defaults to today's date in Beijing time.
        /// </summary>
        public static string GetTodaySolarTerm(bool isCN, DateTime? beijingDate = null)
        {
            int term = TermOn(beijingDate ?? DateTime.UtcNow.AddHours(8));
            if (term < 0) return "";
            return isCN ? "今日节气：" + NamesCN[term] : "Solar term today: " + NamesEN[term];
        }

        /// <summary>
        /// The next term and its days left when it is at most 7 days away, else "".
        /// </summary>
        public static string GetNextSolarTerm(bool isCN, DateTime? beijingDate = null)
        {
            var today = beijingDate ?? DateTime.UtcNow.AddHours(8);
            for (int days = 1; days <= 7; days++)
            {
                int term = TermOn(today.AddDays(days));
                if (term >= 0)
                    return isCN ? $"下一节气：{NamesCN[term]}（{days}天后）" : $"Next solar term: {NamesEN[term]} in {days} day{(days == 1 ? "" : "s")}";
            }
            return "";
        }

        /// <summary>
        /// Index of the term reached during this Beijing calendar day, or -1.
        /// </summary>
        private static int TermOn(DateTime beijingDate)
        {
            DateTime start = beijingDate.Date.AddHours(-8);
            double from = SunLongitude(start), to = SunLongitude(start.AddDays(1));
            if (to < from) to += 360;
            int term = (int)Math.Floor(to / 15);
            return term > Math.Floor(from / 15) ? term % 24 : -1;
        }

        private static double SunLongitude(DateTime utc)
        {
            double t = (utc - new DateTime(2000, 1, 1, 12, 0, 0)).TotalDays / 36525;
            double m = (357.52911 + 35999.05029 * t - 0.0001537 * t * t) * Math.PI / 180;
            double center = (1.914602 - 0.004817 * t - 0.000014 * t * t) * Math.Sin(m) + (0.019993 - 0.000101 * t) * Math.Sin(2 * m) + 0.000289 * Math.Sin(3 * m);
            double omega = (125.04 - 1934.136 * t) * Math.PI / 180;
            double longitude = 280.46646 + 36000.76983 * t + 0.0003032 * t * t + center - 0.00569 - 0.00478 * Math.Sin(omega);
            return (longitude % 360 + 360) % 360;
        }
    }
}
