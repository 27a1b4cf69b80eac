// Stand-in for RimWorld's Verse assembly, which these machines lack: only the members the mod calls,
// plus what a host needs to drive them. Settings really save and load as XML in a config folder,
// Translate() reads the mod's Keyed files, and the widgets draw a text-mode frame (see TextGui).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

namespace Verse
{
    public class ModContentPack
    {
        internal static readonly List<ModContentPack> All = new List<ModContentPack>();
        public readonly string RootDir;
        public ModContentPack(string rootDir) { RootDir = rootDir; All.Add(this); }
    }

    public abstract class Mod
    {
        private ModSettings settings;
        public ModContentPack Content { get; }
        protected Mod(ModContentPack content) { Content = content; }
        private string SettingsFile => Path.Combine(GenFilePaths.ConfigFolderPath, "Mod_" + GetType().Name + ".xml");

        public T GetSettings<T>() where T : ModSettings, new()
        {
            if (settings == null)
            {
                settings = new T();
                if (File.Exists(SettingsFile)) Scribe.Run(LoadSaveMode.LoadingVars, SettingsFile, settings);
            }
            return (T)settings;
        }

        public virtual void WriteSettings() { if (settings != null) Scribe.Run(LoadSaveMode.Saving, SettingsFile, settings); }
        public virtual void DoSettingsWindowContents(Rect inRect) { }
        public virtual string SettingsCategory() => "";
    }

    public abstract class ModSettings { public virtual void ExposeData() { } }

    /// <summary>
    /// Kept under the system temp folder in this stub, whereas RimWorld keeps its config folder in
    /// the game's user data folder.
    /// </summary>
    public static class GenFilePaths { public static string ConfigFolderPath = Path.Combine(Path.GetTempPath(), "RimWorldConfig"); }

    public enum LoadSaveMode { Inactive, Saving, LoadingVars }

    public static class Scribe
    {
        public static LoadSaveMode mode;
        internal static XmlElement node;

        internal static void Run(LoadSaveMode runMode, string file, ModSettings settings)
        {
            var doc = new XmlDocument();
            if (runMode == LoadSaveMode.Saving) doc.AppendChild(doc.CreateElement("SettingsBlock"));
            else doc.Load(file);
            node = doc.DocumentElement;
            mode = runMode;
            try { settings.ExposeData(); }
            finally { mode = LoadSaveMode.Inactive; }
            if (runMode != LoadSaveMode.Saving) return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            doc.Save(file);
        }
    }

    public static class Scribe_Values
    {
        public static void Look<T>(ref T value, string label, T defaultValue = default(T))
        {
            // This stub writes every value, even one equal to defaultValue, while RimWorld's
            // Scribe_Values.Look leaves such values out unless forced to save.
            if (Scribe.mode == LoadSaveMode.Saving)
                Scribe.node.AppendChild(Scribe.node.OwnerDocument.CreateElement(label)).InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
            else if (Scribe.mode == LoadSaveMode.LoadingVars)
            {
                var element = Scribe.node[label];
                value = element == null ? defaultValue : (T)Convert.ChangeType(element.InnerText, typeof(T), CultureInfo.InvariantCulture);
            }
        }
    }

    public class LoadedLanguage
    {
        public readonly string folderName;
        private Dictionary<string, string> keyed;
        public LoadedLanguage(string folderName) { this.folderName = folderName; }
        public string FriendlyNameEnglish => folderName == "ChineseSimplified" ? "Chinese (Simplified)" : folderName;

        internal string Keyed(string key)
        {
            if (keyed == null)
            {
                keyed = new Dictionary<string, string>();
                foreach (var pack in ModContentPack.All)
                {
                    string dir = Path.Combine(pack.RootDir, "Languages", folderName, "Keyed");
                    if (!Directory.Exists(dir)) continue;
                    foreach (string file in Directory.GetFiles(dir, "*.xml"))
                    {
                        var doc = new XmlDocument();
                        doc.Load(file);
                        foreach (XmlNode entry in doc.DocumentElement.ChildNodes)
                            if (entry is XmlElement element) keyed[element.Name] = element.InnerText;
                    }
                }
            }
            return keyed.TryGetValue(key, out string text) ? text : key;
        }
    }

    public static class LanguageDatabase { public static LoadedLanguage activeLanguage = new LoadedLanguage("English"); }

    public static class Translator
    {
        public static string Translate(this string key, params object[] args)
        {
            string text = LanguageDatabase.activeLanguage.Keyed(key);
            return args.Length == 0 ? text : string.Format(text, args);
        }
    }

    public class MessageTypeDef { public string defName; }
    public static class Messages { public static void Message(string text, MessageTypeDef def) => Console.WriteLine($"[{def.defName}] {text}"); }
    public static class Log { public static void Message(string text) => Console.WriteLine(text); }
    public static class Prefs { public static bool DevMode; }

    public enum GameFont { Tiny, Small, Medium }
    public static class Text { public static GameFont Font = GameFont.Small; }

    /// <summary>
    /// The host's side of the text-mode IMGUI: Draw runs one frame and returns a line for each
    /// label, checkbox, text field and button; presses (by label, the first control with it) and
    /// typing (into the Nth text field of the frame) are queued for the next frame.
    /// </summary>
    public static class TextGui
    {
        private static readonly List<string> presses = new List<string>();
        private static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
        private static StringBuilder frame;
        private static int fields;

        public static void Press(string label) => presses.Add(label);
        public static void Type(int field, string text) => typed[field] = text;

        public static string Draw(Action<Rect> draw)
        {
            frame = new StringBuilder();
            fields = 0;
            try { draw(new Rect(0, 0, 900, 700)); }
            finally { presses.Clear(); typed.Clear(); }
            return frame.ToString();
        }

        internal static void Line(string text) => frame?.AppendLine(text);
        internal static bool Pressed(string label) => presses.Remove(label);

        internal static string Field(string text, int maxLength)
        {
            if (typed.TryGetValue(++fields, out string input)) text = input.Length > maxLength ? input.Substring(0, maxLength) : input;
            Line($"<field {fields}: {text}>");
            return text;
        }
    }

    public static class Widgets
    {
        /// <summary>
        /// Scroll views and boxes do nothing here, while RimWorld's Widgets clip, scroll and draw.
        /// </summary>
        public static void BeginScrollView(Rect outRect, ref Vector2 scrollPosition, Rect viewRect, bool showScrollbars = true) { }
        public static void EndScrollView() { }
        public static void DrawBoxSolid(Rect rect, Color color) { }
        public static void DrawBox(Rect rect, int thickness = 1) { }
        public static void Label(Rect rect, string label) => TextGui.Line(label);
        public static string TextField(Rect rect, string text, int maxLength) => TextGui.Field(text, maxLength);

        /// <summary>
        /// Returns true only when a press with exactly this label was queued for the frame, not on
        /// a mouse click as in RimWorld.
        /// </summary>
        public static bool ButtonText(Rect rect, string label)
        {
            TextGui.Line($"[button: {label}]");
            return TextGui.Pressed(label);
        }
    }

    public class Listing_Standard
    {
        private Rect rect;
        private float curY;

        public void Begin(Rect rect) { this.rect = rect; curY = 0; }
        public void End() { }
        public void Gap(float gapHeight = 12f) => curY += gapHeight;
        /// <summary>
        /// Only advances curY; RimWorld's GapLine also draws a separator line.
        /// </summary>
        public void GapLine(float gapHeight = 12f) => curY += gapHeight;
        public void Label(string label, float maxHeight = -1f, string tooltip = null) => TextGui.Line(label);

        public Rect GetRect(float height)
        {
            curY += height;
            return new Rect(rect.x, rect.y + curY - height, rect.width, height);
        }

        public void CheckboxLabeled(string label, ref bool checkOn, string tooltip = null)
        {
            if (TextGui.Pressed(label)) checkOn = !checkOn;
            TextGui.Line((checkOn ? "[x] " : "[ ] ") + label);
        }
    }
}

namespace Verse.Sound
{
    /// <summary>Empty: the mod only names this namespace.</summary>
    public static class SoundStarter { }
}
