using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class VersusTests
{
    const string UI = "Canvas/背景/UI/";

    [Fact]
    public void PvpAgainstTheAIIsLostBySurrenderAndPlayedOutOnBothBoards()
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

        p.Wait(1);
        SceneManager.LoadScene("PVP");
        Assert.True(p.WaitForScene("PVP", 5));
        p.Wait(1);
        for (int i = 0; i < 6; i++) p.Click("Canvas/背景/交互UI/出击");
        // Both boards fill: the AI buys on its own board with its own SP, and its monsters walk that board
        // (x 12) where its dice hurt them.
        var ai = FightMng.Instance.OtherCTRL;
        Assert.True(p.WaitFor(() => FightMng.Instance.AIPlayer.playerCTRL.AllDiceUnit.Count >= 3, 30));
        Assert.True(p.WaitFor(() => ai.Monsters.Exists(m => m.transform.position.x > 7 && m.HP < m.InitHP), 60));
        Assert.True(p.WaitFor(() => GameObject.Find(UI + "比赛结果") != null, 400));
        bool won = GameObject.Find(UI + "比赛结果/我方/获胜") != null;
        Assert.NotEqual(won, GameObject.Find(UI + "比赛结果/敌方/获胜") != null);
        Assert.Equal(won ? 1 : 0, PlayerPrefsValue.GetToDayWinNum());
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
    }
}
