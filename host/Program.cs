// The host: sets the paths, opens Logo and runs frames, reading commands from stdin or a file.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    const float Step = 1f / 60f;

    public static int Main(string[] args)
    {
        string root = AppContext.BaseDirectory, file = null;
        while (root != null && !File.Exists(Path.Combine(root, "host", "Host.csproj"))) root = Path.GetDirectoryName(root);
        Application.projectRoot = root ?? Directory.GetCurrentDirectory();
        // "--save dir" sets the save folder. Any other argument is taken as the command file, and
        // a later one replaces an earlier one; a trailing "--save" with nothing after it also
        // becomes the file.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save" && i + 1 < args.Length) Application.persistentDataPath = Path.GetFullPath(args[++i]);
            else file = args[i];
        }
        Scenes.Register();
        EngineLoop.OpenScene("Logo");
        TextReader input = file != null ? new StreamReader(file) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // Splits into at most two parts, the command and the rest as its argument: "touch 100
            // 200" gives "touch" and "100 200".
            string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            if (w[0] == "quit") break;
            // Run returns false only for a command it doesn't know, which is echoed back after "?
            // ".
            if (!Run(w[0], w.Length > 1 ? w[1].Trim() : "")) Console.WriteLine("? " + line);
        }
        return 0;
    }

    /// <summary>
    /// wait and screen return without stepping. A click on a missing object reports it and also
    /// skips the frame. The other input commands end with one frame, so the input is handled before
    /// the next line.
    /// </summary>
    static bool Run(string cmd, string arg)
    {
        switch (cmd)
        {
            case "wait":
                EngineLoop.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture), Step);
                return true;
            case "click":
            case "press":
            case "release":
                GameObject go = Scenes.Find(arg);
                if (go == null) { Console.WriteLine("no object " + arg); return true; }
                if (cmd == "click") go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                else go.SendMessage("OnPress", cmd == "press", SendMessageOptions.DontRequireReceiver);
                break;
            case "touch":
            case "move":
                string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Fewer than two numbers or a bad number throws here, and neither Run nor Main
                // catches it.
                var p = new Vector2(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture));
                Input.SetTouch(0, p, cmd == "touch" ? TouchPhase.Began : TouchPhase.Moved);
                break;
            case "lift":
                // Ends touch 0 where it last was, or at the origin when there is no touch.
                Input.SetTouch(0, Input.touchCount > 0 ? Input.GetTouch(0).position : Vector2.zero, TouchPhase.Ended);
                break;
            case "key":
                Input.TapKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                break;
            case "screen":
                Scenes.Print(Console.Out);
                return true;
            default:
                return false;
        }
        EngineLoop.Step(Step);
        return true;
    }
}
