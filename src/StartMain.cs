/*
 * Builds the lobby scene "Main" and the prefabs its scripts load, all in code. Register ties the
 * scene name and each prefab path to a builder. BuildMain then lays out the canvas, the tab bar,
 * the panels, the pop-ups and the manager objects. Each builder reaches objects by slash-separated
 * paths and stores the components it gets into the public fields of the game's scripts, so every
 * script finds at run time the references it reads. Objects that start closed pass through Hide,
 * which returns its object, so the calls nest. C, Many and Art are the shared shorthands, and Many
 * and Art number their objects from 1.
 */
using System;
using Spine.Unity;
using SuperScrollView;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static GameStart;
using Object = UnityEngine.Object;

/// <summary>
/// The start of the lobby scene "Main" and of the prefabs its scripts load, in place of their scene and prefab
/// files (see GameStart).
/// </summary>
public static class StartMain
{
    public const string MainScene = "Main";

    /// <summary>
    /// The attribute makes the engine call this method with no caller of its own. Each path string
    /// must equal the one a script passes to Resources.Load. For example, SelectDice loads
    /// "UI/骰子格子" and FightLobby loads "UI/排行榜", and each then gets the object built by the builder
    /// registered here.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void Register()
    {
        Scenes.Register(MainScene, BuildMain);
        Prefabs.Register("UI/骰子格子", DiceCell);
        Prefabs.Register("UI/排行榜", Rank);
        Prefabs.Register("GameTask/GameTask", GameTask);
        Prefabs.Register("DailySign/TreasureChestInfo", ChestInfo);
        // The reward pop-up gets its script, its two children and a fixed title; it has no builder
        // method of its own.
        Prefabs.Register("DailySign/RewardTips", go =>
        {
            go.AddComponent<RewardTips>();
            At(go, "sureBtn");
            At(go, "numText");
            C<Text>(go, "titleText").text = "签到奖励";
        });
    }

    static void BuildMain()
    {
        Canvas();
        var main = At("Canvas/主界面", typeof(PanlMng));

        // 底部分页: 战斗, 骰子, 商城
        var mng = main.GetComponent<PanlMng>();
        var tabs = C<ToggleGroup>(main, "分页");
        mng.ZhanDou = Tab(main, "分页/战斗", tabs, true);
        mng.TouZi = Tab(main, "分页/骰子", tabs, false);
        mng.StoreTog = Tab(main, "分页/商城", tabs, false);

        FightLobby(At(main, "战斗界面", typeof(FightPanl)));
        // Hide returns the object it is given, so the hidden panel goes straight into the builder
        // that wires its fields.
        SelectDice(Hide(At(main, "骰子选择面板", typeof(SelectDicePanl))));
        Shop(Hide(At(main, "商城界面", typeof(ShopController))));

        // 骰子详情弹窗
        var details = Hide(At("Canvas/骰子详情", typeof(PopDiceDetails)));
        // The format runs from 1 to 6, which gives paths such as 背景/中部UI/点数提升/1/Text through
        // 背景/中部UI/点数提升/6/Text, all under the group hidden on the next line.
        details.GetComponent<PopDiceDetails>().gunTxt = Many<Text>(details, "背景/中部UI/点数提升/{0}/Text", 6);
        Hide(At(details, "背景/中部UI/点数提升"));
        At(details, "背景/底部UI/碎片进度", typeof(PiecesProgress));
        C<Text>(details, "背景/上部UI/点数提升Btn/Text").text = "点数提升";
        C<Text>(details, "背景/上部UI/SP科技Btn/Text").text = "SP科技";

        // 匹配弹窗: 三个队伍
        var match = Hide(At("Canvas/匹配弹窗", typeof(PopWindowFight)));
        var pop = match.GetComponent<PopWindowFight>();
        // Teams wires three toggles, 队伍/队伍1 to 队伍/队伍3, and only the first starts on.
        pop.TeamTog = Teams(match, "队伍/队伍{0}");
        pop.DiceTeamImg = Many<Image>(match, "骰子/骰子{0}", 5);
        pop.CloseBtn = C<Button>(match, "关闭");
        pop.PiPei = C<Button>(match, "匹配");
        pop.PiPeiZhong = Hide(At(match, "匹配中"));

        ChestPanel(At("Canvas/宝箱面板", typeof(BaoXiangPanl)));

        // 侧边菜单: 签到, 设置, 任务
        var side = At("Canvas/侧边菜单", typeof(SetingOnePanl));
        // The sign-in panel is built hidden, and the object returned here is handed to
        // MainAutoTriggerController.dailySignObj further down.
        var sign = DailySign(Hide(At("Canvas/每日签到", typeof(DailySignController))));
        side.GetComponent<SetingOnePanl>().QianDaoPanl = QianDao(Hide(At("Canvas/签到板", typeof(QianDaoPanl))));
        Hide(At(side, "关闭"));
        Hide(At(side, "面板"));
        // The lambda reads SetingOnePanl.Instance only when the button is clicked, so the instance
        // needs to exist by the first click, not while the scene is being built.
        At(main, "菜单", typeof(ButtonAudio)).GetComponent<Button>().onClick.AddListener(() => SetingOnePanl.Instance.OpenPanl());

        // 设置面板, 手机登录
        var settings = At("Canvas/设置", typeof(SettingPanl));
        Hide(At(settings, "Image"));
        // both toggles on, as SettingPanl.Start expects; it turns off those saved off
        C<Toggle>(settings, "Image/BGM").SetIsOnWithoutNotify(true);
        C<Toggle>(settings, "Image/音效").SetIsOnWithoutNotify(true);
        C<Text>(settings, "Image/BGM/Label").text = "开启";
        C<Text>(settings, "Image/音效/Label").text = "开启";
        Hide(At(settings, "Image/手机登录", typeof(LoginWindow)));
        // The returned Text is discarded; the call is made only for its effect on the hierarchy.
        C<Text>(settings, "Image/手机登录/发送/Text");

        // 等级奖励
        var grade = Hide(At("Canvas/等级奖励", typeof(GradeAward)));
        // GradeCell returns its object, so the cell template is wired first and hidden afterwards.
        Hide(GradeCell(At(grade, "格子", typeof(GradeAwardCell))));
        At(grade, "Scroll View/Viewport/Content/占位置");
        // These two OpenWindow buttons form a pair: 等级 shows the 等级奖励 panel and its 关闭 button
        // hides it again.
        Opens(At(main, "战斗界面/等级"), grade, true);
        Opens(At(grade, "关闭"), grade, false);

        // 任务板 (TaskPanl): no script opens it; like 等级奖励 an OpenWindow button on the fight lobby shows it
        var board = TaskBoard(Hide(At("Canvas/任务板", typeof(TaskPanl))));
        Opens(At(main, "战斗界面/成就"), board, true);

        // 更新奖励
        Hide(At(At("Canvas/更新奖励", typeof(UpdateAwardPanl)), "跟新奖励"));

        // 敬请期待: 好友 (QDaipanl), 公会 (PopPanl.QiDai)
        var friends = At(main, "好友", typeof(QDaipanl));
        // The listener is the Open method of the QDaipanl on the same button object.
        friends.GetComponent<Button>().onClick.AddListener(friends.GetComponent<QDaipanl>().Open);
        C<Button>(main, "公会").onClick.AddListener(() => PopPanl.Instance.QiDai());

        // 管理: 任务, 自动弹出签到, 音效, 背景音乐
        At("管理", typeof(GlobalInit), typeof(MainAutoTriggerController))
            .GetComponent<MainAutoTriggerController>().dailySignObj = sign;
        At("音效", typeof(AudioMng));
        var bgm = At("背景音乐", typeof(AudioSource), typeof(SceneBGM), typeof(BGMCrtl));
        // AS gets the AudioSource that was added to the same object one line above.
        bgm.GetComponent<BGMCrtl>().AS = bgm.GetComponent<AudioSource>();
    }

    /// <summary>战斗界面: 模式按钮, 无尽宝箱, 限时宝箱, 当前队伍</summary>
    static void FightLobby(GameObject go)
    {
        var fight = go.GetComponent<FightPanl>();
        fight.PvpBtn = C<Button>(go, "PVP");
        fight.PveBtn = C<Button>(go, "PVE");
        fight.PveBoxBtn = C<Button>(go, "无尽宝箱");
        fight.PveDebrisTxt = C<Text>(go, "无尽宝箱/碎片");
        fight.JingDuTiao = C<Image>(go, "无尽宝箱/进度条");
        fight.DiceTeamImg = Many<Image>(go, "队伍/骰子{0}", 5);
        fight.DiceTeamBtn = Many<Button>(go, "队伍/骰子{0}", 5);
        fight.DiceTeaGradeTxt = Many<Text>(go, "队伍/骰子{0}/等级", 5);
        // The pop-up is loaded as a PopPanl component, not as a GameObject.
        fight.popPanl = Resources.Load<PopPanl>("UI/弹窗");
        // Four slots, 宝箱1 to 宝箱4, each begin empty: the timer is hidden and the chest button
        // cannot be pressed.
        for (int i = 1; i <= 4; i++)
        {
            var slot = At(go, "已有宝箱/宝箱" + i, typeof(BaoXiangKaiQI));
            Hide(At(slot, "台子/时间"));
            C<Button>(slot, "宝箱").interactable = false;
        }
        // sceneObject is false here, so OpenWindow puts a copy of the ranking prefab under Canvas
        // instead of showing a scene object; Rank builds that prefab.
        Opens(At(go, "排行榜"), Resources.Load<GameObject>("UI/排行榜"), true, false);
    }

    /// <summary>骰子选择面板: 三个队伍, 已获得/未获得的骰子, 替换</summary>
    static void SelectDice(GameObject go)
    {
        var panel = go.GetComponent<SelectDicePanl>();
        panel.TeamTog = Teams(go, "队伍/队伍{0}");
        // The image and the button arrays come from the same five objects, 当前队伍/骰子1 to 当前队伍/骰子5.
        panel.DiceTeamImg = Many<Image>(go, "当前队伍/骰子{0}", 5);
        panel.UseDiceBtn = Many<Button>(go, "当前队伍/骰子{0}", 5);
        panel.skeletonGraphics = Many<SkeletonGraphic>(go, "当前队伍/骰子{0}/选择动画", 5);
        panel.backSkeleton = C<SkeletonGraphic>(go, "当前队伍/背景动画");
        panel.HaveDiceGrid = At(go, "已获得").transform;
        panel.NotGetDiceGrid = At(go, "未获得").transform;
        // This is the prefab that DiceCell builds under the registered path "UI/骰子格子".
        panel.DiceCell = Resources.Load<GameObject>("UI/骰子格子");
        panel.FollowMenu = C<FollowDiceMenu>(go, "跟随菜单");
        panel.SelectShade = At(go, "选择阴影");
        panel.CloseSelectBtn = C<Button>(go, "选择阴影/退出");
    }

    /// <summary>骰子格子 (SelectDicePanl.DiceCell): 图标, 碎片进度, 选择</summary>
    static void DiceCell(GameObject go)
    {
        go.AddComponent<Image>();
        // The toggle starts off; the NotGetDiceCell script is added last, after the icon and
        // progress children.
        go.AddComponent<Toggle>().isOn = false;
        At(go, "骰子图标", typeof(Image));
        At(go, "碎片进度", typeof(PiecesProgress));
        go.AddComponent<NotGetDiceCell>();
    }

    /// <summary>商城界面: 五行, 由 LoopListView2 从模板 ShopItem1..5 生成</summary>
    static void Shop(GameObject go)
    {
        var list = C<LoopListView2>(go, "Scroll View");
        go.GetComponent<ShopController>().mLoopListView = list;
        var content = At(list.gameObject, "Viewport/Content");
        // The five row templates, ShopItem1 to ShopItem5, are all hidden; per the summary,
        // LoopListView2 makes the visible rows from them.
        Hide(At(content, "ShopItem1", typeof(ShopItem_Gift)));
        Hide(At(content, "ShopItem2", typeof(ShopItem_SixChest)));
        var free = Hide(At(content, "ShopItem3", typeof(ShopItem_FreeChest)));
        // The three entries are layoutObj/宝箱1 to layoutObj/宝箱3.
        free.GetComponent<ShopItem_FreeChest>().freeChestItemList = Many<FreeChestItem>(free, "layoutObj/宝箱{0}", 3);
        Hide(At(content, "ShopItem4", typeof(ShopItem_FreeDiamond)));
        var gold = Hide(At(content, "ShopItem5", typeof(ShopItem_ExchangeGold)));
        gold.GetComponent<ShopItem_ExchangeGold>().exchangeGoldItemList = Many<ExchangeGoldItem>(gold, "layoutObj/金币{0}", 3);
    }

    /// <summary>宝箱面板: 预览, 卡池, 开启, 逐个展示, 奖励列表</summary>
    public static void ChestPanel(GameObject go)
    {
        var box = go.GetComponent<BaoXiangPanl>();
        var bg = Hide(At(go, "背景"));
        Hide(At(bg, "宝箱"));
        Hide(At(bg, "宝箱/宝箱/卡池"));
        // 卡池行模板: 留在场景里并显示 (复制品上的 GetComponentInChildren<Text> 只找显示的物体)
        C<Text>(bg, "宝箱/宝箱/卡池/Scroll View/Viewport/Content/Image/Text");
        box.NumberTxt = new[]
        {
            C<Text>(bg, "宝箱/碎片/普通/数量"), C<Text>(bg, "宝箱/碎片/稀有/数量"),
            C<Text>(bg, "宝箱/碎片/史诗/数量"), C<Text>(bg, "宝箱/碎片/传说/数量"),
        };
        box.Goldtex = C<Text>(bg, "宝箱/金币/Text");
        box.OpenBoxBtn = C<Button>(bg, "宝箱/开启");
        box.BoxGraphic = Hide(At(bg, "开启动画", typeof(SkeletonGraphic))).GetComponent<SkeletonGraphic>();
        var single = Hide(At(bg, "开启后面板/单个展示"));
        box.SingleDiceImg = C<Image>(single, "骰子");
        box.TextSingle = C<Text>(single, "名字");
        box.NumberSingle = C<Text>(single, "数量");
        box.NextDiceBtn = C<Button>(single, "下一个");
        box.EscapeBtn = C<Button>(single, "跳过");
        var list = Hide(At(bg, "开启后面板/骰子列表"));
        // The hidden row is the template for the dice list. Its parent becomes DiceListParent, so
        // the copies land beside it in 列表.
        var row = Hide(At(list, "列表/骰子", typeof(Image)));
        C<Text>(row, "数量");
        C<Text>(row, "名字");
        At(row, "new");
        box.DiceInstanc = row;
        box.DiceListParent = row.transform.parent;
        box.CloseBtnDiceListPanl = C<Button>(list, "确定");
        box.ListGold = C<Text>(list, "金币/Text");
        box.ListDiamond = C<Text>(list, "钻石/Text");
    }

    /// <summary>每日签到: 八天, 第八天是宝箱</summary>
    static GameObject DailySign(GameObject go)
    {
        var sign = go.GetComponent<DailySignController>();
        sign.layoutTf = At(go, "layout").transform;
        // Days 1 to 8 use the paths layout/第1天 to layout/第8天.
        for (int day = 1; day <= 8; day++)
        {
            var item = At(go, "layout/第" + day + "天", typeof(DailySignItem)).GetComponent<DailySignItem>();
            // Each Art call returns a new array of two assets, for example 签到/亮底1 and 签到/亮底2, so
            // no two days share an array object.
            item.bgLightSprites = Art<Sprite>("签到/亮底", 2);
            item.bgDarkSprites = Art<Sprite>("签到/暗底", 2);
            item.dayTitleSprites = Art<Sprite>("签到/天数", 2);
            item.number_outline_fonts = Art<Font>("签到/数字", 2);
            item.rewardIconSprites = Art<Sprite>("签到/奖励", 2);
            item.takenIconSprites = Art<Sprite>("签到/已领取图标", 2);
            item.takenTitleSprites = Art<Sprite>("签到/已领取", 2);
            item.willTakeTitleSprites = Art<Sprite>("签到/待领取", 2);
            item.takeTitleSprites = Art<Sprite>("签到/领取", 2);
            // takeObj is the button, holding its title and the make-up looks; the chest icon is a button too
            var take = At(item.gameObject, "takeObj");
            item.takeBtn = take.GetComponent<Button>();
            At(take, "takeTitleImage");
            At(take, "resignObj/resignNumText");
            At(take, "resign2Obj");
            At(item.gameObject, "willTakeObj/willTakeTitleImage");
            At(item.gameObject, "rightObj/takeIconImage");
            item.boxBtn = C<Button>(item.gameObject, "boxObj");
        }
        return go;
    }

    /// <summary>宝箱明细 (DailySign/TreasureChestInfo): 金币, 钻石与四档碎片的行, 行名如所写</summary>
    static void ChestInfo(GameObject go)
    {
        go.AddComponent<TreasureChestInfoController>();
        At(go, "closeBtn");
        At(go, "sureBtn");
        // rows and names are parallel and must keep the same length and order. For example, i = 1
        // sets chestListObj/rareObj/rareNameText to 稀有.
        string[] rows = { "normal", "rare", "hero", "legend" };
        string[] names = { "普通", "稀有", "史诗", "传说" };
        for (int i = 0; i < rows.Length; i++)
        {
            C<Text>(go, "chestListObj/" + rows[i] + "Obj/" + rows[i] + "NameText").text = names[i];
            At(go, "chestListObj/" + rows[i] + "Obj/" + rows[i] + "NumText");
        }
        At(go, "chestListObj/goldObj/goldNumText");
        At(go, "chestListObj/diamondObj/diamondNumText");
    }

    /// <summary>签到板 (QianDaoPanl): 首次签到与循环签到, 各七个 QianDaoBtn 与最终奖励</summary>
    static GameObject QianDao(GameObject go)
    {
        // The whole panel and both of its boards start hidden.
        var panel = Hide(At(go, "签到面板"));
        foreach (var board in new[] { "首次签到", "循环签到" })
        {
            Hide(At(panel, board));
            // Seven QianDaoBtn objects, 第1天 to 第7天, are made on each board; the returned array is
            // not kept.
            Many<QianDaoBtn>(panel, board + "/签到按钮/第{0}天", 7);
            At(panel, board + "/签到按钮/最终奖励", typeof(Image));
        }
        return go;
    }

    /// <summary>任务面板 (GameTask/GameTask): 每日任务与成就两个列表</summary>
    static void GameTask(GameObject go)
    {
        // The controller is added first, and its two list controllers and buttons are assigned at
        // the end of the method.
        var task = go.AddComponent<GameTaskController>();
        var daily = At(go, "每日任务", typeof(DailyTaskController)).GetComponent<DailyTaskController>();
        daily.menuBtn = C<Button>(go, "菜单/每日任务");
        // 页面: the list and the score chest, shown together
        daily.scrollViewRootObj = At(daily.gameObject, "页面");
        daily.mLoopListView = C<LoopListView2>(daily.gameObject, "页面/Scroll View");
        var gift = Hide(At(daily.gameObject, "页面/Scroll View/Viewport/Content/DailyTaskGiftItem", typeof(DailyTaskGiftItem)));
        C<Text>(gift, "titleText");
        C<Image>(gift, "chestObj/chestIconImage");
        // All three kinds get a button and a grey cover, but only gold and diamond get a number
        // text; for example, goldObj/goldNumText.
        foreach (var kind in new[] { "gold", "diamond", "chest" })
        {
            C<Button>(gift, kind + "Obj/" + kind + "Btn");
            At(gift, kind + "Obj/" + kind + "GreyObj");
            if (kind != "chest") C<Text>(gift, kind + "Obj/" + kind + "NumText");
        }
        // Daily task rows show three rewards, giving goldObj/goldNumText,
        // diamondObj/diamondNumText and expObj/expNumText.
        TaskRow(Hide(At(daily.gameObject, "页面/Scroll View/Viewport/Content/DailyTaskItem", typeof(DailyTaskItem))), "gold", "diamond", "exp");
        var score = At(daily.gameObject, "页面/积分宝箱", typeof(TaskScoreRewardItem));
        foreach (var text in new[] { "nameText", "gradeNumText", "progressText" }) C<Text>(score, "frameObj/" + text);
        C<Slider>(score, "frameObj/progressSlider");
        C<Image>(score, "frameObj/chestIconImage");
        C<Button>(score, "frameObj/chestBtn");
        C<Button>(score, "frameObj/questionBtn");
        At(score, "frameObj/completedObj");
        var achievement = At(go, "成就", typeof(AchievementTaskController)).GetComponent<AchievementTaskController>();
        achievement.menuBtn = C<Button>(go, "菜单/成就");
        achievement.mLoopListView = C<LoopListView2>(achievement.gameObject, "Scroll View");
        // Achievement rows show only gold and diamond.
        TaskRow(Hide(At(achievement.gameObject, "Scroll View/Viewport/Content/AchievementTaskItem", typeof(AchievementTaskItem))), "gold", "diamond");
        task.dailyTaskController = daily;
        task.achievementTaskController = achievement;
        task.bgBtn = C<Button>(go, "背景");
        task.closeBtn = C<Button>(go, "关闭");
    }

    /// <summary>A task row's children, named as its fields: texts, progress, claimed mark, claim button, a number per reward.</summary>
    static void TaskRow(GameObject row, params string[] rewards)
    {
        // The child names here match the row scripts' field names, per the summary above.
        foreach (var text in new[] { "titleText", "contentText", "progressText" }) C<Text>(row, text);
        C<Slider>(row, "progressSlider");
        At(row, "completedObj");
        C<Button>(row, "takeBtn");
        foreach (var reward in rewards) C<Text>(row, reward + "Obj/" + reward + "NumText");
    }

    /// <summary>任务板 (TaskPanl): 成就与每日两个列表, 行模板 成就表格 (TaskGrideUI: 奖励 holds gold, diamond, exp), 页签, 关闭</summary>
    static GameObject TaskBoard(GameObject go)
    {
        var panel = go.GetComponent<TaskPanl>();
        var row = Hide(At(go, "成就表格", typeof(TaskGrideUI)));
        foreach (var text in new[] { "任务名", "任务介绍", "进度条/进度Txt", "成就点数" }) C<Text>(row, text);
        C<Image>(row, "进度条/进度");
        C<Button>(row, "奖励");
        foreach (var reward in new[] { "金币", "钻石", "经验" }) C<Text>(row, "奖励/" + reward + "/数量");
        At(row, "任务完成");
        // both lists start shown: the rows' reward texts are found among active children (GetComponentInChildren)
        At(go, "背景/成就/Viewport/Content");
        At(go, "背景/每日任务/Viewport/Content");
        // The tab buttons call the panel's own methods for switching pages.
        C<Button>(go, "背景/成就页").onClick.AddListener(panel.OpenChengJiuPanl);
        C<Button>(go, "背景/每日页").onClick.AddListener(panel.OpenDayPanl);
        Opens(At(go, "背景/关闭"), go, false);
        return go;
    }

    /// <summary>排行榜 (UI/排行榜): 列表模板 GameRankItem 与我的名次</summary>
    static void Rank(GameObject go)
    {
        var rank = go.AddComponent<GameRankController>();
        rank.bgBtn = C<Button>(go, "背景");
        rank.loopListView2 = C<LoopListView2>(go, "Scroll View");
        // The list template and the fixed 我的名次 row both pass through RankRow, so both have the
        // same children and fields.
        RankRow(Hide(At(go, "Scroll View/Viewport/Content/GameRankItem", typeof(GameRankItem))).GetComponent<GameRankItem>());
        rank.myGameRankItem = RankRow(C<GameRankItem>(go, "我的名次"));
    }

    /// <summary>排行榜的一行: 前三图标或名次, 名字, 积分, 都在 frameObj 下</summary>
    static GameRankItem RankRow(GameRankItem row)
    {
        // The three sprites are loaded from 排行榜/前三1 to 排行榜/前三3.
        row.topThreeSprtes = Art<Sprite>("排行榜/前三", 3);
        row.frameObj = At(row.gameObject, "frameObj");
        row.topThreeIconImage = C<Image>(row.frameObj, "前三");
        row.rankNumText = C<Text>(row.frameObj, "名次");
        row.playerNameText = C<Text>(row.frameObj, "名字");
        row.scoreText = C<Text>(row.frameObj, "积分");
        return row;
    }

    /// <summary>等级奖励格子: 图标 (金币/宝箱/钻石 先隐藏), 进度条, 左右位置</summary>
    static GameObject GradeCell(GameObject go)
    {
        // The three reward icons are all hidden here; the object is returned so the caller can
        // hide the whole cell.
        C<Button>(go, "图标");
        Hide(At(go, "图标/金币"));
        Hide(At(go, "图标/宝箱"));
        Hide(At(go, "图标/钻石"));
        return go;
    }

    /// <summary>A toggle of a tab bar, in the group, on or off.</summary>
    static Toggle Tab(GameObject parent, string path, ToggleGroup group, bool on)
    {
        var toggle = C<Toggle>(parent, path);
        toggle.isOn = on;
        toggle.group = group;
        // A tab that is on is 360 by 180, and a tab that is off is 180 by 180.
        toggle.GetComponent<RectTransform>().sizeDelta = on ? new Vector2(360, 180) : new Vector2(180, 180);
        return toggle;
    }

    /// <summary>The three team toggles (the first on) in one group.</summary>
    static Toggle[] Teams(GameObject parent, string format)
    {
        var toggles = Many<Toggle>(parent, format, 3);
        // The group is read from the parent of the first toggle, so all three must share that
        // parent. For example, "队伍/队伍{0}" takes the ToggleGroup on 队伍.
        var group = toggles[0].transform.parent.GetComponent<ToggleGroup>();
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].isOn = i == 0;
            toggles[i].group = group;
        }
        return toggles;
    }

    /// <summary>A button (OpenWindow) that shows or hides a scene object, or puts a copy of a prefab under Canvas.</summary>
    static void Opens(GameObject button, GameObject target, bool show, bool sceneObject = true)
    {
        // show chooses whether the button shows or hides the target, and sceneObject chooses
        // whether the target is a scene object or a prefab to copy.
        var open = button.AddComponent<OpenWindow>();
        open.btn = button.GetComponent<Button>();
        open.prefabObj = target;
        open.IsSceneObj = sceneObject;
        open.isShow = show;
    }

    /// <summary>The component T on the object at path under parent (both made where missing).</summary>
    static T C<T>(GameObject parent, string path) where T : Component
    {
        return At(parent, path).GetComponent<T>();
    }

    /// <summary>T on count objects whose paths are format with 1..count.</summary>
    static T[] Many<T>(GameObject parent, string format, int count) where T : Component
    {
        var result = new T[count];
        // The object numbers start at 1, so Many(go, "队伍/骰子{0}", 5) reaches 队伍/骰子1 through 队伍/骰子5.
        for (int i = 0; i < count; i++) result[i] = C<T>(parent, string.Format(format, i + 1));
        return result;
    }

    /// <summary>count blank art assets named path1..pathN.</summary>
    static T[] Art<T>(string path, int count) where T : Object
    {
        var result = new T[count];
        // The asset numbers start at 1 as well. For example, ("签到/数字", 2) loads 签到/数字1 and 签到/数字2.
        for (int i = 0; i < count; i++) result[i] = Resources.Load<T>(path + (i + 1));
        return result;
    }
}
