/*
 * Runs the phone login flows against the test server, from the login scene and from settings,
 * checking the printed requests, the send button's countdown and the encrypted account saved for
 * the next start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoginTests
{
    const string Form = "Canvas/登录面板/背景/手机登录/";

    [Fact]
    public void GuestWithoutPhoneLogsInByPhoneAndTheNextStartUsesTheSavedAccount()
    {
        using var run = new GameRun();
        var p = run.Start("登录");
        // A reply with is_phone 0 marks the guest without a phone, for whom the 游客 button shows.
        Assert.True(p.WaitFor(() => run.Printed("is_phone\":0"), 10));
        p.Frames(2);
        Assert.NotNull(p.Find("Canvas/登录面板/背景/登录/游客"));
        p.Click("Canvas/登录面板/背景/登录/手机号");

        // 登录 with an empty code sends nothing; 发送 counts down on the button.
        p.Do("type " + Form + "手机号 13900001111");
        p.Click(Form + "登录");
        p.Wait(1);
        // With no code typed, 登录 sends no mobileLogin request.
        Assert.False(run.Printed("mobileLogin"));
        p.Click(Form + "发送");
        p.Wait(2);
        Assert.True(run.Printed("sendSms"));
        // Two seconds after sending, the label reads 28 and the button is not interactable while
        // it counts.
        Assert.Equal("28", p.Find(Form + "发送/Text").GetComponent<Text>().text);
        Assert.False(p.Find(Form + "发送").GetComponent<Button>().interactable);

        p.Do("type " + Form + "验证码 1234");
        p.Click(Form + "登录");
        Assert.True(p.WaitForScene("Main", 10));
        // The account is stored DES-encrypted under 玩家账号 and decrypts with the test's key to the
        // server's number 13800000000, not the typed one.
        Assert.Equal("13800000000", LoginPanl.DecryptDES(PlayerPrefs.GetString("玩家账号"), "CHANGEME"));

        // The server now knows the phone: the saved account goes straight to Main.
        run.Player.Lines.Clear();
        run.Start("登录");
        Assert.True(run.Player.WaitForScene("Main", 10));
        // The second start sends no getAccount request and logs in with the saved account instead.
        Assert.False(run.Printed("getAccount"));
        Assert.True(run.Printed("{\"account\":\"13800000000\"}"));
    }

    [Fact]
    public void PhoneLoginFromSettingsSavesTheAccountUnderTheKeyTheStartReads()
    {
        const string S = "Canvas/设置/Image/";
        using var run = new GameRun();
        var p = run.Start();
        Assert.True(p.WaitForScene("Main", 10));
        p.Click("Canvas/主界面/菜单");
        p.Click("Canvas/侧边菜单/面板/设置");
        p.Click(S + "手机号");
        p.Do("type " + S + "手机登录/手机号 13900001111");
        p.Do("type " + S + "手机登录/验证码 1234");
        p.Click(S + "手机登录/登录");
        Assert.True(p.WaitFor(() => run.Printed("mobileLogin"), 3));
        p.Wait(1);
        Assert.Contains("登录成功", p.Show("Canvas/弹窗(Clone)"));
        // From settings, the account goes under the same 玩家账号 key that the login at start reads.
        Assert.Equal("13800000000", LoginPanl.DecryptDES(PlayerPrefs.GetString("玩家账号"), "CHANGEME"));
        run.Player.Lines.Clear();
        p.Click("Canvas/弹窗(Clone)/Close/Image/按钮/确定");
        Assert.True(p.WaitFor(() => run.Printed("scene: Main"), 3));
    }
}
