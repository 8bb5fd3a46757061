// Stand-in for the iTween plugin's iTweenPath: named lists of path nodes, registered while enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    private void OnEnable()
    {
        if (!string.IsNullOrEmpty(pathName) && !paths.ContainsKey(pathName.ToLower()))
            paths.Add(pathName.ToLower(), this);
    }

    private void OnDisable()
    {
        if (paths.TryGetValue(pathName.ToLower(), out iTweenPath p) && ReferenceEquals(p, this))
            paths.Remove(pathName.ToLower());
    }

    public static Vector3[] GetPath(string requestedName)
    {
        return paths.TryGetValue(requestedName.ToLower(), out iTweenPath p) ? p.nodes.ToArray() : null;
    }
}
