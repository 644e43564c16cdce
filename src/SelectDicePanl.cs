/*
 * Runs the dice lineup screen: three preset teams chosen by toggles, the team's slot images, and
 * grids of owned and unowned dice that are rebuilt from fresh data each time the panel is enabled.
 * StartUseDice enters a replace mode that shows the shade and skeleton effects. Clicking a slot
 * button then puts the chosen dice id into that slot, saves the team and leaves the mode. Outside
 * that mode, the same slot buttons open the detail popup. Awake wires the popup and buttons, loads
 * the stored teams and selects team 0, then hides the replace mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class SelectDicePanl : MonoBehaviour
{
    /// <summary>
    /// 展示面板
    /// </summary>
    public PopDiceDetails dicePop;
    /// <summary>
    /// 选择队伍编号 Toggle
    /// </summary>
    public Toggle[] TeamTog;
    public Image[] DiceTeamImg;
    /// <summary>
    /// 骰子队伍
    /// </summary>
    private int[][] DiceTeam = new int[3][];
    /// <summary>
    /// 当前索引
    /// </summary>
    private int[] NowTeam;
    /// <summary>
    /// These skeletons, together with backSkeleton, are visible only in replace mode.
    /// </summary>
    public SkeletonGraphic[] skeletonGraphics;
    public SkeletonGraphic backSkeleton;
    /// <summary>
    /// Tracks every instantiated cell so that OnEnable can destroy them before the list is rebuilt.
    /// </summary>
    private List<GameObject> cells = new List<GameObject>();
    /// <summary>
    /// Dice模板
    /// </summary>
    public GameObject DiceCell;
    /// <summary>
    /// 替换按钮
    /// </summary>
    public Button[] UseDiceBtn;
    /// <summary>
    /// 属性文本
    /// </summary>
    public Text BaoJiShangHai;
    public Text YiHuoDe;
    /// <summary>
    /// 已获得骰子
    /// </summary>
    public Transform HaveDiceGrid;
    /// <summary>
    /// 未获得骰子
    /// </summary>
    public Transform NotGetDiceGrid;
    /// <summary>
    /// 跟随菜单
    /// </summary>
    public FollowDiceMenu FollowMenu;
    /// <summary>
    /// 选择阴影
    /// </summary>
    public GameObject SelectShade;
    /// <summary>
    /// 退出选择按钮
    /// </summary>
    public Button CloseSelectBtn;

    /// <summary>
    /// 用于替换的骰子的ID
    /// </summary>
    private int useID;
    /// <summary>
    /// 当前选择的队伍
    /// </summary>
    public static int indexTeam;
    private void Awake()
    {
        dicePop.selectDicePanl = this;
        CloseSelectBtn.onClick.AddListener(()=> CloseSelect());
        Init();
        CloseSelect();
    }
    private void OnEnable()
    {
        // The data arrives through a callback, so the old cells are cleared right away and new
        // ones are only built once DiceInfoBack runs.
        GameInfo.cacheData.RefreshDiceInfo(DiceInfoBack);//进来重新请求下数据
        foreach (var cellInfo in cells)
        {
            cellInfo.SetActive(false);
            // Hiding first keeps the cell from showing for the rest of the frame, because Unity's
            // Destroy only takes effect at the end of the frame.
            Destroy(cellInfo);
        }
        cells.Clear();
    }
    private void DiceInfoBack()
    {
        // Unity's overloaded bool check is false once this object has been destroyed, so a late
        // callback does nothing.
        if (this)
        {
            SetUI();
            CreateDiceList();
        }
    }
    private void SetUI()
    {
        BaoJiShangHai.text = $"暴击伤害：{GameInfo.StrikeHarm}%";
        YiHuoDe.text = $"已获得：<color=#ffa500ff>{GameInfo.cacheData.OwnDiceNum}/{GameInfo.cacheData.DiceSum}</color>";
    }
    private void CreateDiceList()
    {
        foreach (var item in GameInfo.cacheData.allDiceInfo)
        {
            // Entries with is_have 0 go to the unowned grid; all others go to the owned grid.
            if (item.is_have == 0)
            {
                CreateOwnDice(item, false);
            }
            else
            {
                CreateOwnDice(item);
            }
        }
    }
    /// <summary>
    /// 生成已经拥有的骰子
    /// </summary>
    private void CreateOwnDice(DiceInfoForNetwork info, bool isGet = true)
    {
        // A dice whose block_number IsHaveDice rejects gets no cell in either grid.
        if (DiceInfoMng.IsHaveDice(info.block_number))
        {
            GameObject dice = Instantiate(DiceCell);
            NotGetDiceCell cell = dice.GetComponent<NotGetDiceCell>();
            if (isGet) 
                dice.transform.SetParent(HaveDiceGrid, false);
            else 
                dice.transform.SetParent(NotGetDiceGrid, false);
            cell.SetDice(info,FollowMenu,this);
            cells.Add(dice);
        }
    }
    public void StartUseDice(int id)
    {
        useID = id;
        SelectShade.SetActive(true);
        foreach (var btn in UseDiceBtn)
        {
            // CloseSelect does not reset interactable. The mode is told apart in ReplaceTeam by
            // whether backSkeleton is active.
            btn.interactable = true;
        }
        foreach (var skeleton in skeletonGraphics)
        {
            skeleton.gameObject.SetActive(true);
        }
        backSkeleton.gameObject.SetActive(true);
    }
    /// <summary>
    /// 退出骰子选择替换
    /// </summary>
    public void CloseSelect()
    {
        SelectShade.SetActive(false);
        foreach (var skeleton in skeletonGraphics)
        {
            skeleton.gameObject.SetActive(false);
        }
        backSkeleton.gameObject.SetActive(false);
        FollowMenu.CloseMenu();
    }
    /// <summary>
    /// 队伍索引初始化
    /// </summary>
    private void Init()
    {
        DiceTeam = ConfigMng.GetDiceItems();
        AddTeamTogEvn();
        AddReplaceEvent();
    }
    /// <summary>
    /// 注册骰子替换骰子按钮事件
    /// </summary>
    private void AddReplaceEvent()
    {
        for (int i = 0; i < UseDiceBtn.Length; i++)
        {
            // The copy gives each lambda its own index instead of sharing the loop variable.
            int index = i;
            UseDiceBtn[i].onClick.AddListener(()=> ReplaceTeam(index));
        }    
    }
    /// <summary>
    /// 骰子替换
    /// </summary>
    /// <param name="index"></param>
    private void ReplaceTeam(int index)
    {
        if (backSkeleton.gameObject.activeSelf)
        {
            CloseSelect();
            // If the dice is already in the team, the two slots swap. For example, with [5,7,9],
            // useID 9 and index 0, the team becomes [9,7,5].
            for (int i = 0; i < NowTeam.Length; i++)
            {
                if (useID == NowTeam[i])
                {
                    NowTeam[i] = NowTeam[index];
                    NowTeam[index] = useID;
                    SetTeam();
                    return;
                }
            }
            // If the dice is not in the team, it overwrites the slot. For example, with [5,7,9],
            // useID 11 and index 1, the team becomes [5,11,9].
            NowTeam[index] = useID;
            SetTeam();
        }
        else
        {
            dicePop.OpenPanl(NowTeam[index]);
        }
    }
    /// <summary>
    /// 队伍切换事件
    /// </summary>
    private void AddTeamTogEvn()
    {
        TeamTog[0].onValueChanged.AddListener(delegate(bool isOn) { ChangeTeam(isOn, 0); } );
        TeamTog[1].onValueChanged.AddListener(delegate(bool isOn) { ChangeTeam(isOn, 1); } );
        TeamTog[2].onValueChanged.AddListener(delegate(bool isOn) { ChangeTeam(isOn, 2); } );
        // Switching this on fires ChangeTeam(true, 0), loading team 0 on startup; a toggle already
        // on fires nothing, so ChangeTeam is then called directly.
        if (TeamTog[0].isOn) ChangeTeam(true, 0);
        else TeamTog[0].isOn = true;
    }
    /// <summary>
    /// 改变队伍
    /// </summary>
    /// <param name="isOn"></param>
    /// <param name="index"></param>
    private void ChangeTeam(bool isOn, int index)
    {
        if (isOn)
        {
            indexTeam = index;
            // NowTeam is the same array object as the row, so ReplaceTeam's edits change DiceTeam
            // in place.
            NowTeam = DiceTeam[index];
            SetTeam();
        }
    }
    private void SetTeam()
    {
        GameInfo.DiceTeam = NowTeam;
        // NowTeam must have at least DiceTeamImg.Length entries.
        for (int i = 0; i < DiceTeamImg.Length; i++)
        {
            var dice = DiceInfoMng.GetDiceInfo(NowTeam[i]);
            DiceTeamImg[i].sprite = dice.GetDiceSprite();
        }
        // Saves the edited team under the currently selected team number.
        ConfigMng.SetTeamDate(NowTeam, indexTeam);
    }
}
