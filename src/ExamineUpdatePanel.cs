/*
 * Checks for a newer build before login, then signs the player in with a stored or freshly fetched
 * guest account. Start caches the panel's UI and starts Login, which first waits for JianCha so
 * that isUpdate is settled before any account reply can arrive. When the version record is newer
 * than the running build, UpDateGame fills and shows the update panel. Login then makes sure an
 * encrypted account is in PlayerPrefs, decrypts it into GameInfo.accountInfo and posts
 * checkAccount. BackVerifyInfo leaves for "Main" through GameInfo.DataInit only when no update
 * panel was shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ExamineUpdatePanel : MonoBehaviour
{
    private string tempJson = @"{
	""url"": ""https://www.taptap.com/app/APP_ID"",
	""versions"": ""0.24"",
	""enforce_versions"": ""0.24"",
    ""enforce"": 1,
    ""diamond"": 1500,
    ""notice"":""检测到新版本""
    }";
    /// <summary>
    /// Set only by UpDateGame. While it is true, a successful account check does not leave the
    /// scene by itself.
    /// </summary>
    private bool isUpdate;
    private Button skipBtn;
    private Button updateBtn;
    private Transform Panl;
    private GameObject back;
    private Text nowV;
    private Text newV;
    private Text diamondTxt;
    private GameObject diamondPanl;
    private Text noticeTxt;
    void Start()
    {
        diamondTxt = transform.Find("Panl/钻石/Text").GetComponent<Text>();
        noticeTxt = transform.Find("Panl/Image/Text").GetComponent<Text>();
        diamondPanl = transform.Find("Panl/钻石").gameObject;
        nowV = transform.Find("Panl/当前版本/Text").GetComponent<Text>();
        newV = transform.Find("Panl/最新版本/Text").GetComponent<Text>();
        back = transform.Find("Image").gameObject;
        skipBtn = transform.Find("Panl/跳过").GetComponent<Button>();
        updateBtn = transform.Find("Panl/跟新").GetComponent<Button>();
        Panl = transform.Find("Panl");
        // Skip goes straight to "Main" without GameInfo.DataInit. UpDateGame hides this button
        // when the update is forced.
        skipBtn.onClick.AddListener(() => { UnityEngine.SceneManagement.SceneManager.LoadScene("Main"); });
        StartCoroutine(Login());
    }

    IEnumerator Login()
    {
        // Waiting here makes the version check finish, and isUpdate get its value, before
        // checkAccount is sent.
        yield return StartCoroutine(JianCha());
        // The account lives only in PlayerPrefs under "玩家账号", DES-encrypted and Base64-encoded.
        // LoginPanl reads and writes the same entry with the same key and IV.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("玩家账号")))
        {
            using UnityWebRequest webRequest = UnityWebRequest.Get("http://games.example/userapp/v1.User/getAccount");
            webRequest.timeout = 3;

            yield return webRequest.SendWebRequest();
            if (!string.IsNullOrEmpty(webRequest.error))
            {
                Debug.LogError("Http访问错误:" + webRequest.error);
                PopPanl.Instance.OpenPanl("网络错误:" + webRequest.error);
                // Ends the sign-in: nothing is stored and checkAccount is never posted.
                yield break;
            }
            else
            {
                TouristInfo info = LitJson.JsonMapper.ToObject<TouristInfo>(webRequest.downloadHandler.text);
                PlayerPrefs.SetString("玩家账号", EncryptDES(info.data.account, "CHANGEME"));
            }
        }

        // A stored value that cannot be decrypted comes back unchanged from DecryptDES, so the raw
        // PlayerPrefs text becomes the account.
        GameInfo.accountInfo.account = DecryptDES(PlayerPrefs.GetString("玩家账号"), "CHANGEME");
        NetworkRequest<VerifyInfo> rt = new NetworkRequest<VerifyInfo>("userapp/v1.User/checkAccount", BackVerifyInfo, false);
        NetworkMng.Instance.AddPOSTRequest(rt, this);
    }
    private void BackVerifyInfo(VerifyInfo verifyInfo, int code, string errMsg)
    {
        if (NetworkMng.CodeAnalysis(code, errMsg))
        {
            // Any state other than 1 stops here with a popup, and nickname is left as it was.
            if (verifyInfo.state != 1)
            {
                PopPanl.Instance.OpenPanl("账号错误");
                return;
            }
            GameInfo.accountInfo.nickname = verifyInfo.nickname;


            // With the update panel up, the player leaves only through the skip button or the
            // update link.
            if (!isUpdate)
            {
                GameInfo.DataInit(() => { UnityEngine.SceneManagement.SceneManager.LoadScene("Main"); }, this);
            }


        }
    }
    IEnumerator JianCha()
    {
        using UnityWebRequest www = UnityWebRequest.Get("http://update.example/update.txt");
        www.timeout = 4;
        yield return www.SendWebRequest();
        // A failed check shows a popup but does not stop Login, which goes on to sign in as if no
        // update existed.
        if (www.isNetworkError || www.isHttpError)
        {
            PopPanl.Instance.OpenPanl("网络错误");
        }
        else
        {
            Versions currentVersionInfo = JsonUtility.FromJson<Versions>(www.downloadHandler.text);
            // Both sides go through MyTools.ToFloat. For example, versions "0.24" against build
            // 0.23 opens the update panel, while equal versions do nothing.
            if (MyTools.ToFloat(currentVersionInfo.versions) > MyTools.ToFloat(Application.version))
            {
                UpDateGame(currentVersionInfo);
            }
        }
    }

    private void UpDateGame(Versions v)
    {
        isUpdate = true;
        nowV.text = "当前版本: <color=#ffa500ff>" + Application.version + "</color>";
        newV.text = "最新版本: <color=#ffa500ff>" + v.versions + "</color>";
        back.SetActive(true);
        Panl.gameObject.SetActive(true);
        updateBtn.onClick.AddListener(() =>
        {
            Application.OpenURL(v.url);
        }
        );
        noticeTxt.text = v.notice;
        diamondTxt.text = "X" + v.diamond;
        // For build 0.22 with versions "0.24" and enforce_versions "0.23", skip is hidden and the
        // diamond panel shown. For build 0.23 the update is optional and skip stays.
        if (MyTools.ToFloat(Application.version) < MyTools.ToFloat(v.enforce_versions))
            //强制更新
        {
            skipBtn.gameObject.SetActive(false);
            diamondPanl.SetActive(true);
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
            // The DES key is the first 8 characters of encryptKey, so the key needs at least 8
            // characters; the IV is Keys. FlushFinalBlock writes the padded last block before the
            // bytes are Base64-encoded. Any exception, such as a short key or null input, returns
            // the input unchanged, so the stored value may be plaintext.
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
            // Reverses EncryptDES but takes the whole decryptKey, so its UTF-8 form must be
            // exactly 8 bytes. Text that is not valid Base64, or that fails to decrypt, is
            // returned unchanged instead of throwing.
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
    /// Guest-account reply, filled by LitJson by field name. Only data.account is used.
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
    /// Version record read with JsonUtility. versions and enforce_versions are compared as numbers
    /// through MyTools.ToFloat.
    /// </summary>
    private class Versions
    {
        public string url;
        public string versions = "0", enforce_versions, notice = "";
        public int diamond;
    }

    /// <summary>
    /// checkAccount reply. State 1 is the only value treated as a valid account.
    /// </summary>
    private class VerifyInfo
    {
        public string nickname;
        public int state;
        public int is_phone;
    }
}
