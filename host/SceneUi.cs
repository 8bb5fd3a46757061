// The builder of scene_ui (the menu).
public static partial class Scenes
{
    [Scene("scene_ui")]
    static void SceneUi() { }
}
