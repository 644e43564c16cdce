/*
 * Walks a new player through the shop page: the rows filled from server data, the timed gift that
 * renews and is bought, the free diamonds with their cooldown, and gold bought with diamonds,
 * including a purchase refused before any request.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    const string Rows = "Canvas/主界面/商城界面/Scroll View/Viewport/Content/";
    const string Pop = "Canvas/弹窗(Clone)/Close/Image/";

    [Fact]
    public void NewPlayerSeesTheRowsBuysTheGiftTakesFreeDiamondsTwiceAndExchangesGold()
    {
        using var run = new GameRun();
        var p = run.Start();
        Assert.True(p.WaitForScene("Main", 10));
        p.Wait(2);
        p.Do("toggle Canvas/主界面/分页/商城 on");
        // The rows are read only after ShopProxy holds the gold exchange info.
        Assert.True(p.WaitFor(() => ShopProxy.Instance.exchangeGoldInfoResults != null, 5));
        Assert.Equal("130000", Text(p, Rows + "ShopItem5(Clone)/layoutObj/金币3/goldNumText"));
        Assert.Equal("x100", Text(p, Rows + "ShopItem1(Clone)/costNumText"));
        Assert.Equal(6, p.Find(Rows + "ShopItem2(Clone)/layout").transform.childCount);
        Assert.Equal("0/1", Text(p, Rows + "ShopItem3(Clone)/layoutObj/宝箱2/progressText"));

        // The gift's timer (120 s) ends: the row asks again and counts down what the server gives.
        run.Player.Lines.Clear();
        // 125 seconds passes the 120 s timer with room to spare, so the renewed specialChestInfo
        // request has gone out.
        p.Wait(125);
        Assert.True(run.Printed("specialChestInfo"));
        Assert.NotEqual("00:00:00", Text(p, Rows + "ShopItem1(Clone)/cdText"));

        // Buying the gift (a 钻石宝箱: 20..40 diamonds inside) costs 100 and puts the next gift on sale.
        int diamonds = GameInfo.accountInfo.diamond;
        p.Click(Rows + "ShopItem1(Clone)/frameBtn");
        p.Click("Canvas/宝箱面板/背景/宝箱/开启");
        Assert.True(p.WaitFor(() => Text(p, Rows + "ShopItem1(Clone)/cdText").StartsWith("2"), 3));
        // Paying 100 and finding 20 to 40 inside gives a net loss of 60 to 80; for example, 40
        // found: 100 - 40 = 60.
        Assert.InRange(GameInfo.accountInfo.diamond, diamonds - 80, diamonds - 60);

        // Free diamonds: taken, then the cooldown.
        diamonds = GameInfo.accountInfo.diamond;
        p.Click(Rows + "ShopItem4(Clone)/refreshBtn");
        // The cooldown text leaves 00:00 once the take is done, so this waits for the reply before
        // checking the pop-up and the balance.
        Assert.True(p.WaitFor(() => Text(p, Rows + "ShopItem4(Clone)/cdText") != "00:00", 3));
        Assert.Equal("成功领取钻石 x10", Text(p, Pop + "Text"));
        Assert.Equal(diamonds + 10, GameInfo.accountInfo.diamond);
        p.Click(Pop + "按钮/确定");
        p.Click(Rows + "ShopItem4(Clone)/refreshBtn");
        // The second take falls in the cooldown, so the pop-up shows 10:00 or 09:xx left.
        Assert.Matches("^还剩(10:00|09:..)可以领取$", Text(p, Pop + "Text"));
        p.Click(Pop + "按钮/确定");

        // Gold for diamonds: 10 for 1000 after the question; 1000 is more than held, so no request.
        int gold = GameInfo.accountInfo.gold;
        diamonds = GameInfo.accountInfo.diamond;
        p.Click(Rows + "ShopItem5(Clone)/layoutObj/金币1/btn");
        p.Click(Pop + "按钮/确定");
        // After 确定 on the question, 10 diamonds buy 1000 gold.
        Assert.True(p.WaitFor(() => GameInfo.accountInfo.gold == gold + 1000, 3));
        Assert.Equal(diamonds - 10, GameInfo.accountInfo.diamond);
        run.Player.Lines.Clear();
        p.Click(Rows + "ShopItem5(Clone)/layoutObj/金币3/btn");
        p.Wait(1);
        Assert.Equal("钻石不足", Text(p, Pop + "Text"));
        // Lines were cleared just before, so no shopGoldExchange line means the 金币3 purchase
        // stopped before reaching the server.
        Assert.False(run.Printed("shopGoldExchange"));
    }

    /// <summary>
    /// Reads the displayed string of the Text on the object at the path.
    /// </summary>
    static string Text(Player p, string path) => p.Find(path).GetComponent<Text>().text;
}
