using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    const string Lobby = "Canvas/主界面/战斗界面/";
    const string Box = "Canvas/宝箱面板/背景/";

    [Fact]
    public void NewPlayerSwitchesTabsOpensATimedAndTheEndlessChestAndMatchesWithTeamTwo()
    {
        using var run = new GameRun();
        var p = run.Start();
        Assert.True(p.WaitForScene("Main", 10));
        p.Wait(2);
        // The lobby's start credits no chest opened (daily task 4); each opened chest credits one.
        Assert.Equal(0, ChestsCredited(run));

        // The second slot (a 白银宝箱, 60 s) counts down, then can be opened.
        var slot = p.Find(Lobby + "已有宝箱/宝箱2/宝箱").GetComponent<Button>();
        Assert.False(slot.interactable);
        Assert.Matches("00:00:5.", Text(p, Lobby + "已有宝箱/宝箱2/台子/时间"));
        p.Wait(60);
        Assert.True(slot.interactable);
        Assert.Null(GameObject.Find(Lobby + "已有宝箱/宝箱2/台子/时间"));

        // Preview and pool, open, each new dice in turn, then the list; the player's gold is the server's after it.
        p.Click(Lobby + "已有宝箱/宝箱2/宝箱");
        Assert.Equal("白银宝箱", Text(p, Box + "宝箱/宝箱名字"));
        p.Click(Box + "宝箱/宝箱/普通骰子 (3)/Button");
        Assert.True(p.WaitFor(() => p.Find(Box + "宝箱/宝箱/卡池/Scroll View/Viewport/Content").transform.childCount == 46, 3));
        p.Click(Box + "宝箱/开启");
        Assert.True(p.WaitFor(() => GameObject.Find(Box + "开启后面板/单个展示") != null, 5));
        var shown = new List<string>();
        while (GameObject.Find(Box + "开启后面板/单个展示") != null)
        {
            shown.Add(Text(p, Box + "开启后面板/单个展示/名字"));
            p.Click(Box + "开启后面板/单个展示/下一个");
        }
        // The reveal shows the dice not yet owned, the list all with those marked new.
        var rows = p.Find(Box + "开启后面板/骰子列表/列表").transform;
        var marked = Enumerable.Range(1, rows.childCount - 1).Select(rows.GetChild)
            .Where(r => r.Find("new").gameObject.activeSelf).Select(r => r.Find("名字").GetComponent<Text>().text);
        Assert.Equal(marked, shown);
        Assert.NotEmpty(shown);
        Assert.Equal("100", Text(p, Box + "开启后面板/骰子列表/金币/Text"));
        Assert.Equal(12000 + 100, GameInfo.accountInfo.gold);
        Assert.Equal(1, ChestsCredited(run));
        p.Click(Box + "开启后面板/骰子列表/确定");

        // The endless chest opens at 10/10; then 0/10 leaves its open button disabled. Its pool is fetched
        // anew, not left from the chest before.
        p.Click(Lobby + "无尽宝箱");
        Assert.True(p.Find(Box + "宝箱/开启").GetComponent<Button>().interactable);
        p.Click(Box + "宝箱/宝箱/普通骰子 (3)/Button");
        Assert.True(p.WaitFor(() => Requests(run, "getJackpot") == 2, 3));
        p.Click(Box + "宝箱/开启");
        Assert.True(p.WaitFor(() => Text(p, Lobby + "无尽宝箱/碎片") == "0/10", 5));
        p.Wait(4);
        p.Click(Box + "开启后面板/单个展示/跳过");
        p.Click(Box + "开启后面板/骰子列表/确定");
        p.Click(Lobby + "无尽宝箱");
        Assert.False(p.Find(Box + "宝箱/开启").GetComponent<Button>().interactable);
        p.Click(Box + "宝箱/关闭");

        // Each tab shows its panel alone and is drawn wide while on.
        foreach (var (tab, panel) in new[] { ("骰子", "骰子选择面板"), ("商城", "商城界面"), ("战斗", "战斗界面") })
        {
            p.Do("toggle Canvas/主界面/分页/" + tab + " on");
            Assert.True(GameObject.Find("Canvas/主界面/" + panel) != null, panel);
            Assert.Equal(1, Active("Canvas/主界面/骰子选择面板") + Active("Canvas/主界面/商城界面") + Active("Canvas/主界面/战斗界面"));
            Assert.Equal(360, p.Find("Canvas/主界面/分页/" + tab).GetComponent<RectTransform>().sizeDelta.x);
        }
        Assert.Equal(180, p.Find("Canvas/主界面/分页/商城").GetComponent<RectTransform>().sizeDelta.x);

        // Team 2 in the match pop-up; 匹配 loads 无尽模式 with it.
        p.Click(Lobby + "PVE");
        p.Do("toggle Canvas/匹配弹窗/队伍/队伍2");
        p.Click("Canvas/匹配弹窗/匹配");
        Assert.True(p.WaitForScene("无尽模式", 10));
        Assert.Equal(new[] { 1001, 1002, 1003, 1004, 1005 }, GameInfo.DiceTeam);
    }

    [Fact]
    public void AChestOpenedAfterARefusedShopChestShowsNoPoolLeftFromIt()
    {
        using var run = new GameRun();
        var p = run.Start();
        Assert.True(p.WaitForScene("Main", 10));
        p.Wait(2);
        p.Do("toggle Canvas/主界面/分页/商城 on");
        p.Wait(1);
        // Today's three free chests, then a fourth, its pool looked at first, which the server refuses.
        for (int i = 1; i <= 4; i++)
        {
            p.Click("Canvas/主界面/商城界面/Scroll View/Viewport/Content/ShopItem3(Clone)/layoutObj/宝箱1/btn");
            if (i == 4) p.Click(Box + "宝箱/宝箱/普通骰子 (3)/Button");
            p.Click(Box + "宝箱/开启");
            p.Wait(4);
            if (i == 4) break;
            while (GameObject.Find(Box + "开启后面板/单个展示") != null) p.Click(Box + "开启后面板/单个展示/下一个");
            p.Click(Box + "开启后面板/骰子列表/确定");
        }
        Assert.True(run.Printed("今日次数已用完"));

        p.Do("toggle Canvas/主界面/分页/战斗 on");
        p.Click(Lobby + "无尽宝箱");
        Assert.Null(GameObject.Find(Box + "宝箱/宝箱/卡池"));
    }

    static int Requests(GameRun run, string part) => run.Player.Lines.ToArray().Count(l => l.StartsWith("[http]") && l.Contains(part));

    static int ChestsCredited(GameRun run) =>
        run.Player.Lines.ToArray().Count(l => l.Contains("addDailyTasksRecord") && l.Contains("\"id\":4,"));

    static int Active(string path) => GameObject.Find(path) != null ? 1 : 0;

    static string Text(Player p, string path) => p.Find(path).GetComponent<Text>().text;
}
