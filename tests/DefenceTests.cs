using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DefenceTests
{
    [Fact]
    public void FirstLevelIsWonAndTheClearCountRises()
    {
        using var run = new GameRun();
        var player = run.Start();
        Assert.True(player.WaitForScene("Main", 10));
        player.Click("Canvas/主界面/战斗界面/PVP");
        Assert.True(player.WaitFor(() => Text(player, "Canvas/选择关卡/标题/Text") == "当前关卡: 0/18", 5));
        player.Click("Canvas/选择关卡/开始");
        Assert.True(player.WaitForScene("防守", 5));
        player.Wait(1);

        player.Click("Canvas/背景/交互UI/出击");
        player.Click("Canvas/背景/交互UI/出击");
        Assert.Equal("70", Text(player, "Canvas/背景/交互UI/SP背景/持有的SP"));
        Assert.Equal("30", Text(player, "Canvas/背景/交互UI/出击/骰子价格"));

        Assert.True(player.WaitFor(() => UnityEngine.GameObject.Find("Canvas/背景/UI/结束/成功") != null, 300));
        Assert.True(player.WaitFor(() => run.Printed("addUserClearance"), 5));
        // 退出 ends the game: the daily tasks 通关 (id 5) and 杀怪 (id 7) are sent; both waves came whole, 2 + 3 kills.
        Assert.False(run.Printed("{\"id\":5,\"parameter\""));
        player.Click("Canvas/背景/UI/结束/成功/退出");
        Assert.True(player.WaitForScene("Main", 5));
        Assert.True(player.WaitFor(() => run.Printed("{\"id\":5,\"parameter\"") && run.Printed("{\"id\":7,\"parameter\":5,"), 5));
        player.Click("Canvas/主界面/战斗界面/PVP");
        Assert.True(player.WaitFor(() => Text(player, "Canvas/选择关卡/标题/Text") == "当前关卡: 1/18", 5));
    }

    [Fact]
    public void LevelsChainedToTheFifthMeetTheBossTheyPreview()
    {
        using var run = new GameRun();
        var player = run.Start();
        Assert.True(player.WaitForScene("Main", 10));
        player.Click("Canvas/主界面/战斗界面/PVP");
        Assert.True(player.WaitForScene(StartFight.SelectScene, 5));
        player.Wait(1);
        // The levels' rolls are fixed, whatever the lobby drew.
        UnityEngine.Random.InitState(4);
        player.Click("Canvas/选择关卡/开始");
        for (int level = 1; level < 5; level++)
        {
            Assert.True(player.WaitForScene(StartFight.GuardScene, 5));
            player.Wait(1);
            Assert.True(Play(player, () => GameObject.Find(UI + "结束") != null, 300));
            player.Click(UI + "结束/成功/下一关");
            player.Frames(2);
        }
        // Level 5's last wave comes whole, with the boss its preview shows, before the level is won.
        Assert.True(player.WaitForScene(StartFight.GuardScene, 5));
        player.Wait(1);
        Assert.Equal(4, GameInfo.SceneIndex);
        string preview = GameObject.Find(UI + "下一个Boss/Image").GetComponent<Image>().sprite.name;
        MonsterBossBase boss = null;
        Assert.True(Play(player, () => (boss = UnityEngine.Object.FindObjectOfType<MonsterBossBase>()) != null || GameObject.Find(UI + "结束") != null, 300));
        Assert.Equal(preview, boss?.GetType().Name);
        Assert.True(Play(player, () => GameObject.Find(UI + "结束") != null, 300));
        Assert.NotNull(GameObject.Find(UI + "结束/成功"));
        // Each dice, merged or not, shows its own grade's muzzles alone.
        foreach (var dice in FightMng.Instance.m_Player.AllDiceUnit)
            for (int grade = 1; grade <= 7; grade++)
                Assert.Equal(grade == dice.Property.grade, dice.transform.Find(grade + "级").gameObject.activeSelf);
    }

    /// <summary>Plays until done or the game time runs out, as a player would: buy while the SP lasts, merge on
    /// a full board, else raise an SP grade; from upgradeFrom dice on, raising an SP grade comes first.</summary>
    public static bool Play(Player p, Func<bool> done, float seconds, int upgradeFrom = 16)
    {
        var me = FightMng.Instance.m_Player;
        float end = Time.time + seconds;
        while (!done())
        {
            if (Time.time > end) return false;
            var pair = me.AllDiceUnit.SelectMany(a => me.AllDiceUnit.Where(b => b != a && a.BothIsCanMerge(a, b)).Select(b => (a, b))).FirstOrDefault();
            int sp = Array.FindIndex(me.SelfDices, id => me.IDAmdSPGrade[id] < 5 && me.SP >= me.GetUpgradeSp(id));
            if (sp >= 0 && me.AllDiceUnit.Count >= upgradeFrom) p.Click("Canvas/背景/交互UI/可选骰子/骰子" + (sp + 1));
            else if (me.SP >= me.DicePrice && me.DiceGrids.Count > 0) p.Click("Canvas/背景/交互UI/出击");
            else if (pair.a != null && me.DiceGrids.Count == 0) p.Drag(Dice(pair.a), Dice(pair.b));
            else if (sp >= 0) p.Click("Canvas/背景/交互UI/可选骰子/骰子" + (sp + 1));
            p.Wait(0.5f);
        }
        return true;
    }

    static string Dice(DiceUnitBase dice) => "2D场景/我方格子合集/" + dice.transform.parent.name + "/" + dice.name;

    const string UI = "Canvas/背景/UI/";

    static string Text(Player player, string path) => UnityEngine.GameObject.Find(path)?.GetComponent<Text>().text;
}
