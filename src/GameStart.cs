using System;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The game's start, in place of its scene and prefab files: which scripts sit on which objects in each
/// scene and prefab. Children the scripts find, components they get and fields left empty are made by the
/// engine; only what the scripts can't make (scripts, arrays, tags, colliders, hidden objects) is named here.
/// Each StartXxx file registers its scenes the same way.
/// </summary>
public static class GameStart
{
    /// <summary>第一个场景: 检查更新, 游客账号</summary>
    public const string FirstScene = "启动";
    public const string LoginScene = "登录";

    [RuntimeInitializeOnLoadMethod]
    static void Register()
    {
        // AchievementMng's static constructor adds the board's series listeners: they count from the start
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(AchievementMng).TypeHandle);
        Scenes.First = FirstScene;
        Scenes.Register(FirstScene, () =>
        {
            Canvas();
            var panel = At("Canvas/更新面板", typeof(ExamineUpdatePanel));
            Hide(At(panel, "Panl"));
            Hide(At(panel, "Panl/钻石"));
            Hide(At(panel, "Image"));
        });
        Scenes.Register(LoginScene, () =>
        {
            Canvas();
            var panel = At("Canvas/登录面板", typeof(LoginPanl));
            Hide(At(panel, "背景/登录"));
            // 手机登录 stays shown: LoginPanl.Start finds 发送's Text, and GetComponentInChildren skips hidden objects
            At(panel, "背景/手机登录/发送/Text", typeof(Text));
        });
        Prefabs.Register("UI/弹窗", popUp =>
        {
            popUp.AddComponent<PopPanl>();
            Hide(At(popUp, "Close"));
        });
    }

    /// <summary>The screen-space canvas every UI scene has, with its event system and the main camera.</summary>
    public static GameObject Canvas()
    {
        var camera = At("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.GetComponent<Camera>().orthographic = true;
        camera.transform.position = new Vector3(0, 0, -10);
        At("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
        return At("Canvas", typeof(Canvas));
    }

    /// <summary>The object at a path from the scene's roots ("Canvas/面板/按钮"), made where missing, with the scripts added.</summary>
    public static GameObject At(string path, params Type[] scripts)
    {
        int cut = path.IndexOf('/');
        string rootName = cut < 0 ? path : path.Substring(0, cut);
        var root = GameObject.Find(rootName) ?? new GameObject(rootName);
        return cut < 0 ? With(root, scripts) : At(root, path.Substring(cut + 1), scripts);
    }

    /// <summary>The object at a path under parent, made where missing, with the scripts added.</summary>
    public static GameObject At(GameObject parent, string path, params Type[] scripts)
    {
        return With(parent.transform.Find(path).gameObject, scripts);
    }

    static GameObject With(GameObject go, Type[] scripts)
    {
        foreach (var script in scripts) go.AddComponent(script);
        return go;
    }

    public static GameObject Hide(GameObject go)
    {
        go.SetActive(false);
        return go;
    }
}
