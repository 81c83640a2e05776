// The host's part in place of the Unity player: builds the scenes (Scenes.cs), runs 60 frames a second in real time and
// takes the commands (wait, call, set, key, screen, quit), one a line, from a script file or standard input; the end of the
// input quits. See ../README.md.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main(string[] args)
    {
        var input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string line; (line = input.ReadLine()) != null;) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Scenes.Register();
        var clock = Stopwatch.StartNew();
        double last = -1 / 60.0, busyUntil = 0;
        for (long frame = 0; !EngineLoop.HasQuit; frame++)
        {
            double now = clock.Elapsed.TotalSeconds;
            EngineLoop.RunFrame((float)(now - last));
            last = now;
            while (!EngineLoop.HasQuit && now >= busyUntil && lines.TryTake(out var line)) busyUntil = now + Run(line.Trim());
            if (now >= busyUntil && lines.IsCompleted) break;
            var wait = (frame + 1) / 60.0 - clock.Elapsed.TotalSeconds;
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        }
        EngineLoop.Quit();
    }

    // Runs one command; returns how many seconds of frames are to run before the next.
    static double Run(string line)
    {
        var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (words.Length == 0 || words[0].StartsWith("#")) return 0;
        Console.WriteLine("> " + line);
        try
        {
            switch (words[0])
            {
                case "wait": return double.Parse(words[1], CultureInfo.InvariantCulture);
                case "screen": Console.Write(EngineLoop.DumpHierarchy()); break;
                case "quit": EngineLoop.Quit(); break;
                case "call": Call(words[1], words.Skip(2).ToArray()); break;
                case "set": Set(words[1], string.Join(" ", words.Skip(2))); break;
                case "key": Input.pressedKey = Enum.Parse<KeyCode>(words[1], true); break;
                default: throw new ArgumentException("unknown command (wait, call, set, key, screen, quit)");
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(line + ": " + (e is TargetInvocationException t ? t.InnerException.ToString() : e.Message));
        }
        return 0;
    }

    // TYPE[#N].MEMBER: the type (a short name of the game's, else of the stand-ins'), N and the member's name.
    static (Type type, int n, string member) Parse(string target)
    {
        var m = Regex.Match(target, @"^(\w+)(?:#(\d+))?\.(\w+)$");
        if (!m.Success) throw new ArgumentException("expected TYPE[#N].MEMBER");
        var type = new[] { typeof(drataVio.App).Assembly, typeof(GameObject).Assembly }
            .Select(a => a.GetTypes().FirstOrDefault(t => t.Name == m.Groups[1].Value)).FirstOrDefault(t => t != null)
            ?? throw new ArgumentException("no type " + m.Groups[1].Value);
        return (type, m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0, m.Groups[3].Value);
    }

    // The N-th (from 0) active component of the type.
    static object Find(Type type, int n)
    {
        var all = (object[])typeof(UnityEngine.Object).GetMethod("FindObjectsOfType", Type.EmptyTypes).MakeGenericMethod(type).Invoke(null, null);
        return n < all.Length ? all[n] : throw new ArgumentException("no active " + type.Name + " #" + n);
    }

    static void Call(string target, string[] args)
    {
        var (type, n, name) = Parse(target);
        var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
            .Where(m => m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length == args.Length).OrderBy(m => m.IsStatic ? 0 : 1).ToArray();
        var method = methods.FirstOrDefault() ?? throw new ArgumentException("no public " + type.Name + "." + name + " taking " + args.Length + " arguments");
        var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        var result = method.Invoke(method.IsStatic ? null : Find(type, n), values);
        if (method.ReturnType != typeof(void)) Console.WriteLine("= " + (result ?? "null"));
    }

    static object Convert(string text, Type type) =>
        type.IsEnum ? Enum.Parse(type, text, true)
        : typeof(Component).IsAssignableFrom(type) ? Find(type, int.Parse(text))
        : type == typeof(string) || type == typeof(object) ? text
        : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

    // What typing or tapping into the UI element held in that field does, with its change events.
    static void Set(string target, string value)
    {
        var (type, n, name) = Parse(target);
        var owner = Find(type, n);
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        var ui = type.GetField(name, all)?.GetValue(owner) ?? type.GetProperty(name, all)?.GetValue(owner)
            ?? throw new ArgumentException(type.Name + "." + name + " holds nothing");
        switch (ui)
        {
            case InputField f: f.text = value; f.onEndEdit.Invoke(f.text); break;
            case Toggle t: t.isOn = bool.Parse(value); break;
            case Slider s: s.value = float.Parse(value, CultureInfo.InvariantCulture); break;
            case Dropdown d: d.value = int.Parse(value); break;
            case Button b: if (b.isActiveAndEnabled && b.interactable) b.onClick.Invoke(); break;
            default: throw new ArgumentException(type.Name + "." + name + " is a " + ui.GetType().Name + ", not an InputField, Toggle, Slider, Dropdown or Button");
        }
    }
}
