using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xft;
using static GameStart;

/// <summary>
/// The start of the level select "选择关卡" and the defence level "防守", and of the fight prefabs (monsters,
/// bosses, the dice, shelters), in place of their scene and prefab files (see GameStart). Fight() and Board()
/// build what every fight scene shares, for the other fight scenes to reuse.
/// </summary>
public static class StartFight
{
    public const string SelectScene = "选择关卡";
    public const string GuardScene = "防守";

    /// <summary>Slot spacing of the 5 x 3 board; neighbours (PlayerCTRL.GetRoundDice) are within 1.5.</summary>
    const float SlotStep = 1.2f;

    [RuntimeInitializeOnLoadMethod]
    static void Register()
    {
        Scenes.Register(SelectScene, BuildSelect);
        Scenes.Register(GuardScene, BuildGuard);

        Prefabs.Register("怪物/普通怪", go => Monster(go, typeof(MonsterOrdinary)));
        Prefabs.Register("怪物/体力怪", go => Monster(go, typeof(MonsterOrdinary)));
        Prefabs.Register("怪物/敏捷怪", go => Monster(go, typeof(MonsterOrdinary)));
        Prefabs.Register("怪物/分裂怪", go => Monster(go, typeof(SplitMonster)));
        Prefabs.Register("怪物/护盾怪", go => Monster(go, typeof(MonsterShield)));
        Prefabs.Register("怪物/加血怪", go => Monster(go, typeof(MonsterAddHP)));
        Prefabs.Register("怪物/无敌怪", go => Monster(go, typeof(MonsterInvincible)));
        foreach (var boss in new[] { typeof(FaLaoWang), typeof(DaMoShuShi), typeof(DiYuTanSa) })
        {
            Prefabs.Register("怪物/Boss/" + boss.Name, go => Boss(go, boss));
        }
        Prefabs.Register("骰子/骰子", Dice);
        foreach (var name in new[] { "石头", "树", "木箱" })
        {
            Prefabs.Register("场景建筑物/" + name, Shelter);
        }
        DiceEffects();
    }

    /// <summary>选择关卡: 关卡页, 页点, 锁, 奖励预览, 开始, 返回</summary>
    static void BuildSelect()
    {
        Canvas();
        var go = At("Canvas/选择关卡", typeof(SceneSelect));
        var select = go.GetComponent<SceneSelect>();
        select.highlight = Color.white;
        select.normal = Color.gray;
        C<Button>(go, "开始");
        C<Button>(go, "返回");
        C<Text>(go, "标题/Text");
        Rewards(At(go, "奖励预览/奖励列表"));
        var toggle = Hide(At(go, "关卡/Toggle", typeof(Image), typeof(Toggle)));
        toggle.GetComponent<Toggle>().group = C<ToggleGroup>(go, "关卡");
        C<Text>(toggle, "Label");
        At(toggle, "锁");
        C<Image>(go, "点/Image");
        C<Button>(go, "上一页");
        C<Button>(go, "下一页");
    }

    /// <summary>防守: the fight with GuardFightMng; SceneCreaet places the level's shelters and routes. 退出 (BackMainPanl) ends the game.</summary>
    static void BuildGuard()
    {
        var guard = Fight(typeof(GuardFightMng), typeof(SceneCreaet)).GetComponent<GuardFightMng>();
        var ui = At("Canvas/背景/UI");
        C<Image>(ui, "下一个Boss/Image");
        C<Text>(ui, "下一个Boss/Text");
        guard.BoCiPanl = Hide(At(ui, "波次"));
        guard.BoCiTxt = C<Text>(guard.BoCiPanl, "Text");
        C<Image>(ui, "回合数/Boss");
        C<Text>(ui, "回合数/Text");
        C<Text>(ui, "碎片数/Text");
        var end = Hide(At(ui, "结束"));
        var win = Hide(At(end, "成功"));
        At(win, "退出", typeof(Button), typeof(BackMainPanl));
        C<Button>(win, "下一关");
        Rewards(At(win, "奖励列表"));
        var lose = Hide(At(end, "失败"));
        At(lose, "退出", typeof(Button), typeof(BackMainPanl));
        C<Button>(lose, "重玩此关");
    }

    /// <summary>
    /// What every fight scene holds: the camera over the board, "管理-合集" with PoolsManage and the given
    /// scripts (in that order: their Start runs in it), the board "2D场景" (Board) with the routes
    /// (MonsterWayMng on 2D场景/怪物路线) and the damage numbers (HarmHint), the drag panel (SpiritMove),
    /// Canvas/背景/交互UI (出击, SP, five dice buttons under 可选骰子), Canvas/背景/UI with the warning,
    /// Canvas/骰子详情弹窗 and Canvas/宝箱面板. Returns 管理-合集.
    /// </summary>
    public static GameObject Fight(params Type[] scripts)
    {
        Canvas();
        var camera = At("Main Camera").GetComponent<Camera>();
        camera.orthographicSize = 8;
        camera.transform.position = new Vector3(0, 2.5f, -10);

        var mng = At("管理-合集", typeof(PoolsManage));
        foreach (var script in scripts) mng.AddComponent(script);

        var board = Board("2D场景", Vector3.zero);
        At(board, "怪物路线", typeof(MonsterWayMng));
        var hint = At(board, "伤害提示", typeof(HarmHint));
        var tip = Hide(At(hint, "模板", typeof(DamageTip)));
        C<TextMesh>(tip, "Text");
        C<TextMesh>(tip, "暴击");
        hint.GetComponent<HarmHint>().prefab = tip.transform;
        var lockHit = Hide(At(board, "锁定", typeof(Animator), typeof(LockHit)));

        // 拖拽: the full-screen panel under the UI that takes drags and presses on the board
        At("Canvas/拖拽", typeof(Image), typeof(SpiritMove)).GetComponent<SpiritMove>().Lock = lockHit.GetComponent<LockHit>();

        var input = At("Canvas/背景/交互UI");
        var summon = At(input, "出击", typeof(Image), typeof(Button));
        At(summon, "可出击", typeof(Image));
        C<Text>(summon, "骰子价格");
        C<Text>(input, "SP背景/持有的SP");
        for (int i = 1; i <= 5; i++)
        {
            var button = At(input, "可选骰子/骰子" + i, typeof(Image), typeof(Button));
            C<Text>(button, "Text");
            C<Text>(button, "SP升级量/Text");
            At(button, "骰子详情", typeof(Image), typeof(Button));
        }
        At("Canvas/背景/UI/警告", typeof(Image), typeof(WarningNotices));

        var details = DiceDetails(Hide(At("Canvas/骰子详情弹窗", typeof(PopDiceDetails))));
        StartMain.ChestPanel(At("Canvas/宝箱面板", typeof(BaoXiangPanl)));

        // FightMng's own fields: the pop-up and 场景生成物 (Start sets them again) and the AI, hidden and
        // without its PlayerCTRL until a scene with a second side hands it one and shows it.
        foreach (var fight in mng.GetComponents<FightMng>())
        {
            fight.diceDetailsPanl = details;
            fight.SceneObject = board.transform.Find("场景生成物");
            fight.AIPlayer = Hide(At(mng, "AIPlayer", typeof(AIPlayer))).GetComponent<AIPlayer>();
        }
        return mng;
    }

    /// <summary>
    /// A board at path (made where missing) at position: the 5 x 3 slots under slots (格子0..格子14, row by
    /// row from the top, below the routes), 怪物池, 场景生成物, 建筑物, 子弹池, the wall 城墙 (WallHP with its
    /// trigger, tagged 单向墙 so bullets pass it upwards and bounce back down) across the routes' ends, and the
    /// edges 边界 bullets bounce on (障碍物). Routes and shelters are in the board's own coordinates:
    /// x -4.5..4.5, monsters from y 8.5 down to the wall at y 0.5..1.6, the slots at y -0.3..-2.7.
    /// </summary>
    public static GameObject Board(string path, Vector3 position, string slots = "我方格子合集")
    {
        var board = At(path);
        board.transform.localPosition = position;
        for (int i = 0; i < 15; i++)
        {
            var slot = At(board, slots + "/格子" + i);
            slot.transform.localPosition = new Vector3((i % 5 - 2) * SlotStep, -0.3f - i / 5 * SlotStep, 0);
        }
        At(board, "怪物池");
        At(board, "场景生成物");
        At(board, "建筑物");
        At(board, "子弹池");

        var wall = At(board, "城墙", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(WallHP));
        wall.tag = "单向墙";
        wall.transform.localPosition = new Vector3(0, 1.05f, 0);
        var box = wall.GetComponent<BoxCollider2D>();
        box.size = new Vector2(9f, 1.1f);
        box.isTrigger = true;
        Hide(At(wall, "城墙烟雾"));
        C<Image>(wall, "血量/进度条");

        Edge(board, "边界/左", new Vector3(-4.8f, 3, 0), new Vector2(0.4f, 14));
        Edge(board, "边界/右", new Vector3(4.8f, 3, 0), new Vector2(0.4f, 14));
        Edge(board, "边界/上", new Vector3(0, 9.8f, 0), new Vector2(10, 0.4f));
        Edge(board, "边界/下", new Vector3(0, -3.8f, 0), new Vector2(10, 0.4f));
        return board;
    }

    static void Edge(GameObject board, string path, Vector3 position, Vector2 size)
    {
        var edge = At(board, path, typeof(BoxCollider2D));
        edge.tag = "障碍物";
        edge.transform.localPosition = position;
        edge.GetComponent<BoxCollider2D>().size = size;
    }

    /// <summary>A reward list (SceneSelect, GuardFightMng): 方块碎片 with its icon, 钻石, 金币, 宝箱碎片 with counts, 宝箱.</summary>
    public static void Rewards(GameObject list)
    {
        var dice = At(list, "方块碎片", typeof(Image));
        C<Image>(dice, "图标");
        C<Text>(dice, "数量");
        foreach (var name in new[] { "钻石", "金币", "宝箱碎片" })
        {
            C<Text>(At(list, name, typeof(Image)), "数量");
        }
        At(list, "宝箱", typeof(Image));
    }

    /// <summary>骰子详情弹窗 (hidden): the six point texts and the fragment progress.</summary>
    static PopDiceDetails DiceDetails(GameObject go)
    {
        var texts = new Text[6];
        for (int i = 0; i < texts.Length; i++) texts[i] = C<Text>(go, "背景/中部UI/点数提升/" + (i + 2) + "点/Text");
        go.GetComponent<PopDiceDetails>().gunTxt = texts;
        // No dice panel in a fight: a hidden one stands in the field the engine would fill with a live one.
        go.GetComponent<PopDiceDetails>().selectDicePanl = Hide(At(go, "骰子选择", typeof(SelectDicePanl))).GetComponent<SelectDicePanl>();
        At(go, "背景/底部UI/碎片进度", typeof(PiecesProgress));
        // The two tab buttons' labels are their state (ShowPaoKou, SpBtnEvn, OnDisable).
        C<Text>(go, "背景/上部UI/点数提升Btn/Text").text = "点数提升";
        C<Text>(go, "背景/上部UI/SP科技Btn/Text").text = "SP科技";
        return go.GetComponent<PopDiceDetails>();
    }

    /// <summary>A monster prefab: its class, sprite, HP text, hit and death animations, and the collider bullets hit.</summary>
    static void Monster(GameObject go, Type script)
    {
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<CircleCollider2D>().radius = 0.35f;
        At(go, "图片", typeof(SpriteRenderer));
        At(go, "血量", typeof(TextMesh));
        if (typeof(MonsterOrdinary).IsAssignableFrom(script))
        {
            At(go, "受击动画", typeof(SkeletonAnimation));
            Hide(At(go, "死亡动画", typeof(XffectComponent)));
        }
        go.AddComponent(script);
    }

    /// <summary>A boss prefab 怪物/Boss/&lt;code&gt;: its class, HP text, the hidden skill effect and the dash.</summary>
    static void Boss(GameObject go, Type script)
    {
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        At(go, "图片", typeof(SpriteRenderer));
        At(go, "血量", typeof(TextMesh));
        Hide(At(go, "特效", typeof(SkeletonAnimation)));
        Hide(At(go, "冲刺"));
        go.AddComponent(script);
    }

    /// <summary>
    /// The dice 骰子/骰子 (PlayerCTRL adds the kind's class): sprite, sorting group, the 方块 collider the drag's
    /// ray and the bullets see, the hurt animation 缩放动画 and the muzzles of grades 1..7 (a face's pips), hidden
    /// until SetGrade shows the dice's own.
    /// </summary>
    static void Dice(GameObject go)
    {
        go.tag = "方块";
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<SortingGroup>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        At(go, "缩放动画", typeof(SkeletonAnimation));
        const float d = 0.25f;
        var pips = new[]
        {
            new[] { Vector2.zero },
            new[] { new Vector2(-d, d), new Vector2(d, -d) },
            new[] { new Vector2(-d, d), Vector2.zero, new Vector2(d, -d) },
            new[] { new Vector2(-d, d), new Vector2(d, d), new Vector2(-d, -d), new Vector2(d, -d) },
            new[] { new Vector2(-d, d), new Vector2(d, d), Vector2.zero, new Vector2(-d, -d), new Vector2(d, -d) },
            new[] { new Vector2(-d, d), new Vector2(d, d), new Vector2(-d, 0), new Vector2(d, 0), new Vector2(-d, -d), new Vector2(d, -d) },
            new[] { new Vector2(-d, d), new Vector2(d, d), new Vector2(-d, 0), Vector2.zero, new Vector2(d, 0), new Vector2(-d, -d), new Vector2(d, -d) },
        };
        for (int grade = 1; grade <= 7; grade++)
        {
            Hide(At(go, grade + "级"));
            for (int i = 0; i < pips[grade - 1].Length; i++)
            {
                At(go, grade + "级/炮口" + (i + 1), typeof(SpriteRenderer)).transform.localPosition = pips[grade - 1][i];
            }
        }
    }

    /// <summary>A shelter 场景建筑物/&lt;name&gt;: sprite and the 障碍物 collider bullets bounce on.</summary>
    static void Shelter(GameObject go)
    {
        go.tag = "障碍物";
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
    }

    #region Dice kinds: the bullet and effect prefabs the *Dice, *Bullet and *Buff classes load
    /// <summary>
    /// The prefabs whose children the dice classes read: the SP pop-up 骰子/Buff效果/矿产加SP (KuangChanDice,
    /// ChuCunDice: its Text) and the laser 子弹/激光子弹 (JiGuangBullet: 激光 with its animation). The other
    /// bullets and effects need only the component the code asks for, which the engine gives.
    /// </summary>
    static void DiceEffects()
    {
        Prefabs.Register("骰子/Buff效果/矿产加SP", go => C<Text>(go, "Text"));
        Prefabs.Register("子弹/激光子弹", go => At(go, "激光", typeof(SkeletonAnimation)));
    }
    #endregion

    /// <summary>The component T on the object at path under parent (both made where missing).</summary>
    static T C<T>(GameObject parent, string path) where T : Component
    {
        return At(parent, path).GetComponent<T>();
    }
}
