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
        player.Click("Canvas/背景/UI/结束/成功/退出");
        Assert.True(player.WaitForScene("Main", 5));
        player.Click("Canvas/主界面/战斗界面/PVP");
        Assert.True(player.WaitFor(() => Text(player, "Canvas/选择关卡/标题/Text") == "当前关卡: 1/18", 5));
    }

    static string Text(Player player, string path) => UnityEngine.GameObject.Find(path)?.GetComponent<Text>().text;
}
