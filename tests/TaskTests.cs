using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TaskTests
{
    const string Window = "Canvas/GameTask(Clone)/";
    const string Daily = Window + "每日任务/页面/Scroll View/Viewport/Content";
    const string Gift = Daily + "/DailyTaskGiftItem(Clone)/";
    const string Board = "Canvas/任务板/背景/";

    [Fact]
    public void NewPlayerSeesTheBoardCountDiceClaimsATaskEachGiftOnceAndAnAchievement()
    {
        using var run = new GameRun();
        var p = run.Start();
        Assert.True(p.WaitForScene("Main", 10));
        p.Wait(2);

        // The local board: the dice-grade series count the owned dice (4008 L7, 3003 L5, 2001 L3 reach grade 3).
        p.Click("Canvas/主界面/战斗界面/成就");
        var row = p.Find(Board + "成就/Viewport/Content/成就表格(Clone)");
        Assert.Equal("普通收藏家1", Text(row, "任务名"));
        Assert.Equal("3/5", Text(row, "进度条/进度Txt"));
        // A claimed row hands on its experience: 传说收藏家1 (4008 is legend) gives 50 of the 100 to level 2.
        p.Click(Board + "成就/Viewport/Content/成就表格(Clone)#4/奖励");
        p.Click(Board + "关闭");
        p.Click("Canvas/主界面/战斗界面/等级");
        Assert.Equal(0.5f, p.Find("Canvas/等级奖励/Scroll View/Viewport/Content/格子(Clone)/进度条/进度条").GetComponent<Image>().fillAmount);
        p.Click("Canvas/等级奖励/关闭");

        p.Click("Canvas/主界面/菜单");
        p.Click("Canvas/侧边菜单/面板/任务");
        p.Wait(2);
        // The finished task comes first; claimed, it is marked and goes last.
        Assert.Equal("3/3", Text(DailyRows(p).First().gameObject, "progressText"));
        int collected = DailyRows(p).Single(r => r.data.id == 2).data.progress;
        p.Click(Daily + "/DailyTaskItem(Clone)/takeBtn");
        p.Wait(1);
        var claimed = DailyRows(p).Last();
        Assert.Equal(1, claimed.data.id);
        Assert.True(claimed.completedObj.activeSelf);
        Assert.False(claimed.takeBtn.interactable);

        // Each gift once; the chest opens in the chest panel, which counts toward a daily task.
        foreach (var kind in new[] { "gold", "diamond", "chest" })
        {
            p.Click(Gift + kind + "Obj/" + kind + "Btn");
            p.Wait(1);
            Assert.True(p.Find(Gift + kind + "Obj/" + kind + "GreyObj").activeSelf);
        }
        p.Click(Gift + "goldObj/goldBtn");
        p.Wait(1);
        Assert.True(run.Printed("已领取"));

        p.Click(Window + "菜单/成就");
        p.Wait(1);
        p.Click(Window + "成就/Scroll View/Viewport/Content/AchievementTaskItem(Clone)/takeBtn");
        p.Wait(1);
        // The claimed series goes on to its next stage; the six dice owned make 拥有5种骰子 claimable.
        var rows = p.Find(Window + "成就/Scroll View/Viewport/Content").GetComponentsInChildren<AchievementTaskItem>();
        Assert.Contains(rows, r => r.contentText.text == "累计消耗5000金币");
        Assert.True(rows.Single(r => r.contentText.text == "拥有5种骰子").takeBtn.interactable);

        // Reopened, the window shows the progress the chest made.
        p.Click(Window + "关闭");
        p.Wait(4);
        p.Click("Canvas/主界面/菜单");
        p.Click("Canvas/侧边菜单/面板/任务");
        p.Wait(2);
        Assert.True(DailyRows(p).Single(r => r.data.id == 2).data.progress > collected);
    }

    [Fact]
    public void TheBoardCountsSpendingAsSpentAndAGrowthRowLeavesItWorking()
    {
        using var run = new GameRun();
        var p = run.Start();
        Assert.True(p.WaitForScene("Main", 10));
        p.Wait(2);

        // 1000 gold for 10 diamonds, before the board is first opened: the diamonds count as spent, the gold
        // gained doesn't; opened again, the board shows the next 10. It opens on the achievements; each tab
        // shows its list alone.
        p.Do("toggle Canvas/主界面/分页/商城 on");
        Assert.True(p.WaitFor(() => ShopProxy.Instance.exchangeGoldInfoResults != null, 5));
        for (int i = 1; i <= 5; i++)
        {
            p.Do("toggle Canvas/主界面/分页/商城 on");
            p.Wait(1);
            int gold = GameInfo.accountInfo.gold;
            p.Click("Canvas/主界面/商城界面/Scroll View/Viewport/Content/ShopItem5(Clone)/layoutObj/金币1/btn");
            p.Wait(1);
            p.Click("Canvas/弹窗(Clone)/Close/Image/按钮/确定");
            Assert.True(p.WaitFor(() => GameInfo.accountInfo.gold == gold + 1000, 3));
            p.Do("toggle Canvas/主界面/分页/战斗 on");
            p.Click("Canvas/主界面/战斗界面/成就");
            Assert.Null(UnityEngine.GameObject.Find(Board + "每日任务"));
            p.Click(Board + "每日页");
            Assert.Null(UnityEngine.GameObject.Find(Board + "成就"));
            Assert.Equal(i * 10 + "/50", Text(p.Find(Board + "每日任务/Viewport/Content/成就表格(Clone)#3"), "进度条/进度Txt"));
            if (i < 5) p.Click(Board + "关闭");
        }
        Assert.Equal(0, PlayerPrefsValue.GetTodayGoldNum());

        // 50 spent make both stages of the diamond series claimable; claimed to the last, its daily row stays.
        p.Click(Board + "每日任务/Viewport/Content/成就表格(Clone)#3/奖励");
        p.Click(Board + "每日任务/Viewport/Content/成就表格(Clone)#3/奖励");
        p.Frames(1);
        Assert.Equal(3, p.Find(Board + "每日任务/Viewport/Content").transform.childCount);
        Assert.Equal("消费钻石2", Text(p.Find(Board + "每日任务/Viewport/Content/成就表格(Clone)#3"), "任务名"));
        Assert.False(p.Find(Board + "每日任务/Viewport/Content/成就表格(Clone)#3/奖励").GetComponent<UnityEngine.UI.Button>().interactable);

        var series = new List<TaskSeries>();
        AchievementMng.Init(new Dictionary<string, List<TaskInfo>>(), series,
            new[] { new TaskInfo { id = 301, task = "成长", parameter = "5", series = "ChengZhangSeries" } });
        Assert.Null(series.Single().GetTask());
    }

    static IEnumerable<DailyTaskItem> DailyRows(Player p) =>
        p.Find(Daily).GetComponentsInChildren<DailyTaskItem>();

    static string Text(UnityEngine.GameObject row, string path) => row.transform.Find(path).GetComponent<Text>().text;
}
