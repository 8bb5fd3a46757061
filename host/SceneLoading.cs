// The builder of scene_loading: an object with Loading and the widgets its keys name.
using UnityEngine;

public static partial class Scenes
{
    [Scene("scene_loading")]
    static void SceneLoading()
    {
        var loading = new GameObject("Loading").AddComponent<Loading>();
        // Each tuple gives a key that Loading looks up, the widget type to create and the member
        // it writes: text for the three labels, width for the sprite.
        foreach (var (key, type, member) in new[] { ("tips", typeof(UILabel), "text"), ("info", typeof(UILabel), "text"),
            ("loading", typeof(UISprite), "width"), ("loadinglabel", typeof(UILabel), "text") })
        {
            var widget = new GameObject(key, type).GetComponent(type);
            widget.transform.SetParent(loading.transform, false);
            loading.onSceneItems.Add(new GameCtrlBase.MyDictionay(key, new PropertyReference { target = widget, name = member }));
        }
    }
}
