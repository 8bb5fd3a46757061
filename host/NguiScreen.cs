// What `screen` shows of NGUI: each active label's text and each active button's path, in hierarchy order.
using System.IO;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    [Printer]
    static void NguiScreen(TextWriter w)
    {
        foreach (GameObject go in EngineLoop.Objects.Where(g => g.transform.parent == null).ToArray()) NguiScreen(go.transform, w);
    }

    static void NguiScreen(Transform t, TextWriter w)
    {
        if (!t.gameObject.activeSelf) return;
        foreach (UILabel l in t.GetComponents<UILabel>())
            if (l.enabled && !string.IsNullOrEmpty(l.text)) w.WriteLine("label: " + l.text.Replace("\n", "\\n"));
        if (t.GetComponents<UIButton>().Any(b => b.enabled)) w.WriteLine("button: " + PathOf(t));
        foreach (Transform c in t) NguiScreen(c, w);
    }
}
