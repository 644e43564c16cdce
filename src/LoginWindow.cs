/*
 * Drives a phone-number login form. SendCode posts a request for an SMS code and starts a
 * 30-second cooldown, which Update counts down on the send button. LoginEvn posts the number and
 * the code. BackLogin handles the reply: it stores the encrypted number in PlayerPrefs and in
 * GameInfo, then a confirmation popup's button loads the Main scene. The send and login buttons
 * stay disabled while a request or cooldown is pending, and are re-enabled by Update or by the
 * reply.
 */
using LitJson;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoginWindow : MonoBehaviour
{
    private InputField phoneInput;
    private InputField codeInput;
    private Button sendBtn;
    private Button LoginBtn;

    private Text timeTxt;
    /// <summary>
    /// Seconds left on the send cooldown; 0 means the send button may be pressed again.
    /// </summary>
    private float sendTime = 0;
    // Start is called before the first frame update
    void Start()
    {
        phoneInput = transform.Find("手机号").GetComponent<InputField>();
        codeInput = transform.Find("验证码").GetComponent<InputField>();
        sendBtn = transform.Find("发送").GetComponent<Button>();
        LoginBtn = transform.Find("登录").GetComponent<Button>();
        sendBtn.onClick.AddListener(SendCode);
        timeTxt = sendBtn.GetComponentInChildren<Text>();
        LoginBtn.onClick.AddListener(LoginEvn);
    }

    // Update is called once per frame
    void Update()
    {
        sendTime -= Time.deltaTime;
        // When the countdown goes below zero, Clamp raises it to 0, so it rests there instead of
        // drifting negative.
        sendTime = Mathf.Clamp(sendTime, 0, sendTime);
        if (sendTime <= 0)
        {
            sendBtn.interactable = true;
            timeTxt.text = "发送验证码";
        }
        else
        {
            // f0 rounds to whole seconds, so 12.6 seconds remaining shows as 13.
            timeTxt.text = sendTime.ToString("f0");
        }
    }


    private void LoginEvn()
    {
        // Disabled at once to block repeated taps; the empty-input return below or BackLogin
        // re-enables it.
        LoginBtn.interactable = false;
        if (string.IsNullOrEmpty(phoneInput.text) || string.IsNullOrEmpty(codeInput.text))
        {
            LoginBtn.interactable = true;
            return;
        }
        var network = new NetworkRequest<LoginInfo>("userapp/v1.User/mobileLogin", BackLogin, false);
        network.AddKeyValue("mobile", phoneInput.text);
        network.AddKeyValue("code", codeInput.text);
        NetworkMng.Instance.AddPOSTRequest<LoginInfo>(network, this);
        
    }

    private void BackLogin(LoginInfo loginInfo, int code, string errMsg)
    {
        LoginBtn.interactable = true;
        // A code of 0 is handled as failure, and the popup shows the server's message.
        if (code == 0)
        {
            PopPanl.Instance.OpenPanl("登录失败:" + errMsg);
            return;
        }
        // The account is stored DES-encrypted under the key LoginPanl and ExamineUpdatePanel read it with.
        PlayerPrefs.SetString("玩家账号", LoginPanl.EncryptDES(loginInfo.mobile, "CHANGEME"));
        GameInfo.accountInfo.account = loginInfo.mobile;
        // EnterMain runs from the popup's confirm button, so the scene changes only after the
        // player acknowledges the success message.
        PopPanl.Instance.OpenPanl("登录成功", EnterMain, true);
    }

    private void SendCode()
    {
        if(string.IsNullOrEmpty(phoneInput.text))
        {
            return;
        }
        var network = new NetworkRequest<string>("userapp/v1.User/sendSms", BackCode, false);
        network.AddKeyValue("mobile", phoneInput.text);
        NetworkMng.Instance.AddPOSTRequest<string>(network, this);
        // The button stays disabled until Update sees the 30-second cooldown reach zero, whatever
        // BackCode reports.
        sendBtn.interactable = false;
        sendTime = 30;
    }

    private void BackCode(string data, int code, string errMsg)
    {
        if (code == 0)
        {
            PopPanl.Instance.OpenPanl("发送失败");
        }
    }

    private void EnterMain()
    {
        SceneManager.LoadScene("Main");
    }


    /// <summary>
    /// Payload of the login reply; BackLogin reads only mobile.
    /// </summary>
    private class LoginInfo
    {
        /// <summary>
        /// id
        /// </summary>
        public int id;
        /// <summary>
        /// 名称
        /// </summary>
        public string name;
        /// <summary>
        /// 手机号
        /// </summary>
        public string mobile;
    }
}
