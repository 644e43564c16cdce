using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DiceTests
{
    const string Panel = "Canvas/主界面/骰子选择面板/";
    const string Pop = "Canvas/骰子详情/背景/";

    [Fact]
    public void NewPlayerSwitchesTeamsUpgradesAnOwnedDiceAndPutsItIntoTeamOneForTheLobby()
    {
        using var run = new GameRun();
        var p = run.Start();
        Assert.True(p.WaitForScene("Main", 10));
        p.Wait(1);
        p.Do("toggle Canvas/主界面/分页/骰子 on");

        // Each owned tile shows its own dice's fragments against its next upgrade (1001 .. 4008 in the list's order).
        var owned = p.Find(Panel + "已获得").transform;
        string[] Fragments() => Enumerable.Range(0, owned.childCount).Select(i => Text(owned.GetChild(i), "碎片进度/已有碎片")).ToArray();
        Assert.True(p.WaitFor(() => Fragments().LastOrDefault() == "3/1", 5));
        Assert.Equal(new[] { "5/2", "0/2", "0/2", "2/1", "4/1", "3/1" }, Fragments());
        Assert.Equal(39, p.Find(Panel + "未获得").transform.childCount);
        Assert.Equal("暴击伤害：100%", Text(p.Find(Panel + "BaoJiShangHai").transform, ""));

        p.Do($"toggle {Panel}队伍/队伍2");
        Assert.Equal(new[] { 1001, 1002, 1003, 1004, 1005 }, GameInfo.DiceTeam);
        p.Do($"toggle {Panel}队伍/队伍1");
        Assert.Equal(new[] { 4008, 3003, 1001, 1002, 1004 }, GameInfo.DiceTeam);

        // The first tile's menu opens the details; 升级 spends 20 gold and 2 fragments, then 4 are needed.
        p.Do($"toggle {Panel}已获得/骰子格子(Clone)");
        p.Click(Panel + "跟随菜单/咨询");
        var up = p.Find(Pop + "底部UI/升级使用/升级").GetComponent<Button>();
        Assert.True(p.WaitFor(() => up.interactable, 3));
        Assert.Equal("火焰骰子", Text(p.Find(Pop + "上部UI/信息").transform, "名字"));
        p.Click(Pop + "底部UI/升级使用/升级");
        Assert.True(p.WaitFor(() => GameInfo.accountInfo.gold == 11980, 3));
        // the pop-up shows the new level and the next cost
        Assert.True(p.WaitFor(() => Text(p.Find(Pop + "上部UI/信息").transform, "级别") == "2级", 3));
        Assert.Equal("80", Text(up.transform, "消耗"));
        Assert.Equal("3/4", Fragments()[0]);
        Assert.Equal("3/4", Text(p.Find(Pop + "底部UI/碎片进度").transform, "已有碎片"));
        Assert.False(up.interactable);
        p.Click(Pop + "关闭");

        // The tile's menu puts 1001 into slot 1 of team 1: it was in slot 3, so the two swap; the lobby shows it after a restart.
        p.Do($"toggle {Panel}已获得/骰子格子(Clone) off");
        p.Do($"toggle {Panel}已获得/骰子格子(Clone) on");
        p.Click(Panel + "跟随菜单/使用");
        p.Click(Panel + "当前队伍/骰子1");
        Assert.Equal(new[] { 1001, 3003, 4008, 1002, 1004 }, GameInfo.DiceTeam);
        p = run.Start();
        Assert.True(p.WaitForScene("Main", 10));
        Assert.Equal(new[] { 1001, 3003, 4008, 1002, 1004 }, GameInfo.DiceTeam);
        Assert.Same(DiceInfoMng.GetDiceInfo(1001).GetDiceSprite(), p.Find("Canvas/主界面/战斗界面/队伍/骰子1").GetComponent<Image>().sprite);
    }

    static string Text(Transform t, string path) => (path == "" ? t : t.Find(path)).GetComponent<Text>().text;
}
