/*
 * Finds the Steam folder and reads which games were played in the last 7 days: LastPlayed and
 * Playtime per app from each user's localconfig.vdf, names from the appmanifest files of every
 * library. A refresh builds its results aside and swaps them in under a lock, since refreshes also
 * run on the thread pool.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace RimTuberRealSense
{
    public static class SteamPlayTracker
    {
        /// <summary>
        /// One lock guards steamPath, recentGames, lastRefresh and refreshing. Every read in
        /// GetContext, GetStatusText and HasRecentGames takes it, and so does the swap at the end
        /// of Refresh.
        /// </summary>
        private static readonly object sync = new object();
        /// <summary>
        /// Refresh replaces this list with a new one and never changes a list after it has been
        /// published, so a reader may keep the reference and use it outside the lock.
        /// </summary>
        private static List<string> recentGames = new List<string>();
        private static string steamPath;
        /// <summary>
        /// MinValue makes the first GetContext call start a refresh, since now minus MinValue is
        /// far over 30 minutes.
        /// </summary>
        private static DateTime lastRefresh = DateTime.MinValue;
        /// <summary>
        /// Set by GetContext when it queues a refresh and cleared by that work item's finally, so
        /// at most one queued refresh from GetContext runs at a time.
        /// </summary>
        private static bool refreshing;

        /// <summary>
        /// The registry first, then the usual folders on Windows, Linux and macOS; null when none
        /// of them holds steamapps.
        /// </summary>
        public static string FindSteamPath()
        {
            var candidates = new List<string>();
            // Registry access can throw or return null or a non-string; a throw is swallowed and a
            // null candidate is skipped by the final filter.
            try { candidates.Add(Registry.GetValue(@"HKEY_CURRENT_USER\Software\Valve\Steam", "SteamPath", null) as string); } catch { }
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            candidates.Add(@"C:\Program Files (x86)\Steam");
            candidates.Add(@"C:\Program Files\Steam");
            candidates.Add(Path.Combine(home, ".steam", "steam"));
            candidates.Add(Path.Combine(home, ".local", "share", "Steam"));
            candidates.Add(Path.Combine(home, ".var", "app", "com.valvesoftware.Steam", ".local", "share", "Steam"));
            candidates.Add(Path.Combine(home, "Library", "Application Support", "Steam"));
            // Candidates are tried in the order added, and the first one that has a steamapps
            // subfolder wins.
            return candidates.FirstOrDefault(p => !string.IsNullOrEmpty(p) && Directory.Exists(Path.Combine(p, "steamapps")));
        }

        public static void Refresh()
        {
            // A custom path takes precedence over detection. If it has no steamapps folder, the
            // next line sets path to null rather than falling back to FindSteamPath.
            string path = string.IsNullOrEmpty(RealSenseSettings.CustomSteamPath) ? FindSteamPath() : RealSenseSettings.CustomSteamPath;
            if (path != null && !Directory.Exists(Path.Combine(path, "steamapps"))) path = null;
            var games = new List<string>();
            if (path != null)
            {
                // The main folder is a library itself. Any repeat of it from libraryfolders.vdf is
                // removed by Distinct, which compares exact strings only.
                var libraries = new List<string> { path };
                string folders = Path.Combine(path, "steamapps", "libraryfolders.vdf");
                // Only entries whose value is a block with a "path" key add a library; entries
                // given as plain strings are skipped by OfType.
                if (File.Exists(folders))
                    foreach (var library in Section(ParseVdf(folders), "libraryfolders").Values.OfType<Dictionary<string, object>>())
                        if (library.TryGetValue("path", out object libraryPath)) libraries.Add((string)libraryPath);

                // Maps app id to name across all libraries; if the same id appears in several
                // manifests, the last one read wins.
                var names = new Dictionary<string, string>();
                foreach (string library in libraries.Distinct())
                {
                    string apps = Path.Combine(library, "steamapps");
                    if (!Directory.Exists(apps)) continue;
                    foreach (string manifest in Directory.GetFiles(apps, "appmanifest_*.acf"))
                    {
                        var state = Section(ParseVdf(manifest), "AppState");
                        if (state.TryGetValue("appid", out object id) && state.TryGetValue("name", out object name)) names[(string)id] = (string)name;
                    }
                }

                // 多个账号时取每个游戏最近的一次
                var lastPlayed = new Dictionary<string, long>();
                string userdata = Path.Combine(path, "userdata");
                if (Directory.Exists(userdata))
                    foreach (string user in Directory.GetDirectories(userdata))
                    {
                        string config = Path.Combine(user, "config", "localconfig.vdf");
                        if (!File.Exists(config)) continue;
                        // Walks the nested blocks down to the per-app entries; a missing level
                        // yields an empty dictionary, so the loop just does nothing.
                        foreach (var app in Section(ParseVdf(config), "UserLocalConfigStore", "Software", "Valve", "Steam", "apps"))
                        {
                            var values = app.Value as Dictionary<string, object>;
                            // Skips an app unless both LastPlayed and Playtime parse as integers
                            // and Playtime is above zero.
                            if (values == null || !long.TryParse(values.TryGetValue("LastPlayed", out object t) ? (string)t : null, out long played)
                                || !long.TryParse(values.TryGetValue("Playtime", out object p) ? (string)p : null, out long minutes) || minutes <= 0) continue;
                            if (!lastPlayed.TryGetValue(app.Key, out long seen) || played > seen) lastPlayed[app.Key] = played;
                        }
                    }

                // LastPlayed is compared as Unix seconds; the cutoff is exactly 7×24 hours before
                // now, in UTC.
                long since = DateTimeOffset.UtcNow.AddDays(-7).ToUnixTimeSeconds();
                // Apps with no manifest name are dropped; the rest are sorted newest first and cut
                // to 5 names.
                games = lastPlayed.Where(kv => kv.Value >= since && names.ContainsKey(kv.Key))
                    .OrderByDescending(kv => kv.Value).Take(5).Select(kv => names[kv.Key]).ToList();
            }
            // All three fields are set together so readers never pair one refresh's path with
            // another's games. A null path leaves games empty.
            lock (sync)
            {
                steamPath = path;
                recentGames = games;
                lastRefresh = DateTime.Now;
            }
        }

        /// <summary>
        /// Starts a background refresh when none has run or the last is over 30 minutes old, and
        /// returns the games known so far.
        /// </summary>
        public static string GetContext(bool isCN)
        {
            List<string> games;
            lock (sync)
            {
                // The check and the set of refreshing share this lock, so two callers cannot both
                // queue a refresh. The caller gets the old list now, and the new one shows up on a
                // later call.
                if (!refreshing && DateTime.Now - lastRefresh > TimeSpan.FromMinutes(30))
                {
                    refreshing = true;
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        // If Refresh throws, lastRefresh keeps its old value, so the next
                        // GetContext call queues a retry right away.
                        try { Refresh(); } catch { }
                        finally { lock (sync) refreshing = false; }
                    });
                }
                games = recentGames;
            }
            if (games.Count == 0) return "";
            return isCN ? "最近在 Steam 玩过：" + string.Join("、", games) : "Recently played on Steam: " + string.Join(", ", games);
        }

        public static string GetStatusText(bool isCN)
        {
            lock (sync)
            {
                // steamPath is also null before the first refresh finishes, so this message shows
                // until one completes.
                if (steamPath == null) return isCN ? "未找到 Steam 目录" : "Steam folder not found";
                if (recentGames.Count == 0) return isCN ? "最近 7 天没有玩过游戏" : "No games played in the last 7 days";
                return isCN ? $"最近 7 天玩过 {recentGames.Count} 个游戏（{lastRefresh:HH:mm} 刷新）"
                    : $"{recentGames.Count} games played in the last 7 days (refreshed {lastRefresh:HH:mm})";
            }
        }

        public static bool HasRecentGames()
        {
            lock (sync) return recentGames.Count > 0;
        }

        /// <summary>
        /// A missing key or a non-block value at any step gives an empty dictionary, so callers can
        /// enumerate or TryGetValue without null checks.
        /// </summary>
        private static Dictionary<string, object> Section(Dictionary<string, object> vdf, params string[] keys)
        {
            foreach (string key in keys)
                vdf = vdf != null && vdf.TryGetValue(key, out object value) ? value as Dictionary<string, object> : null;
            return vdf ?? new Dictionary<string, object>();
        }

        /// <summary>
        /// Reads Valve's KeyValues text: quoted keys, each followed by a quoted value or a { } block.
        /// </summary>
        private static Dictionary<string, object> ParseVdf(string file)
        {
            int pos = 0;
            return ParseBlock(File.ReadAllText(file), ref pos);
        }

        private static Dictionary<string, object> ParseBlock(string text, ref int pos)
        {
            // Ignoring case lets lookups such as "AppState" or "LastPlayed" match however the file
            // spells them; a repeated key overwrites the earlier one.
            var block = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            string key = null;
            // Characters outside quotes and braces, such as whitespace, fall through unused. A '}'
            // returns to the caller, so a stray '}' at top level ends the parse early.
            while (pos < text.Length)
            {
                char c = text[pos++];
                if (c == '}') break;
                if (c == '{')
                {
                    var inner = ParseBlock(text, ref pos);
                    // A block with no pending key is parsed, to move past it, and then dropped.
                    if (key != null) block[key] = inner;
                    key = null;
                }
                else if (c == '"')
                {
                    var token = new StringBuilder();
                    while (pos < text.Length && text[pos] != '"')
                    {
                        // A backslash makes the next character literal, so the file text C:\\Games
                        // gives C:\Games and \" does not end the token.
                        if (text[pos] == '\\' && pos + 1 < text.Length) pos++;
                        token.Append(text[pos++]);
                    }
                    // Steps over the closing quote; on an unterminated token this moves pos past
                    // the end, and the outer loop stops.
                    pos++;
                    // Quoted tokens alternate between key and value; a key followed by '{' takes
                    // the block instead.
                    if (key == null) key = token.ToString();
                    else { block[key] = token.ToString(); key = null; }
                }
            }
            return block;
        }
    }
}
