// Stand-in for NGUI's NGUITools: adding, activating, re-layering and clearing children.
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(this GameObject parent, GameObject prefab)
    {
        if (parent == null) return Object.Instantiate(prefab);
        GameObject go = Object.Instantiate(prefab, parent.transform, false);
        Transform t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    public static void SetChildLayer(Transform t, int layer)
    {
        foreach (Transform child in t)
        {
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    public static void DestroyChildren(Transform t)
    {
        while (t.childCount > 0)
        {
            Transform child = t.GetChild(0);
            child.SetParent(null);
            Object.Destroy(child.gameObject);
        }
    }
}
