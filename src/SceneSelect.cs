/*
 * Runs the level-select screen. Start looks up its child controls, works out how many pages of 16
 * levels the configuration needs, wires the page, back and start buttons, and asks the server how
 * many levels the player has cleared. When the reply arrives, BackInfo stores that count in
 * GameInfo.MaxCustoms and builds 16 reusable toggles and one dot per page, then ShowBtn fills the
 * current page. Levels up to the cleared count are unlocked and the rest show a lock. Switching a
 * toggle on sets GameInfo.SceneIndex and previews that level's award, which the start button then
 * plays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class SceneSelect : MonoBehaviour
{
    private int btnMaxNum =16;
    private List<Toggle> buttons = new List<Toggle>();
    private List<Image> points = new List<Image>();
    public Color highlight;
    public Color normal;
    private Toggle initTog;
    private Image pointPage;
    private int pageNum = 0;
    private int pageIndex = 0;
    private SceneData[] sceneDatas;
    private Button previousPageBtn;//上一页按钮
    private Button nextPageBtn;//下一页按钮
    private Button startBtn;
    private Button backBtn;
    private Transform awardList;
    private Text hintTxt;//在选关界面抬头的文本显示

    void Start()
    {
        startBtn = transform.Find("开始").GetComponent<Button>();
        hintTxt = transform.Find("标题/Text").GetComponent<Text>();
        awardList = transform.Find("奖励预览/奖励列表");
        backBtn = transform.Find("返回").GetComponent<Button>();

        initTog = transform.Find("关卡/Toggle").GetComponent<Toggle>();
        pointPage = transform.Find("点/Image").GetComponent<Image>();
        // The template dot counts as the first page's dot, which is why CreatPoint adds one fewer
        // than pageNum.
        points.Add(pointPage);


        sceneDatas = GameInfo.SceneList.sceneDatass;

        // Rounds up: 35 levels give 35 / 16 = 2 with remainder 3, so 3 pages.
        pageNum = sceneDatas.Length / btnMaxNum;
        if (sceneDatas.Length % btnMaxNum != 0)
        {
            pageNum++;
        }

        previousPageBtn = transform.Find("上一页").GetComponent<Button>();
        nextPageBtn = transform.Find("下一页").GetComponent<Button>();
        previousPageBtn.onClick.AddListener(OnPreviousPageBtnDown);
        nextPageBtn.onClick.AddListener(OnNextPageBtnDown);
        backBtn.onClick.AddListener(delegate
        {
            SceneManager.LoadScene("Main");
        });
        startBtn.onClick.AddListener(delegate
        {
            SceneManager.LoadScene("防守");
        });
        GetStateInfo();
       
    }

    private void GetStateInfo()
    {
        NetworkRequest<object> request = new NetworkRequest<object>("userapp/v1.Currency/getUserClearance", BackInfo, true);
        NetworkMng.Instance.AddPOSTRequest<object>(request, this);
        
    }

    private void BackInfo(object data, int code, string errMsg)
    {
        if (NetworkMng.CodeAnalysis(code, errMsg))
        {
            int level = 0;//玩家通关数
            // The count may arrive as a string or as an int, and both are read into the same
            // value.
            if (data is string)
            {
                level = MyTools.ToInt((string)data);
            }
            else
            {
                level =(int)data;
            }
           
            // Stored before the buttons are drawn, because ShowBtn and the Award getter both read
            // it.
            GameInfo.MaxCustoms = level;
            hintTxt.text = $"当前关卡: {level}/{sceneDatas.Length}";
            CreatBtn();
            CreatPoint();
            ShowBtn();
        }
    }
    private void OnNextPageBtnDown()  //点击下一页
    {
        // The buttons are built when the server's reply arrives; until then there is no page to show.
        if (pageIndex + 1 >= pageNum || buttons.Count == 0)    //最大页数
        {
            return;
        }
        pageIndex++;
        ShowBtn();
    }
    private void OnPreviousPageBtnDown()  //点击上一页
    {
        if (pageIndex - 1 < 0)    //最小页数
        {
            return;
        }
        pageIndex--;
        ShowBtn();
    }
    private void CreatPoint()  //创建小圆点
    {
        // Starts at 1 because the template dot already stands for page 0.
        for (int i = 1; i < pageNum; i++)
        {
            Image point = Instantiate(pointPage);
            point.transform.SetParent(pointPage.transform.parent, false);
            points.Add(point);
        }
    }
    private void CreatBtn()  //创建按钮
    {
        // The same 16 toggles serve every page; only their labels, lock state and visibility
        // change.
        for (int i = 0; i < btnMaxNum; i++)
        {
            Toggle btn = Instantiate(initTog);
            btn.transform.SetParent(initTog.transform.parent, false);
            buttons.Add(btn);
        }
        AddEvent();
    }
    private void AddEvent()  //添加按钮事件
    {
        for (int i = 0; i < btnMaxNum; i++)   //给每一个按钮添加事件
        {
            // Copied into a fresh local so each listener keeps its own slot number instead of
            // sharing the loop variable.
            int index = i;      //索引
            buttons[i].onValueChanged.AddListener(delegate (bool isOn) { SetInfo(isOn, index); });
        }
    }
    private void ShowBtn()  //按钮显示
    {
        foreach (Toggle btn in buttons)
        {
            btn.gameObject.SetActive(false);
            // Turning each toggle off fires SetInfo with false, which does nothing, so the award
            // preview stays until a new toggle is turned on.
            btn.isOn = false;
        }
        for (int j = 0; j < points.Count; j++)  //根据当前页数和btnMaxNum计算每页 开始按钮 结束按钮
        {
            if (j == pageIndex)
            {
                points[j].color = highlight;
            }
            else
            {
                points[j].color = normal;
            }
        }
        int indexStart = btnMaxNum * pageIndex;
        int indexEnd = btnMaxNum * pageIndex + btnMaxNum;
        int ind = 0;
        int i = indexStart;
        // Unlocks indices up to and including MaxCustoms, which covers the cleared levels plus the
        // next one; with MaxCustoms 3 on page 0, labels 1 to 4 are open and 5 to 16 are locked.
        for (; i < indexEnd && i < sceneDatas.Length; i++) //打开能显示的按钮
        {
            if (i > GameInfo.MaxCustoms) break;
            SetToggle(buttons[ind], true);
            buttons[ind].gameObject.SetActive(true);
            buttons[ind].transform.Find("Label").GetComponent<Text>().text = (i + 1).ToString();
            ind++;
        }
        // Continues from where the unlock loop broke off, locking the remaining levels on the
        // page.
        for (; i < indexEnd && i < sceneDatas.Length; i++) //打开能显示的按钮
        {
            SetToggle(buttons[ind], false);
            buttons[ind].gameObject.SetActive(true);
            buttons[ind].transform.Find("Label").GetComponent<Text>().text = (i + 1).ToString();
            ind++;
        }
        // Hides the slots beyond the last level, so a final page with 3 levels shows 3 toggles.
        for (; i < indexEnd; i++)
        {
            buttons[ind].gameObject.SetActive(false);////层数范围外的按钮关闭,把索引值作为下标，从数组中取出对应的按钮，将其关闭
            ind++;
        }
        // Selecting the first slot fires SetInfo, so opening a page also selects its first level
        // and shows its award.
        if (buttons[0].interactable)
            buttons[0].isOn = true;

    }
    private void SetInfo(bool isOn, int index)  //给点击的关卡设置奖励内容
    {
        if (isOn)
        {
            // Turns a page slot into a level index; slot 2 on page 1 gives 16 * 1 + 2 = 18.
            GameInfo.SceneIndex = btnMaxNum * pageIndex + index;   //把索引值赋予给GameInfo，在主界面显示的时候，可以根据索引值来取得地图名称
            //显示奖励信息
            ShowAward(GameInfo.Award);   

        }
    }
    private void ShowAward(AwardInfo award)
    {
        Transform obj;
        obj = awardList.Find("方块碎片");
        // The dice row appears only when both a count and a dice ID are set; every other row needs
        // only its own value to be nonzero.
        if (award.diceNumber!=0 && award.diceID != 0)
        {
            obj.gameObject.SetActive(true);
            // Takes the second Image found under the row, and the sprite may be null when the dice
            // ID is unknown.
            obj.GetComponentsInChildren<Image>()[1].sprite = DiceInfoMng.GetDiceInfo(award.diceID)?.GetDiceSprite();
            obj.GetComponentInChildren<Text>().text ="x" +(award.diceNumber);
        }
        else
        {
            obj.gameObject.SetActive(false);
        }
        obj = awardList.Find("钻石");
        if (award.diamond != 0)
        {
            obj.gameObject.SetActive(true);
            obj.GetComponentInChildren<Text>().text = "x" + award.diamond;
        }
        else
        {
            obj.gameObject.SetActive(false);
        }
        obj = awardList.Find("金币");
        if (award.glod != 0)
        {
            obj.gameObject.SetActive(true);
            obj.GetComponentInChildren<Text>().text = "x" + award.glod;
        }
        else
        {
            obj.gameObject.SetActive(false);
        }
        obj = awardList.Find("宝箱碎片");
        if (award.boxDebris!=0)
        {
            obj.gameObject.SetActive(true);
            obj.GetComponentInChildren<Text>().text = "x" + award.boxDebris;
        }
        else
        {
            obj.gameObject.SetActive(false);
        }
        obj = awardList.Find("宝箱");
        if (award.boxID!=0)
        {
            obj.gameObject.SetActive(true);
        }
        else
        {
            obj.gameObject.SetActive(false);
        }
    }
    private void SetToggle(Toggle toggle, bool noLock)
    {
        // A locked toggle cannot be clicked and shows its lock child; an unlocked one hides it.
        toggle.interactable = noLock;
        if (noLock)
        {
            toggle.transform.Find("锁").gameObject.SetActive(false);
        }
        else
        {
            toggle.transform.Find("锁").gameObject.SetActive(true);
        }
    }
}
