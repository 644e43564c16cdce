/*
 * Signs the player in from the login screen, with a guest account or a phone number and SMS code.
 * Start wires the buttons and starts Login, which ensures an encrypted account in PlayerPrefs,
 * decrypts it and posts checkAccount. BackVerifyInfo then quits, shows the login choices, or
 * enters the game. On the phone path, SendCode starts a 30 second cooldown that Update counts
 * down, and LoginEvn's reply stores the mobile number as the account. Every successful path ends
 * in EnterMain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LoginPanl : MonoBehaviour
{
    private Button visitorBtn, phoneBtn;
    private Transform phonePanl;
    private InputField phoneInput, codeInput;
    private Button sendBtn;
    private Text timeTxt;
    private Button LoginBtn;
    /// <summary>
    /// Seconds left before another code may be sent. SendCode sets it to 30 and Update lowers it to
    /// 0.
    /// </summary>
    private float sendTime;
    void Start()
    {
        visitorBtn = transform.Find("背景/登录/游客").GetComponent<Button>();
        phoneBtn = transform.Find("背景/登录/手机号").GetComponent<Button>();
        phonePanl = transform.Find("背景/手机登录");
        phoneInput = phonePanl.Find("手机号").GetComponent<InputField>();
        codeInput = phonePanl.Find("验证码").GetComponent<InputField>();
        sendBtn = phonePanl.Find("发送").GetComponent<Button>();
        LoginBtn = phonePanl.Find("登录").GetComponent<Button>();
        timeTxt = sendBtn.GetComponentInChildren<Text>();

        visitorBtn.onClick.AddListener(EnterMain);
        sendBtn.onClick.AddListener(SendCode);
        phoneBtn.onClick.AddListener(() =>
        {
            phonePanl.gameObject.SetActive(true);
        });
        LoginBtn.onClick.AddListener(LoginEvn);

        StartCoroutine(Login());
    }

    void Update()
    {
        sendTime -= Time.deltaTime;
        // Floors the timer at 0; the upper bound is the value itself.
        sendTime = Mathf.Clamp(sendTime, 0, sendTime);
        // Re-enables the send button once the cooldown ends, and keeps doing so every frame after.
        if (sendTime <= 0)
        {
            sendBtn.interactable = true;
            timeTxt.text = "发送验证码";
        }
        else
        {
            // "f0" rounds, so 12.6 seconds shows as 13.
            timeTxt.text = sendTime.ToString("f0");
        }
    }
    private void LoginEvn()
    {
        // Both fields must be filled. The button then stays disabled until BackLogin runs.
        if (string.IsNullOrEmpty(phoneInput.text) || string.IsNullOrEmpty(codeInput.text)) return;
        LoginBtn.interactable = false;
        NetworkRequest<LoginInfo> rt = new NetworkRequest<LoginInfo>("userapp/v1.User/mobileLogin", BackLogin, false);
        rt.AddKeyValue("mobile", phoneInput.text);
        rt.AddKeyValue("code", codeInput.text);
        NetworkMng.Instance.AddPOSTRequest(rt, this);
    }

    private void BackLogin(LoginInfo loginInfo, int code, string errMsg)
    {
        LoginBtn.interactable = true;
        // Code 0 is the failure case here; any other code counts as success.
        if (code == 0)
        {
            PopPanl.Instance.OpenPanl("登录失败:" + errMsg);
        }
        else
        {
            // The mobile number is stored encrypted like a guest account. On the next start, Login
            // checks it instead of fetching a guest account.
            PlayerPrefs.SetString("玩家账号", EncryptDES(loginInfo.mobile, "CHANGEME"));
            GameInfo.accountInfo.account = loginInfo.mobile;
            EnterMain();
        }
    }

    private void SendCode()
    {
        if (string.IsNullOrEmpty(phoneInput.text)) return;
        NetworkRequest<string> rt = new NetworkRequest<string>("userapp/v1.User/sendSms", BackCode, false);
        rt.AddKeyValue("mobile", phoneInput.text);
        NetworkMng.Instance.AddPOSTRequest(rt, this);
        sendBtn.interactable = false;
        // The cooldown starts when the code is sent, whatever the reply; BackCode only reports
        // failure.
        sendTime = 30;
    }

    private void BackCode(string data, int code, string errMsg)
    {
        if (code == 0)
        {
            PopPanl.Instance.OpenPanl("发送失败");
        }
    }

    IEnumerator Login()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("玩家账号")))
        {
            yield return StartCoroutine(Request());
            // A failed guest request leaves no account to check.
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("玩家账号"))) yield break;
        }

        // Same PlayerPrefs entry, key and IV as ExamineUpdatePanel. A value that fails to decrypt
        // is used as is.
        GameInfo.accountInfo.account = DecryptDES(PlayerPrefs.GetString("玩家账号"), "CHANGEME");
        NetworkRequest<VerifyInfo> rt = new NetworkRequest<VerifyInfo>("userapp/v1.User/checkAccount", BackVerifyInfo, true);
        NetworkMng.Instance.AddPOSTRequest(rt, this);
    }
    private void BackVerifyInfo(VerifyInfo verifyInfo, int code, string errMsg)
    {
        if (NetworkMng.CodeAnalysis(code, errMsg))
        {
            // An account the server does not accept with state 1 closes the application.
            if (verifyInfo.state != 1)
            {
                Debug.LogError("退出");
                Application.Quit();
                return;
            }


            // An account without a bound phone gets the login choices instead of entering the
            // game.
            if (verifyInfo.is_phone != 1)
            {
                NoBindingPhone();
                return;
            }

            EnterMain();
        }
    }

    /// <summary>
    /// 没有绑定手机
    /// </summary>
    void NoBindingPhone()
    {
        // The parent of the visitor button holds both login buttons.
        visitorBtn.transform.parent.gameObject.SetActive(true);
    }



    private void EnterMain()
    {
        // GameInfo.DataInit runs before "Main" is loaded, with this as its owner.
        GameInfo.DataInit(() => { UnityEngine.SceneManagement.SceneManager.LoadScene("Main");}, this);
    }

    //拿取游客账号密码
    IEnumerator Request()
    {
        using UnityWebRequest webRequest = UnityWebRequest.Get("http://games.example/userapp/v1.User/getAccount");
        webRequest.timeout = 3;

        yield return webRequest.SendWebRequest();
        // On error only a popup shows and nothing is stored. On success, only data.account of the
        // reply is kept, encrypted.
        if (!string.IsNullOrEmpty(webRequest.error))
        {
            Debug.LogError("Http访问错误:" + webRequest.error);
            PopPanl.Instance.OpenPanl("网络错误:" + webRequest.error);
        }
        else
        {
            TouristInfo info = LitJson.JsonMapper.ToObject<TouristInfo>(webRequest.downloadHandler.text);
            PlayerPrefs.SetString("玩家账号", EncryptDES(info.data.account, "CHANGEME"));
        }
    }

    //加密密码的秘钥
    private static byte[] Keys = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };


    /// <summary>
    /// 加密数据
    /// </summary>
    /// <param name="encryptString"></param>
    /// <param name="encryptKey"></param>
    /// <returns></returns>
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            // Same DES scheme as ExamineUpdatePanel.EncryptDES: key from the first 8 characters,
            // IV from Keys, Base64 output, input returned unchanged on any exception. Both classes
            // must stay identical because they share the stored account.
            byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
            byte[] rgbIV = Keys;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            System.Security.Cryptography.DESCryptoServiceProvider DCSP =
                new System.Security.Cryptography.DESCryptoServiceProvider();
            System.IO.MemoryStream mStream = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream cStream = new System.Security.Cryptography.CryptoStream(mStream,
                DCSP.CreateEncryptor(rgbKey, rgbIV), System.Security.Cryptography.CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Convert.ToBase64String(mStream.ToArray());
        }
        catch
        {
            return encryptString;
        }
    }

    /// <summary>
    /// 解密的数据
    /// </summary>
    /// <param name="decryptString"></param>
    /// <param name="decryptKey"></param>
    /// <returns></returns>
    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            // Takes the whole key string, so its UTF-8 form must be exactly 8 bytes. Invalid
            // Base64 or a failed decrypt returns the input unchanged.
            byte[] rgbKey = System.Text.Encoding.UTF8.GetBytes(decryptKey);
            byte[] rgbIV = Keys;
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            System.Security.Cryptography.DESCryptoServiceProvider DCSP =
                new System.Security.Cryptography.DESCryptoServiceProvider();
            System.IO.MemoryStream mStream = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream cStream = new System.Security.Cryptography.CryptoStream(mStream,
                DCSP.CreateDecryptor(rgbKey, rgbIV), System.Security.Cryptography.CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch
        {
            return decryptString;
        }
    }



    /// <summary>
    /// Guest-account reply read by LitJson; only data.account is used.
    /// </summary>
    private class TouristInfo
    {
        public int code;
        public string mg;
        public Temp data;

        public class Temp
        {
            public string account;
            public string pwd;
        }
    }

    /// <summary>
    /// checkAccount reply. Both state and is_phone must be 1 to enter directly.
    /// </summary>
    private class VerifyInfo
    {
        public int state;
        public int is_phone;
    }

    /// <summary>
    /// Phone-login reply; only mobile is used.
    /// </summary>
    private class LoginInfo
    {
        public int id;
        public string name;
        public string mobile;
    }
}
