/*
 * Moon phase from the mean synodic month counted from a known new moon, and today's sunrise and
 * sunset at the coordinates of the last weather answer by the sunrise equation, in local time.
 */
using System;

namespace RimTuberRealSense
{
    public static class AstronomyCalculator
    {
        private const double SynodicMonth = 29.530588853;
        // 2000-01-06 18:14 UTC 的新月
        private static readonly DateTime KnownNewMoon = new DateTime(2000, 1, 6, 18, 14, 0, DateTimeKind.Utc);
        private static readonly DateTime J2000 = new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc);
        private static readonly string[] PhasesEN = { "New Moon", "Waxing Crescent", "First Quarter", "Waxing Gibbous", "Full Moon", "Waning Gibbous", "Last Quarter", "Waning Crescent" };
        private static readonly string[] PhasesCN = { "新月", "蛾眉月", "上弦月", "盈凸月", "满月", "亏凸月", "下弦月", "残月" };

        public static string GetMoonPhase(bool isCN, DateTime? when = null)
        {
            double age = ((when ?? DateTime.Now).ToUniversalTime() - KnownNewMoon).TotalDays % SynodicMonth;
            if (age < 0) age += SynodicMonth;
            return (isCN ? PhasesCN : PhasesEN)[(int)Math.Round(age / SynodicMonth * 8) % 8];
        }

        /// <summary>
        /// "" while no coordinates are known, and during polar day or night.
        /// </summary>
        public static string GetSunriseSunset(bool isCN, DateTime? date = null)
        {
            double? lat = WeatherProvider.Latitude, lon = WeatherProvider.Longitude;
            if (lat == null || lon == null) return "";
            // 当天的平太阳正午（距 J2000 的天数），再做中心差与时差修正
            double noon = ((date ?? DateTime.Now).Date - J2000.Date).TotalDays - lon.Value / 360;
            double m = 357.5291 + 0.98560028 * noon;
            double lambda = m + 1.9148 * Sin(m) + 0.02 * Sin(2 * m) + 0.0003 * Sin(3 * m) + 282.9372;
            double transit = noon + 0.0053 * Sin(m) - 0.0069 * Sin(2 * lambda);
            double decl = Math.Asin(Sin(lambda) * Sin(23.4397));
            double cosW = (Sin(-0.833) - Sin(lat.Value) * Math.Sin(decl)) / (Cos(lat.Value) * Math.Cos(decl));
            if (Math.Abs(cosW) > 1) return "";
            double halfDay = Math.Acos(cosW) / (2 * Math.PI);
            string rise = ToLocal(transit - halfDay), set = ToLocal(transit + halfDay);
            return isCN ? $"日出 {rise}，日落 {set}" : $"Sunrise {rise}, sunset {set}";
        }

        private static string ToLocal(double daysFromJ2000) => J2000.AddDays(daysFromJ2000).ToLocalTime().ToString("HH:mm");
        private static double Sin(double degrees) => Math.Sin(degrees * Math.PI / 180);
        private static double Cos(double degrees) => Math.Cos(degrees * Math.PI / 180);
    }
}
