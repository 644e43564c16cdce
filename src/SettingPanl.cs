/*
 * A settings window whose music and sound toggles are stored in PlayerPrefs and mirrored to the
 * static flags BgmOpen and effectOpne. A stored 0 means on and -1 means off, so a missing key
 * reads as on. Start restores the saved state, and the phone button opens the nested login panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SettingPanl : MonoBehaviour
{
    /// <summary>
    /// Instance is set in Awake, but Panl is assigned in Start, so OpenPanl and ClosePanl need
    /// Start to have run.
    /// </summary>
    public static SettingPanl Instance;
    private GameObject Panl;
    private Toggle BGMtg, effect;
    private Button CloseBtn,phoneLoginBtn;
    private Transform loginPanl;
    public static bool BgmOpen = true;
    public static bool effectOpne = true;
    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        Panl = transform.Find("Image").gameObject;
        BGMtg = transform.Find("Image/BGM").GetComponent<Toggle>();
        effect = transform.Find("Image/音效").GetComponent<Toggle>();
        CloseBtn = transform.Find("Image/关闭").GetComponent<Button>();
        phoneLoginBtn = transform.Find("Image/手机号").GetComponent<Button>();
        loginPanl = transform.Find("Image/手机登录");
        BGMtg.onValueChanged.AddListener(BGNSet);
        effect.onValueChanged.AddListener(EffectSet);
        CloseBtn.onClick.AddListener(ClosePanl);
        phoneLoginBtn.onClick.AddListener(LoginEvn);

        // The listeners are attached before this point, so switching a toggle off here also runs
        // BGNSet or EffectSet, which updates its label and static flag. If the toggle is already
        // off in the scene, no change event fires.
        int bgm = PlayerPrefs.GetInt("BGM");
        if (bgm != 0)
        {
            BGMtg.isOn = false;
        }
        int effectState = PlayerPrefs.GetInt("音效");
        if (effectState != 0)
        {
            this.effect.isOn = false;
        }
    }

    private void LoginEvn()
    {
        loginPanl.gameObject.SetActive(true);
    }

    public void OpenPanl()
    {
        Panl.SetActive(true);
        AudioMng.Instance?.PlayWindowClick();
    }

    public void ClosePanl()
    {
        Panl.SetActive(false);
        AudioMng.Instance?.PlayWindowClick();
    }
    private void EffectSet(bool isOn)
    {
        if (isOn)
        {
            effect.GetComponentInChildren<Text>(true).text = "开启";
            PlayerPrefs.SetInt("音效", 0);
        }
        else
        {
            effect.GetComponentInChildren<Text>(true).text = "关闭";
            // -1 marks off; Start reads back any nonzero value as off.
            PlayerPrefs.SetInt("音效", -1);
        }
        effectOpne = isOn;
    }
    private void BGNSet(bool isOn)
    {
        if (isOn)
        {
            BGMtg.GetComponentInChildren<Text>(true).text = "开启";
            PlayerPrefs.SetInt("BGM", 0);
        }
        else
        {
            BGMtg.GetComponentInChildren<Text>(true).text = "关闭";
            PlayerPrefs.SetInt("BGM", -1);
        }
        BgmOpen = isOn;
    }
}
