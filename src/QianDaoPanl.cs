/*
 * Runs a daily claim panel with two modes. During the first ten days after a start date kept in
 * PlayerPrefs, it fills the ShouCi panel. After that, it fills a repeating seven-slot XunHuan
 * panel. Its state lives in two PlayerPrefs keys, the start date and the claimed-date list, and
 * QianDaoBtn appends to that list. Each mode sets every QianDaoBtn's state and then whitens its
 * final-reward image when its condition holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class QianDaoPanl : MonoBehaviour
{
    GameObject Panl;
    GameObject XunHuanPanl;
    GameObject ShouCiPanl;
    QianDaoBtn[] qianDaoBtns;
    Image ShouCiFinal;
    Image XunHuanFinal;
    void Awake()
    {
        ShouCiFinal = transform.Find("签到面板/首次签到/签到按钮/最终奖励").GetComponent<Image>();
        XunHuanFinal = transform.Find("签到面板/循环签到/签到按钮/最终奖励").GetComponent<Image>();
        // Both final-reward images stay black until ShouCiJiangLi or DaKaiZuiHouJiangLi turns them
        // white.
        ShouCiFinal.color = Color.black;
        XunHuanFinal.color = Color.black;
    }
    void Start()
    {
        OpenPanl(true);
    }
    /// <summary>
    /// 打开面板
    /// </summary>
    public void OpenPanl()
    {
        // Passing false makes the panel show even if a claim was made today.
        OpenPanl(false);
    }
    void OpenPanl(bool isAuto = false)
    {
        // These lookups run before any early return, so ClosePanl can use them after the first
        // open.
        Panl = transform.Find("签到面板").gameObject;
        XunHuanPanl = Panl.transform.Find("循环签到").gameObject;
        ShouCiPanl = Panl.transform.Find("首次签到").gameObject;
        if (!PlayerPrefs.HasKey("起始日期"))
        {
            // The start date is stored as midnight of the first open and anchors both modes.
            PlayerPrefs.SetString("起始日期", new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day).ToString());
        }
        if (!PlayerPrefs.HasKey("签到日期合集"))
        {
            PlayerPrefs.SetString("签到日期合集", "");
        }
        string[] Strs = MyTools.GetNonEmptyParameter(PlayerPrefs.GetString("签到日期合集"));
        if (Strs.Length > 0 & isAuto)
        {
            DateTime Last = DateTime.Parse(Strs[Strs.Length - 1]);
            // For example, a claim stamped today at 00:00, checked at 15:00, gives Days 0 and
            // skips the auto-open. At 09:00 the next day the gap is 33 hours, which gives Days 1,
            // so the panel shows.
            if ((DateTime.Now - Last).Days <= 0)
            {
                return;
            }
        }
        Panl.SetActive(true);
        DateTime start = DateTime.Parse(PlayerPrefs.GetString("起始日期"));
        TimeSpan span = (DateTime.Now - start);
        // For example, a start 12 days ago gives 12 > 10 and picks cycle mode, while day 10 still
        // uses the first mode.
        if (span.Days > 10)
        {
            XuHuanQianDao();
        }
        else
        {
            ShouCiQianDao();
        }
    }
    void ShouCiQianDao()
    {
        ShouCiPanl.SetActive(true);
        qianDaoBtns = ShouCiPanl.GetComponentsInChildren<QianDaoBtn>();

        // One slot per stored date is marked claimed, in order and capped at the slot count.
        int YiLingQu = MyTools.GetNonEmptyParameter(PlayerPrefs.GetString("签到日期合集")).Length;

        int i = 0;
        for (; i < YiLingQu && i < qianDaoBtns.Length; i++)
        {
            qianDaoBtns[i].SetBtn(QianDaoBtn.EState.YiLingQu, this);
        }
        string[] str = MyTools.GetNonEmptyParameter(PlayerPrefs.GetString("签到日期合集"));

        bool notSignedToday = true;
        foreach (var item in str)
        {
            DateTime date = DateTime.Parse(item);
            // A midnight-stamped date less than 24 hours old is today's.
            if ((DateTime.Now - date).Days == 0)
            {

                notSignedToday = false;
                break;
            }
        }
        // The slot after the claimed ones becomes claimable only if nothing was claimed today.
        if (notSignedToday && i < qianDaoBtns.Length)
        {
            qianDaoBtns[i].SetBtn(QianDaoBtn.EState.LingQu, this);
            i++;
        }
        for (; i < qianDaoBtns.Length; i++)
        {
            qianDaoBtns[i].SetBtn(QianDaoBtn.EState.Wait, this);
        }
        ShouCiJiangLi();
    }

    public void ClosePanl()
    {
        Panl.SetActive(false);
        ShouCiPanl.SetActive(false);
        XunHuanPanl.SetActive(false);
    }

    void XuHuanQianDao()
    {
        XunHuanPanl.SetActive(true);
        qianDaoBtns = XunHuanPanl.GetComponentsInChildren<QianDaoBtn>();
        //得到从未开始领取到现在的天数

        DateTime Date = DateTime.Parse(PlayerPrefs.GetString("起始日期"));
        // Cycle days count from ten days after the start date.
        TimeSpan ten = new TimeSpan(10, 0, 0, 0);
        Date += ten;
        TimeSpan s = (DateTime.Now - Date);
        //把Days 转换成 0-6
        int 天数 = s.Days;
        // For example, 17 days into the cycle gives 17 % 7 = 3, so slot 3 is today.
        天数 %= 7;

        // Later SetBtn calls overwrite earlier ones: every slot starts as BuQian, later slots
        // become Wait, today's becomes LingQu, and past claims become YiLingQu.
        for (int i = 0; i < qianDaoBtns.Length; i++)
        {
            qianDaoBtns[i].SetBtn(QianDaoBtn.EState.BuQian, this);
        }
        // Indexes up to 6 require at least seven QianDaoBtn children.
        for (int i = 天数 + 1; i < 7; i++)
        {
            qianDaoBtns[i].SetBtn(QianDaoBtn.EState.Wait, this);
        }
        qianDaoBtns[天数].SetBtn(QianDaoBtn.EState.LingQu, this);
        string[] str = MyTools.GetNonEmptyParameter(PlayerPrefs.GetString("签到日期合集"));
        foreach (var item in str)
        {
            // A claim from today passes with sp.Days 0 and marks today's slot YiLingQu.
            if (DateTime.Now > DateTime.Parse(item))
            {
                TimeSpan sp = DateTime.Now - DateTime.Parse(item);
                // A claim made sp.Days days ago is marked on its day's slot, 天数 - sp.Days, when it
                // falls in the current cycle.
                if (sp.Days <= 天数)
                {
                    qianDaoBtns[天数 - sp.Days].SetBtn(QianDaoBtn.EState.YiLingQu, this);
                }
            }
        }
        DaKaiZuiHouJiangLi();
    }
    void ShouCiJiangLi()
    {
        // Whitens the first-mode final reward once at least seven dates are stored.
        if (MyTools.GetNonEmptyParameter(PlayerPrefs.GetString("签到日期合集")).Length >= 7)
        {
            ShouCiFinal.color = Color.white;
        }
    }

    void DaKaiZuiHouJiangLi()
    {
        string[] str = MyTools.GetNonEmptyParameter(PlayerPrefs.GetString("签到日期合集"));
        // Matching is done on ToString text of midnight dates, the same form QianDaoBtn.BtnEvn
        // writes.
        DateTime date = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        List<string> list = new List<string>(str);
        // Checks today and the six days before it, the seven dates a claim keeps at most.
        for (int i = 0; i < 7; i++)
        {
            DateTime targetDate = date - new TimeSpan(i, 0, 0, 0);
            if (!list.Contains(targetDate.ToString()))
            {
                return;
            }
        }
        // Reached only when all seven days are present in the list.
        XunHuanFinal.color = Color.white;
    }

}
