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
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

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
        if (line.Length == 0 || line.StartsWith("#")) return 0;
        Console.WriteLine("> " + line);
        try
        {
            if (line.StartsWith("wait ")) return double.Parse(line.Substring(5), CultureInfo.InvariantCulture);
            Do(line);
        }
        catch (Exception e)
        {
            Console.WriteLine(line + ": " + (e is TargetInvocationException t ? t.InnerException.ToString() : e.Message));
        }
        return 0;
    }

    // Runs one command but wait; throws what fails (the tests run their steps through it).
    static void Do(string line)
    {
        var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        switch (words[0])
        {
            case "screen": Console.Write(EngineLoop.DumpHierarchy()); break;
            case "quit": EngineLoop.Quit(); break;
            case "call": Call(words[1], words.Skip(2).ToArray()); break;
            case "set": Set(words[1], string.Join(" ", words.Skip(2))); break;
            case "key": Input.pressedKey = Enum.Parse<KeyCode>(words[1], true); break;
            default: throw new ArgumentException("unknown command (wait, call, set, key, screen, quit)");
        }
    }

    // TYPE[#N].MEMBER[<TYPE>] (set: TYPE[#N].FIELD[.FIELD…]): the type, N, the member's name and its type argument.
    static (Type type, int n, string member, Type typeArgument) Parse(string target)
    {
        var m = Regex.Match(target, @"^(\w+)(?:#(\d+))?\.([\w.]+)(?:<(\w+)>)?$");
        if (!m.Success) throw new ArgumentException("expected TYPE[#N].MEMBER[<TYPE>]");
        return (Named(m.Groups[1].Value), m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0, m.Groups[3].Value, m.Groups[4].Success ? Named(m.Groups[4].Value) : null);
    }

    // A type by its short name, of the game's, else of the stand-ins'.
    static Type Named(string name) => new[] { typeof(drataVio.App).Assembly, typeof(GameObject).Assembly }
        .Select(a => a.GetTypes().FirstOrDefault(t => t.Name == name)).FirstOrDefault(t => t != null) ?? throw new ArgumentException("no type " + name);

    // The N-th (from 0) active component of the type.
    static object Find(Type type, int n)
    {
        var all = (object[])typeof(UnityEngine.Object).GetMethod("FindObjectsOfType", Type.EmptyTypes).MakeGenericMethod(type).Invoke(null, null);
        return n < all.Length ? all[n] : throw new ArgumentException("no active " + type.Name + " #" + n);
    }

    static void Call(string target, string[] args)
    {
        var (type, n, name, typeArgument) = Parse(target);
        var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
            .Where(m => m.Name == name && (typeArgument == null ? !m.ContainsGenericParameters : m.GetGenericArguments().Length == 1) && m.GetParameters().Length == args.Length)
            .Select(m => typeArgument == null ? m : m.MakeGenericMethod(typeArgument)).OrderBy(m => m.IsStatic ? 0 : 1).ToArray();
        var method = methods.FirstOrDefault() ?? throw new ArgumentException("no public " + type.Name + "." + name + " taking " + args.Length + " arguments");
        var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        var result = method.Invoke(method.IsStatic ? null : Find(type, n), values);
        if (method.ReturnType != typeof(void)) Console.WriteLine("= " + (result ?? "null"));
    }

    // An argument: a component by its index N, or one by its object's path as `screen` writes it (as is a GameObject); a
    // PointerEventData a touch on the object at the path.
    static object Convert(string text, Type type) =>
        type.IsEnum ? Enum.Parse(type, text, true)
        : type == typeof(PointerEventData) ? Touch(At(text))
        : type == typeof(GameObject) ? At(text)
        : typeof(Component).IsAssignableFrom(type) ? (int.TryParse(text, out var n) ? Find(type, n) : At(text).GetComponent(type) ?? throw new ArgumentException("no " + type.Name + " at " + text))
        : type == typeof(string) || type == typeof(object) ? text
        : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

    // The active object at the path (Game/town/farmer/…), the first so named.
    static GameObject At(string path) =>
        Object.FindObjectsOfType<Transform>().FirstOrDefault(t => PathOf(t) == path)?.gameObject ?? throw new ArgumentException("nothing active at " + path);

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    // A touch on the object, as the event system hands it to a handler: its raycast hits the object, pressed where it is.
    static PointerEventData Touch(GameObject touched)
    {
        var hit = new RaycastResult { gameObject = touched, worldPosition = touched.transform.position };
        return new PointerEventData(null) { pointerCurrentRaycast = hit, pointerPressRaycast = hit, position = touched.transform.position, pressPosition = touched.transform.position };
    }

    // What typing or tapping into the UI element held in that field does, with its change events.
    static void Set(string target, string value)
    {
        var (type, n, name, _) = Parse(target);
        object ui = Find(type, n);
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        foreach (var field in name.Split('.'))
            ui = ui.GetType().GetField(field, all)?.GetValue(ui) ?? ui.GetType().GetProperty(field, all)?.GetValue(ui)
                ?? throw new ArgumentException(type.Name + "." + name + " holds nothing");
        switch (ui)
        {
            case InputField f: f.text = value; f.onEndEdit.Invoke(f.text); break;
            case Toggle t: t.isOn = bool.Parse(value); break;
            case Slider s: s.value = float.Parse(value, CultureInfo.InvariantCulture); break;
            case Dropdown d: d.value = int.Parse(value); break;
            case Button b when b.isActiveAndEnabled && b.interactable: b.onClick.Invoke(); break;
            case Button: throw new ArgumentException(type.Name + "." + name + " is hidden or not interactable");
            default: throw new ArgumentException(type.Name + "." + name + " is a " + ui.GetType().Name + ", not an InputField, Toggle, Slider, Dropdown or Button");
        }
    }
}
