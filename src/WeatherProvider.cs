/*
 * Fetches the current weather of RealSenseSettings.CityName from wttr.in's JSON (format=j1) on a
 * background thread, one fetch at a time, and caches it as one short line in the language that was
 * active when the fetch began. The base URL comes from RIMTUBER_RS_WEATHER_URL (default wttr.in).
 * The coordinates of the last answer are kept for AstronomyCalculator.
 */
using System;
using System.Globalization;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Verse;

namespace RimTuberRealSense
{
    public static class WeatherProvider
    {
        private static readonly object sync = new object();
        private static string cachedWeather;
        private static string lastError;
        private static string lastUrl;
        private static bool fetching;
        // A fetch asked for while one runs starts when it ends, so a newly saved city is not lost.
        private static bool fetchAgain;
        private static DateTime lastTry = DateTime.MinValue;
        /// <summary>
        /// Latitude and longitude of the last answer; null while none has arrived.
        /// </summary>
        public static double? Latitude, Longitude;

        private static string BaseUrl => Environment.GetEnvironmentVariable("RIMTUBER_RS_WEATHER_URL") ?? "https://wttr.in";

        public static void StartFetch()
        {
            bool isCN = LanguageDatabase.activeLanguage.FriendlyNameEnglish.Contains("Chinese");
            string url = $"{BaseUrl.TrimEnd('/')}/{Uri.EscapeDataString(RealSenseSettings.CityName ?? "")}?format=j1&lang={(isCN ? "zh" : "en")}";
            lock (sync)
            {
                fetchAgain = fetching;
                if (fetching) return;
                fetching = true;
                lastTry = DateTime.Now;
                lastUrl = url;
            }
            new Thread(() => Fetch(url, isCN)) { IsBackground = true }.Start();
        }

        private static void Fetch(string url, bool isCN)
        {
            string text = null, error = null;
            double? lat = null, lon = null;
            try
            {
                byte[] json;
                using (var client = new WebClient()) json = client.DownloadData(url);
                var root = XElement.Load(JsonReaderWriterFactory.CreateJsonReader(json, XmlDictionaryReaderQuotas.Max));
                var current = root.Element("current_condition").Element("item");
                // wttr.in 在 lang=zh 时把中文描述放在 lang_zh
                string desc = (isCN ? current.Element("lang_zh")?.Element("item").Element("value").Value : null)
                    ?? current.Element("weatherDesc").Element("item").Element("value").Value;
                string temp = current.Element("temp_C").Value, humidity = current.Element("humidity").Value;
                text = isCN ? $"{desc}，{temp}°C，湿度{humidity}%" : $"{desc}, {temp}°C, humidity {humidity}%";
                var area = root.Element("nearest_area").Element("item");
                lat = double.Parse(area.Element("latitude").Value, CultureInfo.InvariantCulture);
                lon = double.Parse(area.Element("longitude").Value, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            lock (sync)
            {
                // A failed fetch clears the cache, so the context never pairs a new city with old weather.
                cachedWeather = text;
                lastError = error;
                Latitude = lat;
                Longitude = lon;
                fetching = false;
                if (!fetchAgain) return;
            }
            StartFetch();
        }

        /// <summary>
        /// Returns the cached text or null; with a city set, starts a fetch when none was tried yet
        /// or the last try is over 30 minutes old.
        /// </summary>
        public static string GetCachedWeather()
        {
            bool stale;
            lock (sync) stale = DateTime.Now - lastTry > TimeSpan.FromMinutes(30) && !string.IsNullOrEmpty(RealSenseSettings.CityName);
            if (stale) StartFetch();
            lock (sync) return cachedWeather;
        }

        public static string GetStatusText(bool isCN)
        {
            lock (sync)
            {
                if (fetching) return isCN ? "正在获取天气…" : "Fetching weather...";
                if (lastError != null) return (isCN ? "天气获取失败：" : "Weather fetch failed: ") + lastError;
                if (cachedWeather != null) return (isCN ? "当前天气：" : "Current weather: ") + cachedWeather;
                return isCN ? "暂无天气数据" : "No weather data yet";
            }
        }

        public static string GetDebugInfo()
        {
            lock (sync)
                return $"URL: {lastUrl ?? "-"}\nFetching: {fetching}\nLast try: {(lastTry == DateTime.MinValue ? "-" : lastTry.ToString("yyyy-MM-dd HH:mm:ss"))}\n"
                    + $"Cached: {cachedWeather ?? "-"}\nError: {lastError ?? "-"}\nCoordinates: {Latitude}, {Longitude}";
        }
    }
}
