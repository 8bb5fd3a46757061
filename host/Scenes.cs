// The scene builders (one per scene name, found by [Scene]) and the screen printers (found by [Printer]).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

[AttributeUsage(AttributeTargets.Method)]
public sealed class SceneAttribute : Attribute
{
    public readonly string[] names;
    public SceneAttribute(params string[] names) { this.names = names; }
}

[AttributeUsage(AttributeTargets.Method)]
public sealed class PrinterAttribute : Attribute { }

public static partial class Scenes
{
    // What `screen` prints after the scene name and resolution.
    public static readonly List<Action<TextWriter>> printers = new List<Action<TextWriter>>();

    // Registers every [Scene] method of this class as the builder of its scenes
    // (a builder may take the scene name), and every [Printer] method.
    public static void Register()
    {
        printers.Clear();
        foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            SceneAttribute s = m.GetCustomAttribute<SceneAttribute>();
            if (s != null)
                foreach (string n in s.names)
                    SceneManager.builders[n] = m.GetParameters().Length == 0 ? (Action)(() => m.Invoke(null, null)) : () => m.Invoke(null, new object[] { n });
            if (m.GetCustomAttribute<PrinterAttribute>() != null)
                printers.Add(w => m.Invoke(null, new object[] { w }));
        }
    }

    public static void Print(TextWriter w)
    {
        w.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        w.WriteLine("resolution: " + Screen.width + "x" + Screen.height);
        foreach (Action<TextWriter> p in printers) p(w);
    }

    // A path from the root, as Find takes it: the second and later siblings of one name are Name#2, Name#3, ...
    public static string PathOf(Transform t)
    {
        if (t.parent == null) return t.name;
        int n = t.parent.Cast<Transform>().TakeWhile(c => c != t).Count(c => c.name == t.name) + 1;
        return PathOf(t.parent) + "/" + t.name + (n > 1 ? "#" + n : "");
    }

    // The active object at a path that PathOf prints; one without # is GameObject.Find's.
    public static GameObject Find(string path)
    {
        if (!path.Contains('#')) return GameObject.Find(path);
        string[] p = path.Split('/');
        Transform t = EngineLoop.Objects.FirstOrDefault(g => g.transform.parent == null && g.name == p[0] && g.activeSelf)?.transform;
        for (int i = 1; t != null && i < p.Length; i++)
        {
            string[] s = p[i].Split('#');
            t = t.Cast<Transform>().Where(c => c.name == s[0]).Skip(s.Length > 1 ? int.Parse(s[1]) - 1 : 0).FirstOrDefault();
        }
        return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
    }

    // Logo: the splash, with the audio manager, the billing bridge and the quit keys that live on through the game.
    [Scene("Logo")]
    static void Logo()
    {
        var go = new GameObject("Logo");
        go.AddComponent<Logo>();
        go.AddComponent<GameAudioManager>();
        go.AddComponent<PurchaseManager>();
        go.AddComponent<Exit>();
    }
}
