using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class VersusTests
{
    const string UI = "Canvas/背景/UI/";

    [Fact]
    public void PvpAgainstTheAIIsWonByOutlastingItAndLostBySurrenderOrDoingNothing()
    {
        using var run = new GameRun();
        // As play.sh starts it, with the starting team (GameInfo.DiceTeam), played as a player would
        // (DefenceTests.Play), raising SP grades first from 8 dice on (the AI never does).
        run.Start("PVP");
        var p = run.Player;
        p.Wait(1);
        var ai = FightMng.Instance.OtherCTRL;
        bool aiHurt = false, bosses = false;
        Assert.True(DefenceTests.Play(p, () =>
        {
            // Both boards fill: the AI buys on its own board with its own SP, and its monsters walk that
            // board (x 12) where its dice hurt them.
            aiHurt |= FightMng.Instance.AIPlayer.playerCTRL.AllDiceUnit.Count >= 3 && ai.Monsters.Exists(m => m.transform.position.x > 7 && m.HP < m.InitHP);
            // The boss time is reached: a boss walks each board while both sides still hold all three HP.
            var boss = UnityEngine.Object.FindObjectsOfType<MonsterBossBase>();
            bosses |= boss.Any(b => b.transform.position.x < 7) && boss.Any(b => b.transform.position.x > 7)
                && GameObject.Find(UI + "我方/血量/3") != null && GameObject.Find(UI + "敌方/血量/3") != null;
            return GameObject.Find(UI + "比赛结果") != null;
        }, 300, 8));
        Assert.True(bosses);
        Assert.True(aiHurt);
        Assert.NotNull(p.Find(UI + "比赛结果/我方/获胜"));
        Assert.Null(GameObject.Find(UI + "比赛结果/敌方/获胜"));
        // The win counts for the PvP task, starts a new streak and adds 21 to 34 points.
        Assert.Equal(1, PlayerPrefsValue.GetToDayWinNum());
        Assert.Equal(1, PlayerPrefsValue.GetPvpWinNum());
        Assert.Equal(1, PlayerPrefsValue.GetVictoryDefeat());
        Assert.InRange(PlayerPrefsValue.GetPVPIntegral(), 21, 34);

        // Surrender: a loss, and the streak turns to -1.
        p.Click(UI + "比赛结果/确定");
        Assert.True(p.WaitForScene("Main", 5));
        p.Wait(1);
        SceneManager.LoadScene("PVP");
        Assert.True(p.WaitFor(() => FightMng.Instance is PVPFightMng, 5));
        p.Wait(1);
        Assert.Null(GameObject.Find("Canvas/背景/投降面板"));
        Assert.Contains("\"AI\"", p.Show(UI + "敌方/名字"));
        p.Click("Canvas/背景/交互UI/投降");
        p.Click("Canvas/背景/投降面板/确定");
        Assert.NotNull(p.Find(UI + "比赛结果/敌方/获胜"));
        Assert.Equal(-1, PlayerPrefsValue.GetVictoryDefeat());
        p.Click(UI + "比赛结果/确定");
        Assert.True(p.WaitForScene("Main", 5));

        // A player who does nothing loses.
        p.Wait(1);
        SceneManager.LoadScene("PVP");
        Assert.True(p.WaitFor(() => GameObject.Find(UI + "比赛结果") != null, 120));
        Assert.NotNull(p.Find(UI + "比赛结果/敌方/获胜"));
    }

    [Fact]
    public void PveRunsItsRoundsToTheEndPanelAndSendsTheFragments()
    {
        using var run = new GameRun();
        run.Start("PVE");
        var p = run.Player;
        p.Wait(1);
        for (int i = 0; i < 4; i++) p.Click("Canvas/背景/交互UI/出击");
        Assert.True(p.WaitFor(() => GameObject.Find(UI + "结束") != null, 900));
        var rounds = p.Show(UI + "结束/回合");
        Assert.Contains("宝箱碎片 x", p.Show(UI + "结束/Text"));
        Assert.Matches("回合([2-9]|1[0-9])", rounds);
        Assert.True(p.WaitFor(() => run.Printed("addPveFragment"), 5));
        p.Click(UI + "结束/确定");
        Assert.True(p.WaitForScene("Main", 5));
        Assert.True(p.WaitFor(() => p.Show("Canvas/主界面/战斗界面/无尽宝箱/碎片").Contains("\"11/10\""), 10));
    }
}
