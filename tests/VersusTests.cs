using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class VersusTests
{
    const string UI = "Canvas/背景/UI/";

    [Fact]
    public void PvpAgainstTheAIIsLostBySurrenderAndWonByOutlastingIt()
    {
        using var run = new GameRun();
        run.Start();
        var p = run.Player;
        Assert.True(p.WaitFor(() => GameObject.Find("Canvas/主界面/战斗界面") != null, 10));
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
        Assert.True(p.WaitFor(() => GameObject.Find("Canvas/主界面/战斗界面") != null, 10));

        // Team 3 from the lobby, then played as a player would: buy while the SP lasts, merge on a full
        // board, else raise an SP grade (the AI never does).
        p.Wait(1);
        p.Do("toggle Canvas/主界面/分页/骰子 on");
        p.Do("toggle Canvas/主界面/骰子选择面板/队伍/队伍3");
        // The dice rolls of this match are fixed, whatever the lobby drew.
        UnityEngine.Random.InitState(1);
        SceneManager.LoadScene("PVP");
        Assert.True(p.WaitForScene("PVP", 5));
        p.Wait(1);
        var me = FightMng.Instance.m_Player;
        var ai = FightMng.Instance.OtherCTRL;
        bool aiHurt = false;
        while (GameObject.Find(UI + "比赛结果") == null && Time.time < 300)
        {
            var pair = me.AllDiceUnit.SelectMany(a => me.AllDiceUnit.Where(b => b != a && a.BothIsCanMerge(a, b)).Select(b => (a, b))).FirstOrDefault();
            int sp = Array.FindIndex(me.SelfDices, id => me.IDAmdSPGrade[id] < 5 && me.SP >= me.GetUpgradeSp(id));
            if (me.SP >= me.DicePrice && me.DiceGrids.Count > 0) p.Click("Canvas/背景/交互UI/出击");
            else if (pair.a != null && me.DiceGrids.Count == 0) p.Drag(Dice(pair.a), Dice(pair.b));
            else if (sp >= 0) p.Click("Canvas/背景/交互UI/可选骰子/骰子" + (sp + 1));
            p.Wait(0.5f);
            // Both boards fill: the AI buys on its own board with its own SP, and its monsters walk that
            // board (x 12) where its dice hurt them.
            aiHurt |= FightMng.Instance.AIPlayer.playerCTRL.AllDiceUnit.Count >= 3 && ai.Monsters.Exists(m => m.transform.position.x > 7 && m.HP < m.InitHP);
        }
        Assert.True(aiHurt);
        Assert.NotNull(p.Find(UI + "比赛结果/我方/获胜"));
        Assert.Null(GameObject.Find(UI + "比赛结果/敌方/获胜"));
        // The win counts for the PvP task, starts a new streak and adds 21 to 34 points.
        Assert.Equal(1, PlayerPrefsValue.GetToDayWinNum());
        Assert.Equal(1, PlayerPrefsValue.GetVictoryDefeat());
        Assert.InRange(PlayerPrefsValue.GetPVPIntegral(), 21, 34);
    }

    static string Dice(DiceUnitBase dice) => "2D场景/我方格子合集/" + dice.transform.parent.name + "/" + dice.name;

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
