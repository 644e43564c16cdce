/*
 * Plays a new player's endless mode from the lobby to the end screen and checks the fixed first
 * summons, the round 5 boss panel, the AI partner board, the end rewards and the lobby's fragment
 * count afterwards.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EndlessTests
{
    const string UI = "Canvas/背景/UI/";

    [Fact]
    public void NewPlayerPlaysEndlessWithTheAIToTheEndAndTheFragmentsReachTheLobby()
    {
        using var run = new GameRun();
        run.Start();
        var p = run.Player;
        Assert.True(p.WaitFor(() => GameObject.Find("Canvas/主界面/战斗界面/PVE") != null, 10));
        p.Wait(1);
        // The lobby starts at 10/10 fragments; after the fight it must read 11/10, so the reward
        // reaches the lobby.
        Assert.Contains("\"10/10\"", p.Show("Canvas/主界面/战斗界面/无尽宝箱/碎片"));
        p.Click("Canvas/主界面/战斗界面/PVE");
        p.Click("Canvas/匹配弹窗/匹配");
        Assert.True(p.WaitFor(() => FightMng.Instance is EndlessFightMng, 10));
        p.Wait(1);
        Assert.Null(GameObject.Find("Canvas/怪物详情/Panl"));

        // The first fight's two summons go to the fixed slots, then "初次" is set.
        Assert.Equal(0, PlayerPrefs.GetInt("初次"));
        for (int i = 0; i < 4; i++) p.Click("Canvas/背景/交互UI/出击");
        Assert.NotNull(p.Find("2D场景/我方格子合集/格子6/骰子(Clone)"));
        Assert.NotNull(p.Find("2D场景/我方格子合集/格子8/骰子(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("初次"));

        // Round 5 brings the announced boss; its details open from 下一个Boss.
        var round = p.Find(UI + "回合数/Text").GetComponent<UnityEngine.UI.Text>();
        // Waits with a limit of 200 for round 5; by then the fragment counter must read 4.
        Assert.True(p.WaitFor(() => round.text == "5", 200));
        Assert.Contains("\"4\"", p.Show(UI + "碎片数/Text"));
        p.Click(UI + "下一个Boss");
        // Counts the 技能说明(Clone) entries in the panel text; reopening must give the same count, so
        // the skills are not added a second time.
        int skills = Regex.Matches(p.Show("Canvas/怪物详情/Panl"), "技能说明\\(Clone\\)").Count;
        Assert.True(skills > 0);
        p.Click("Canvas/怪物详情/Panl/关闭");
        p.Click(UI + "下一个Boss");   // opened again, it shows each skill once
        Assert.Equal(skills, Regex.Matches(p.Show("Canvas/怪物详情/Panl"), "技能说明\\(Clone\\)").Count);
        // The AI plays the partner board with the SP it shares.
        Assert.NotNull(p.Find("对方2D场景/我方格子合集"));
        Assert.NotEmpty(FightMng.Instance.AIPlayer.playerCTRL.AllDiceUnit);

        // The 结束 panel must appear within 600; its score can't be 0 and it must list at least one
        // 宝箱碎片.
        Assert.True(p.WaitFor(() => GameObject.Find(UI + "结束") != null, 600));
        var end = p.Show(UI + "结束");
        Assert.DoesNotContain("\"0\"", p.Show(UI + "结束/得分"));
        Assert.Matches("宝箱碎片 x[1-9]", end);
        // The fragment, chest and score upload calls must all be printed before 确定 leads back to
        // the lobby.
        Assert.True(p.WaitFor(() => run.Printed("addPveFragment") && run.Printed("addChest") && run.Printed("上传无尽积分成功"), 5));
        p.Click(UI + "结束/确定");
        Assert.True(p.WaitFor(() => GameObject.Find("Canvas/主界面/战斗界面/PVE") != null, 10));
        p.Wait(1);
        Assert.Contains("\"11/10\"", p.Show("Canvas/主界面/战斗界面/无尽宝箱/碎片"));
    }
}
