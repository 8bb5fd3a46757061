// Stand-in for NGUI's EventDelegate: a callback, or a target component's method with one string argument.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public Component target;
    public string methodName;
    public string parameter;
    Callback callback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { callback = call; }

    public void Execute()
    {
        if (callback != null) { callback(); return; }
        if (target == null || string.IsNullOrEmpty(methodName)) return;
        var targets = new List<Component> { target };
        targets.AddRange(target.GetComponents<Component>());
        foreach (Component c in targets)
        {
            MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            m.Invoke(c, ps.Length == 0 ? null : new[] { Convert.ChangeType(parameter, ps[0].ParameterType) });
            return;
        }
        throw new MissingMethodException(target.name, methodName);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        // A null list throws here; NGUI instead logs a warning and returns null.
        foreach (EventDelegate d in list) if (d.callback == callback) return d;
        var ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }
}
