// Stand-in for the iTween plugin: MoveTo along a path of points over time, as a component on the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutQuad }
    public enum LoopType { none, pingPong }

    private Vector3[] path;
    private float time = 1f, elapsed;
    /// <summary>
    /// The default ease here is linear, whereas iTween's own default is easeOutExpo.
    /// </summary>
    private EaseType easeType = EaseType.linear;
    private LoopType loopType = LoopType.none;
    private bool back;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        object path = Arg(args, "path");
        tween.path = path as Vector3[] ?? iTweenPath.GetPath((string)path);
        if (Arg(args, "time") is object time) tween.time = Convert.ToSingle(time);
        if (Arg(args, "easeType") is object ease) tween.easeType = Enum.Parse<EaseType>(ease.ToString(), true);
        if (Arg(args, "loopType") is object loop) tween.loopType = Enum.Parse<LoopType>(loop.ToString(), true);
    }

    private static object Arg(Hashtable args, string key)
    {
        foreach (DictionaryEntry e in args)
            if (string.Equals((string)e.Key, key, StringComparison.OrdinalIgnoreCase))
                return e.Value;
        return null;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0f ? elapsed / time : 1f;
        if (t >= 1f && loopType == LoopType.none)
        {
            transform.position = PointAt(Ease(1f));
            Destroy(this);
            return;
        }
        if (t >= 1f)
        {
            elapsed -= time;
            t -= 1f;
            back ^= loopType == LoopType.pingPong;
        }
        transform.position = PointAt(Ease(back ? 1f - t : t));
    }

    private float Ease(float t)
    {
        if (easeType == EaseType.easeInOutQuad)
            return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
        return t;
    }

    /// <summary>
    /// This moves along straight segments between the path points, by distance. iTween's own path
    /// moves follow a curved Catmull-Rom spline through them.
    /// </summary>
    private Vector3 PointAt(float t)
    {
        float total = 0f;
        for (int i = 1; i < path.Length; i++)
            total += Vector3.Distance(path[i - 1], path[i]);
        float d = t * total;
        for (int i = 1; i < path.Length; i++)
        {
            float seg = Vector3.Distance(path[i - 1], path[i]);
            if (d <= seg && seg > 0f)
                return Vector3.Lerp(path[i - 1], path[i], d / seg);
            d -= seg;
        }
        return path[path.Length - 1];
    }
}
