using System;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static GameStart;

/// <summary>
/// The start of the fights with a second side, in place of their scene files (see GameStart): endless mode
/// "无尽模式" (EndlessFightMng, MonsterDetailsPanl), "PVP" (PVPFightMng) and "PVE" (PVEFightMng). Each is
/// StartFight.Fight with the routes, the second board "对方2D场景" that FightMng hands to the AI, and the
/// manager's own UI under Canvas/背景/UI, whose 确定 back to Main (BackMainPanl) ends the game.
/// </summary>
public static class StartVersus
{
    public const string EndlessScene = "无尽模式";
    public const string PvpScene = "PVP";
    public const string PveScene = "PVE";

    [RuntimeInitializeOnLoadMethod]
    static void Register()
    {
        Scenes.Register(EndlessScene, BuildEndless);
        Scenes.Register(PvpScene, BuildPvp);
        Scenes.Register(PveScene, BuildPve);
    }

    /// <summary>无尽模式: 回合, 下一个Boss (opens 怪物详情), 时间, 倒计时, 碎片数, 结束 with 得分, 宝箱, 确定 and 排行榜.</summary>
    static void BuildEndless()
    {
        Versus(typeof(EndlessFightMng));
        var ui = At("Canvas/背景/UI");
        Hide(At(ui, "波次"));
        At(ui, "下一个Boss", typeof(Image), typeof(Button));
        At(ui, "下一个Boss/Image", typeof(Image));
        At(ui, "下一个Boss/Text", typeof(Text));
        At(ui, "回合数/Text", typeof(Text));
        At(ui, "回合数/时间", typeof(Text));
        At(ui, "波次倒计时/Text", typeof(Text));
        At(ui, "碎片数/Text", typeof(Text));
        var end = Hide(At(ui, "结束"));
        At(end, "得分/得分", typeof(Text));
        At(end, "宝箱/Image", typeof(Image));
        At(end, "宝箱碎片/Text", typeof(Text));
        At(end, "确定", typeof(Image), typeof(Button), typeof(BackMainPanl));
        // 排行榜 opens the leaderboard prefab as the lobby's button does (OpenWindow).
        var rank = At(end, "排行榜", typeof(Image), typeof(Button), typeof(OpenWindow)).GetComponent<OpenWindow>();
        rank.btn = rank.GetComponent<Button>();
        rank.prefabObj = Resources.Load<GameObject>("UI/排行榜");

        // 怪物详情: Awake finds the texts under Panl, so Panl is shown until the scripts have started.
        var details = At("Canvas/怪物详情", typeof(MonsterDetailsPanl));
        At(details, "MaxClose", typeof(Image), typeof(Button));
        At(details, "Panl/关闭", typeof(Image), typeof(Button));
        At(details, "Panl/头像/Image", typeof(Image));
        At(details, "Panl/头像/名字", typeof(Text));
        At(details, "Panl/描述/Text", typeof(Text));
        var skill = Hide(At(details, "Panl/技能/Viewport/Content/技能说明"));
        At(skill, "技能名称", typeof(Text));
        At(skill, "Text", typeof(Text));
        CloseAfterStart("Canvas/怪物详情/MaxClose", "Canvas/怪物详情/Panl");
    }

    /// <summary>PVP: 我方/敌方 with three HP marks and the name, Boss随机, Boss时间, 投降 and its panel, 比赛结果 with crowns and winner.</summary>
    static void BuildPvp()
    {
        // The AI's dice in PVP: chain, fast and poison dice and one that aims at the highest HP. Without a splash
        // dice it floods the player's board less, so both boards hold until the boss.
        Versus(typeof(PVPFightMng)).OtherDices = new[] { 1002, 1005, 1003, 2007 };
        var ui = At("Canvas/背景/UI");
        foreach (var side in new[] { "我方", "敌方" })
        {
            for (int i = 1; i <= 3; i++) At(ui, side + "/血量/" + i, typeof(Image));
            At(ui, side + "/名字/Text", typeof(Text));
            for (int i = 1; i <= 3; i++) Hide(At(ui, "比赛结果/" + side + "/皇冠/" + i, typeof(Image)));
            Hide(At(ui, "比赛结果/" + side + "/获胜"));
        }
        At(ui, "比赛结果/确定", typeof(Image), typeof(Button), typeof(BackMainPanl));
        Hide(At(ui, "比赛结果"));
        At(ui, "Boss随机/Boss图标", typeof(Image));
        Hide(At(ui, "Boss随机"));
        At(ui, "Boss时间/Image", typeof(Image));
        At(ui, "Boss时间/Text", typeof(Text));
        At("Canvas/背景/交互UI/投降", typeof(Image), typeof(Button));
        // 投降面板: Init finds it with GameObject.Find, so it is shown until the scripts have started.
        At("Canvas/背景/投降面板/确定", typeof(Image), typeof(Button));
        At("Canvas/背景/投降面板/取消", typeof(Image), typeof(Button));
        CloseAfterStart("Canvas/背景/投降面板");
    }

    /// <summary>PVE: 波次, 回合数 with the next boss, 碎片数, 结束 with the rounds, the fragments and 确定.</summary>
    static void BuildPve()
    {
        Versus(typeof(PVEFightMng));
        var ui = At("Canvas/背景/UI");
        Hide(At(ui, "波次"));
        At(ui, "回合数/Boss", typeof(Image));
        At(ui, "回合数/Text", typeof(Text));
        At(ui, "碎片数/Text", typeof(Text));
        var end = Hide(At(ui, "结束"));
        At(end, "回合", typeof(Text));
        At(end, "Text", typeof(Text));
        At(end, "确定", typeof(Image), typeof(Button), typeof(BackMainPanl));
    }

    /// <summary>
    /// StartFight.Fight with the given manager, the routes (MonsterWayMng reads its child groups: group 0 at
    /// the start, endless mode moves to the next every 30 s), and the other side: the board 对方2D场景 off
    /// screen, its four dice (FightMng.OtherDices) and their icons under Canvas/背景/UI/对方/骰子小图标.
    /// </summary>
    static FightMng Versus(Type manager)
    {
        var mng = StartFight.Fight(manager);
        var ways = At("2D场景/怪物路线").GetComponent<MonsterWayMng>();
        ways.isEndMode = true;
        Route(ways, "0/左", -3f, 8.5f, -3f, 4.5f, -3f, 0.8f);
        Route(ways, "0/中", 0f, 8.5f, 0f, 4.5f, 0f, 0.8f);
        Route(ways, "0/右", 3f, 8.5f, 3f, 4.5f, 3f, 0.8f);
        Route(ways, "1/左", -3.5f, 8.5f, -3.5f, 5f, 0f, 5f, 0f, 0.8f);
        Route(ways, "1/中", 0f, 8.5f, 0f, 6f, 3f, 6f, 3f, 0.8f);
        Route(ways, "1/右", 3.5f, 8.5f, 3.5f, 4f, -2f, 4f, -2f, 0.8f);
        Route(ways, "2/左", -3.5f, 8.5f, -3.5f, 6f, 3.5f, 6f, 3.5f, 3.5f, -3.5f, 3.5f, -3.5f, 0.8f);
        Route(ways, "2/右", 3.5f, 8.5f, 3.5f, 6f, -3.5f, 6f, -3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 0.8f);

        StartFight.Board("对方2D场景", new Vector3(12, 0, 0));
        var fight = mng.GetComponent<FightMng>();
        fight.OtherDices = new[] { 1001, 1002, 1003, 1004 };
        for (int i = 1; i <= fight.OtherDices.Length; i++)
        {
            At("Canvas/背景/UI/对方/骰子小图标/骰子" + i, typeof(Image));
            At("Canvas/背景/UI/对方/骰子小图标/骰子" + i + "/SP等级", typeof(Text));
        }
        return fight;
    }

    /// <summary>A route under the MonsterWayMng: its points (x, y pairs) as children in order.</summary>
    static void Route(MonsterWayMng ways, string path, params float[] xy)
    {
        var route = At(ways.gameObject, path);
        for (int i = 0; i < xy.Length; i += 2)
        {
            At(route, "点" + i / 2).transform.position = new Vector3(xy[i], xy[i + 1], 0);
        }
    }

    /// <summary>Hides the objects at the paths after the first frame, once the scripts' Awake and Start have found them.</summary>
    static void CloseAfterStart(params string[] paths)
    {
        Action close = null;
        close = () =>
        {
            Host.LateFrame -= close;
            foreach (var path in paths) GameObject.Find(path)?.SetActive(false);
        };
        Host.LateFrame += close;
    }
}
