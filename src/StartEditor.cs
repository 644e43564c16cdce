using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static GameStart;

/// <summary>
/// The start of the level editor "关卡编辑器" (SceneUICtrl and its editors), in place of its scene file (see
/// GameStart). The level list is read from and saved to streamingAssetsPath/Config/SceneData.json; the
/// building palette is the 场景建筑物 prefabs (registered in StartFight).
/// </summary>
public static class StartEditor
{
    public const string EditorScene = "关卡编辑器";

    /// <summary>The seven counts of a wave row, in MonsterBoCiInfo's order (普通, HP, 速度, 分裂, 盾, 加血, Boss).</summary>
    static readonly string[] WaveCounts = { "普通怪", "体力怪", "敏捷怪", "分裂怪", "护盾怪", "加血怪", "Boss" };

    [RuntimeInitializeOnLoadMethod]
    static void Register()
    {
        Scenes.Register(EditorScene, Build);
    }

    static void Build()
    {
        var canvas = Canvas();
        var camera = At("Main Camera").GetComponent<Camera>();
        camera.orthographicSize = 8;
        camera.transform.position = new Vector3(0, 2.5f, -10);

        // 2D场景: the route points and the buildings, dragged with the mouse (ChuMoBan raycasts their colliders)
        var board = At("2D场景", typeof(ChuMoBan));
        var route = Hide(At(board, "路径集合/路径", typeof(WayEditor)));
        Hide(At(route, "路径点", typeof(ChuMoObj), typeof(BoxCollider)));
        At(board, "路径集合").AddComponent<WayEditorCtrl>();
        Hide(At(board, "建筑物集合/建筑物", typeof(ChuMoObj), typeof(BoxCollider), typeof(BuildEditor)));

        // Canvas: SceneUICtrl with its buttons, the wave rows, the building palette and the rewards
        canvas.AddComponent<SceneUICtrl>();
        var row = Hide(At(canvas, "怪物波次配置/Viewport/Content/排", typeof(MonsterBoCiInfo)));
        foreach (var count in WaveCounts) At(row, count, typeof(InputField));
        At(canvas, "怪物波次配置", typeof(SceneEditor));
        var pick = Hide(At(canvas, "建筑配置/Scroll View/Viewport/Content/选择", typeof(Image)));
        At(pick, "Button", typeof(Button));
        At(canvas, "建筑配置", typeof(BuildEditorCtrl));
        At(canvas, "UI/奖励", typeof(RewardEditorCtrl));
    }
}
