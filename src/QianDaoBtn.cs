/*
 * Drives one day slot of QianDaoPanl. SetBtn shows exactly one of four child objects, which Awake
 * finds by name. Clicking the LingQu child runs BtnEvn, which broadcasts an event chosen by
 * eBtnType, appends today's date to the PlayerPrefs date list, keeps the newest seven entries and
 * closes the owning panel. SetBtn must run before any click, since it supplies qianDaoPanl.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QianDaoBtn : MonoBehaviour
{
    public EBtnType eBtnType;
    public int Value;
    QianDaoPanl qianDaoPanl;
    Button LingQu;
    Button BuQan;
    GameObject DaiLingQuTxt;
    GameObject LingQuWanBi;
    void Awake()
    {
        // Each named child must exist, or Find returns null and Awake throws a
        // NullReferenceException.
        LingQu = transform.Find("领取").GetComponent<Button>();
        BuQan = transform.Find("补签").GetComponent<Button>();
        DaiLingQuTxt = transform.Find("待领取").gameObject;
        LingQuWanBi = transform.Find("领取完毕").gameObject;
        // Every child stays hidden until SetBtn picks a state.
        CloseAll();
        // Only the LingQu child gets a click handler here.
        LingQu.onClick.AddListener(BtnEvn);
    }
    void CloseAll()
    {
        LingQu.gameObject.SetActive(false);
        BuQan.gameObject.SetActive(false);
        DaiLingQuTxt.SetActive(false);
        LingQuWanBi.SetActive(false);
    }
    public void SetBtn(EState eState, QianDaoPanl qianDaoPanl)
    {
        this.qianDaoPanl = qianDaoPanl;
        // Hiding everything first leaves exactly one child visible after the switch.
        CloseAll();
        switch (eState)
        {
            case EState.Wait:
                DaiLingQuTxt.SetActive(true);
                break;
            case EState.LingQu:
                LingQu.gameObject.SetActive(true);
                break;
            case EState.BuQian:
                BuQan.gameObject.SetActive(true);
                break;
            case EState.YiLingQu:
                LingQuWanBi.SetActive(true);
                break;
            default:
                Debug.LogError("设置状态错误");
                break;
        }

    }

    public void BtnEvn()
    {
        switch (eBtnType)
        {
            case EBtnType.JingBi:
                EventCenter.Broadcast(EventType.金币不足);
                break;
            case EBtnType.ZuanShi:
                EventCenter.Broadcast(EventType.金币不足);
                break;
            case EBtnType.Box:

                break;
            default:
                Debug.LogError("设置状态错误");
                break;
        }
        string 合集 = PlayerPrefs.GetString("签到日期合集");
        // The time is cut to midnight, so its ToString text matches the dates QianDaoPanl parses
        // and searches for.
        DateTime date = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        合集 = MyTools.AddParameter(合集, date.ToString());

        string[] strs = MyTools.GetParameter(合集);
        // Drops the oldest entry once the list grows past seven. For example, eight entries are
        // rebuilt from index 1, leaving the newest seven.
        if (strs.Length > 7)
        {
            合集 = "";
            for (int i = 1; i < strs.Length; i++)
            {
                合集 = MyTools.AddParameter(合集, strs[i]);
            }
        }
        PlayerPrefs.SetString("签到日期合集", 合集);
        // Closing hides every panel; the next OpenPanl rebuilds the slot states.
        qianDaoPanl.ClosePanl();
    }
    public enum EBtnType
    {
        Box,
        JingBi,
        ZuanShi,
        YiLingQu
    }
    /// <summary>
    /// Each state maps to one child object in SetBtn.
    /// </summary>
    public enum EState
    {
        Wait,
        LingQu,
        BuQian,
        YiLingQu
    }
}
