// The builder of scene_ui (the menu): the NGUI root with its 2D camera and popup parents, and the UIManager that opens the menu.
using UnityEngine;

public static partial class Scenes
{
    [Scene("scene_ui")]
    static void SceneUi()
    {
        var root = new GameObject("UI Root");
        root.layer = LayerMask.NameToLayer("UI");
        root.AddComponent<UIRoot>();
        GameObject cam = Child(root, "2DCamera");
        cam.AddComponent<Camera>().orthographic = true;
        cam.AddComponent<UICamera>();
        Child(root, "Popup Root");
        Child(root, "PopupUIParent");
        new GameObject("UIManager").AddComponent<UIManager>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.layer = parent.layer;
        return go;
    }
}
