// The host's part, as RimWorld and RimTuber play it: loads the mod from the repository root (the
// current folder), then reads commands from standard input. Arguments: English|ChineseSimplified,
// then optionally "api" (RimTuber's network API mode) and "dev" (developer mode).
using RimTuber;
using RimTuberRealSense;
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Verse;

public static class Program
{
    public static void Main(string[] args)
    {
        LanguageDatabase.activeLanguage = new LoadedLanguage(args.FirstOrDefault() ?? "English");
        RimTuberSettings.UseNetworkAPI = args.Contains("api");
        Prefs.DevMode = args.Contains("dev");
        var mod = new RimTuberRealSenseMod(new ModContentPack(Environment.CurrentDirectory));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "draw": Console.Write(TextGui.Draw(mod.DoSettingsWindowContents)); break;
                case "press": TextGui.Press(rest); break;
                case "type":
                    string[] field = rest.Split(new[] { ' ' }, 2);
                    TextGui.Type(int.Parse(field[0]), field.Length > 1 ? field[1] : "");
                    break;
                case "save": mod.WriteSettings(); break;
                case "context": Console.WriteLine(GameContextBuilder.BuildExtraContext()); break;
                case "clipboard": Console.WriteLine(GUIUtility.systemCopyBuffer); break;
                case "setclip": GUIUtility.systemCopyBuffer = rest.Replace("\\n", "\n"); break;
                case "wait": Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest))); break;
                case "": break;
                default: Console.WriteLine("commands: draw, press LABEL, type N TEXT, save, context, clipboard, setclip TEXT, wait SECONDS"); break;
            }
        }
    }
}
