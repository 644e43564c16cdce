/*
 * Plays through the lobby menus: turning BGM and sound effects off, checking that they stay off
 * after a restart, and opening the grade rewards, the leaderboard and the friends button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SoundOffStaysOffAfterARestartAndTheLobbyShowsRewardsAwardAndLeaderboard()
    {
        using var run = new GameRun();
        run.Start();
        var p = run.Player;
        Assert.True(p.WaitForScene("Main", 10));
        p.Wait(1);
        Assert.True(GameObject.Find("背景音乐").GetComponent<AudioSource>().isPlaying);
        Assert.Contains("X100", p.Show("Canvas/更新奖励"));

        p.Click("Canvas/主界面/菜单");
        p.Click("Canvas/侧边菜单/关闭");
        Assert.Null(GameObject.Find("Canvas/侧边菜单/面板"));
        p.Click("Canvas/主界面/菜单");
        p.Click("Canvas/侧边菜单/面板/设置");
        p.Click("Canvas/设置/Image/BGM");
        p.Click("Canvas/设置/Image/音效");
        p.Click("Canvas/设置/Image/关闭");
        p.Wait(1);
        Assert.False(GameObject.Find("背景音乐").GetComponent<AudioSource>().isPlaying);

        // after a restart: music stays off, a click plays nothing, the settings show both off
        p = run.Start();
        Assert.True(p.WaitForScene("Main", 10));
        p.Wait(1);
        Assert.False(GameObject.Find("背景音乐").GetComponent<AudioSource>().isPlaying);
        p.Click("Canvas/主界面/菜单");
        p.Click("Canvas/侧边菜单/面板/设置");
        // After the restart, clicks must not start the click sounds on 菜单 or 弹窗点击.
        Assert.False(p.Find("Canvas/主界面/菜单").GetComponent<AudioSource>().isPlaying);
        Assert.False(p.Find("音效/弹窗点击").GetComponent<AudioSource>().isPlaying);
        // \r is stripped so the match holds for either line ending; the BGM toggle must show off
        // with label 关闭.
        Assert.Contains("BGM [off]\n      Label \"关闭\"", p.Show("Canvas/设置").Replace("\r", ""));

        p.Click("Canvas/主界面/战斗界面/等级");
        var grades = p.Show("Canvas/等级奖励");
        // Splitting on 格子(Clone) gives one part more than the count, hence the minus one; one slot
        // per row of the grade table.
        Assert.Equal(TabularDataMng.GetGradeInfo().Length, grades.Split("格子(Clone)").Length - 1);
        Assert.Contains("级别 \"2\"", grades);

        p.Click("Canvas/主界面/战斗界面/排行榜");
        p.Wait(1);
        Assert.Contains("名字 \"风之骰\"\n            积分 \"3200\"", p.Show("Canvas/排行榜(Clone)").Replace("\r", ""));
        // Clicking the leaderboard's 背景 closes it, so after 0.1 its clone is gone.
        p.Click("Canvas/排行榜(Clone)/背景");
        p.Wait(0.1f);
        Assert.Null(GameObject.Find("Canvas/排行榜(Clone)"));

        p.Click("Canvas/主界面/好友");
        Assert.Contains("敬请期待", p.Show("Canvas/弹窗(Clone)"));
    }
}
