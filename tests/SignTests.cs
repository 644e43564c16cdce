/*
 * Tests the sign-in boards: the daily pop-up with make-ups paid in diamonds, refused or shown as
 * unsupported, and the side menu's first-time and weekly boards, whose dates are kept in
 * PlayerPrefs across runs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SignTests
{
    const string Days = "Canvas/每日签到/layout/";

    /// <summary>
    /// Counts printed HTTP lines for v1.Sign/userSign, leaving out those containing Info, so only
    /// sign and make-up calls count.
    /// </summary>
    int SignCalls(GameRun run) => run.Player.Lines.ToArray().Count(l => l.Contains("[http]") && l.Contains("v1.Sign/userSign") && !l.Contains("Info"));

    [Fact]
    public void PopUpSignsTodayMakesUpForDiamondsRefusesTooFewAndShowsTheChest()
    {
        using var run = new GameRun();
        run.Start();
        var p = run.Player;
        Assert.True(p.WaitFor(() => GameObject.Find("Canvas/每日签到") != null, 10));
        p.Wait(1);
        Assert.Contains("\"4天\"", p.Show("Canvas/每日签到/signedDayText"));
        Assert.Contains("x500", p.Show(Days + "第4天/takeObj/resignObj"));

        // First thing, a make-up goes out: the diamonds held are loaded. The stand-in, which can't read the day a
        // sign-in names, signs today at the first call and makes up day 4 at the next.
        const int gold = 12000; // seeded in state.json
        p.Click(Days + "第4天/takeObj");
        Assert.True(p.WaitFor(() => GameObject.Find("Canvas/RewardTips(Clone)") != null, 5));
        Assert.Contains("x500", p.Show("Canvas/RewardTips(Clone)/numText"));
        // This first sign call pays today's 500 gold even though the click was on day 4.
        Assert.True(p.WaitFor(() => GameInfo.accountInfo.gold == gold + 500, 5));
        p.Click("Canvas/RewardTips(Clone)/sureBtn");
        // Clicking day 4 again at once must send no second call and leave the gold unchanged.
        p.Click(Days + "第4天/takeObj");
        p.Wait(1);
        Assert.Equal(1, SignCalls(run));
        Assert.Equal(gold + 500, GameInfo.accountInfo.gold);

        int diamonds = GameInfo.accountInfo.diamond;
        p.Click(Days + "第7天/takeObj");
        // The second call, sent from day 7, is day 4's make-up: it costs at least 495 diamonds,
        // and the signed count goes from 4 to 6 days, today plus day 4.
        Assert.True(p.WaitFor(() => GameInfo.accountInfo.diamond <= diamonds - 495, 5));
        Assert.Contains("\"6天\"", p.Show("Canvas/每日签到/signedDayText"));
        Assert.NotNull(p.Find(Days + "第4天/rightObj"));

        // This make-up is refused with 钻石不足 before any request, so SignCalls stays at 2.
        p.Click(Days + "第6天/takeObj");
        p.Wait(1);
        Assert.Contains("钻石不足", p.Show("Canvas"));
        Assert.Equal(2, SignCalls(run));

        p.Click(Days + "第8天/boxObj");
        p.Wait(1);
        var info = p.Show("Canvas/TreasureChestInfo(Clone)");
        // Day 8's box opens the chest info, which must name 黄金宝箱 and the range 10-20.
        Assert.Contains("黄金宝箱", info);
        Assert.Contains("\"10-20\"", info);
    }

    [Fact]
    public void AnAdMakeUpIsRefusedNotGivenFree()
    {
        using var run = new GameRun();
        run.Start();
        var p = run.Player;
        Assert.True(p.WaitFor(() => GameObject.Find(Days + "第6天/takeObj") != null, 10));
        p.Wait(1);
        // Setting repairSign.type to 2 by hand and redrawing the day 6 item turns its make-up into
        // the ad kind; the click must show 暂不支持观看广告 and send no sign call.
        DailySignProxy.Instance.userSignInfo.repairSign.type = 2;
        p.Find(Days + "第6天").GetComponent<DailySignItem>().UpdateView();
        p.Click(Days + "第6天/takeObj");
        p.Wait(1);
        Assert.Contains("暂不支持观看广告", p.Show("Canvas"));
        Assert.Equal(0, SignCalls(run));
    }

    [Fact]
    public void SideMenuOpensTheOldBoardAgainOnTheNextRunWithTodaysSlotTaken()
    {
        using var run = new GameRun();
        const string slots = "Canvas/签到板/签到面板/首次签到/签到按钮/";
        // Two starts in one GameRun: the first claims day 1, the second only opens the board, so
        // the claim must last through PlayerPrefs.
        for (int i = 0; i < 2; i++)
        {
            var p = run.Start();
            Assert.True(p.WaitFor(() => GameObject.Find("Canvas/主界面/菜单") != null, 10));
            p.Click("Canvas/主界面/菜单");
            p.Click("Canvas/侧边菜单/面板/签到");
            p.Wait(1);
            if (i == 0) p.Click(slots + "第1天/领取");
        }
        Assert.NotNull(run.Player.Find(slots + "第1天/领取完毕"));
        Assert.NotNull(run.Player.Find(slots + "第2天/待领取"));
        // Opening the board twice must still save just one date in 签到日期合集.
        Assert.Single(MyTools.GetNonEmptyParameter(PlayerPrefs.GetString("签到日期合集")));
    }

    [Fact]
    public void WeeklyBoardMarksEachClaimOnItsDayAndLightsTheFinalRewardAfterSevenDays()
    {
        using var run = new GameRun();
        const string slots = "Canvas/签到板/签到面板/循环签到/签到按钮/";
        // A save from earlier days: the board first opened 16 days ago (today is the weekly cycle's last slot),
        // claimed on each of the six days before today.
        var today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        PlayerPrefs.SetString("起始日期", today.AddDays(-16).ToString());
        string dates = "";
        // Adds the six days before today, oldest first, to one string through
        // MyTools.AddParameter.
        for (int d = 6; d >= 1; d--) dates = MyTools.AddParameter(dates, today.AddDays(-d).ToString());
        PlayerPrefs.SetString("签到日期合集", dates);
        var p = run.Start();
        Assert.True(p.WaitFor(() => GameObject.Find("Canvas/主界面/菜单") != null, 10));
        OpenBoard(p);
        for (int d = 1; d <= 6; d++) Assert.NotNull(p.Find(slots + "第" + d + "天/领取完毕"));
        // The final reward stays black while the seventh slot is unclaimed and turns white once
        // all seven are.
        Assert.Equal(Color.black, p.Find(slots + "最终奖励").GetComponent<Image>().color);
        p.Click(slots + "第7天/领取");

        // Claimed today too: seven days in a row light the final reward.
        OpenBoard(p);
        Assert.NotNull(p.Find(slots + "第7天/领取完毕"));
        Assert.Equal(Color.white, p.Find(slots + "最终奖励").GetComponent<Image>().color);
    }

    /// <summary>
    /// Opens the sign-in board from the side menu and waits a second; called again after a claim to
    /// see the board drawn anew.
    /// </summary>
    static void OpenBoard(Player p)
    {
        p.Click("Canvas/主界面/菜单");
        p.Click("Canvas/侧边菜单/面板/签到");
        p.Wait(1);
    }
}
