/*
 * Drives the game's start sequence end to end and checks where it lands. Each test builds a
 * GameRun, which is disposed at the end, and calls Start. It then waits on the Player for a scene
 * or UI, and inspects printed request names, saved prefs and panel text. The cases are first-run
 * account creation and reuse, an optional update offer, a missing server and a failing update
 * host.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewPlayerGetsGuestAccountAndReachesMainThenComesBackWithIt()
    {
        using var run = new GameRun();
        run.Start();
        Assert.True(run.Player.WaitForScene("Main", 10));
        Assert.True(run.Printed("getUserBlock"));
        Assert.NotEmpty(PlayerPrefs.GetString("玩家账号"));
        Assert.NotNull(run.Player.Find("Canvas/主界面/战斗界面"));

        // Clearing the captured lines makes the Printed checks below see only the second start's
        // output.
        run.Player.Lines.Clear();
        run.Start();
        Assert.True(run.Player.WaitForScene("Main", 10));
        // The second start must reuse the stored account: it checks it rather than requesting a
        // new one.
        Assert.False(run.Printed("getAccount"));
        Assert.True(run.Printed("checkAccount"));
    }

    [Fact]
    public void ANewerVersionShowsBothVersionsAndSkipGoesToMain()
    {
        // The forced version 0.24 is below the offered 0.30, so the update is optional and can be
        // skipped.
        using var run = new GameRun(updateFile: "{\"url\":\"http://update.example/\",\"versions\":\"0.30\",\"enforce_versions\":\"0.24\",\"notice\":\"新版本\",\"diamond\":100}");
        run.Start();
        run.Player.Wait(2);
        Assert.Equal("启动", SceneManager.GetActiveScene().name);
        var panel = run.Player.Show("Canvas/更新面板/Panl");
        Assert.Contains("0.24", panel);
        Assert.Contains("0.30", panel);
        Assert.DoesNotContain("钻石", panel);   // the diamonds go with a forced update only
        run.Player.Click("Canvas/更新面板/Panl/跳过");
        Assert.True(run.Player.WaitForScene("Main", 2));
    }

    [Fact]
    public void WithoutTheServerThePopUpSaysNetworkError()
    {
        using var run = new GameRun(withServer: false);
        run.Start();
        run.Player.Wait(2);
        Assert.Equal("启动", SceneManager.GetActiveScene().name);
        Assert.Contains("网络错误", run.Player.Show("Canvas"));
    }

    [Fact]
    public void AnErrorFromTheUpdateHostSaysNetworkErrorAndTheGameGoesOn()
    {
        using var run = new GameRun(updateFile: "");
        File.Delete(Path.Combine(run.SaveDir, "update.txt"));   // the update host answers 500
        run.Start();
        // The game must stay in the start scene long enough to show the error before it moves on
        // to Main.
        Assert.True(run.Player.WaitFor(() => GameObject.Find("Canvas") != null && run.Player.Show("Canvas").Contains("网络错误"), 5));
        Assert.True(run.Player.WaitForScene("Main", 10));
    }
}
