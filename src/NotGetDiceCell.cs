/*
 * One dice cell in the selection grid: shows the die's icon, marks owned dice and keeps their
 * fragment progress current. SetDice must follow Awake to supply the network record. Owned dice
 * then fetch their details, while unowned ones get the HeiBai material and no progress bar. The
 * fragment-change event reuses the same reply handler, so the bar updates without a request. The
 * toggle opens or closes the shared FollowDiceMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotGetDiceCell : MonoBehaviour
{
    public Material HeiBai;
    private SelectDicePanl selectDicePanl;
    private Toggle toggle;
    private Image DiceImg, BackImage;
    private FollowDiceMenu followDiceMenu;
    private PiecesProgress piecesProgress;
    private DiceInfoForNetwork info;

    private void Awake()
    {
        Init();
        // Paired with the removal in OnDestroy, so a destroyed cell stops receiving the event.
        EventCenter.AddListener<int, PopDiceDetails.UpInfo>(EventType.碎片改变, OnDiceChange);
        BackImage = GetComponent<Image>();
    }
    private void OnDestroy()
    {
        EventCenter.RemoveListener<int, PopDiceDetails.UpInfo>(EventType.碎片改变, OnDiceChange);
        // Drops this cell's pending requests so no reply arrives after it is gone.
        NetworkMng.Instance.RemoveAllRequestAtObj(this);
    }
    private void OnDiceChange(int obj, PopDiceDetails.UpInfo upInfo)
    {
        // Only the cell whose die matches the event's block number reacts.
        if (obj == info.block_number)
        {
            //更新UI
            SingleDiceInfo temp = new SingleDiceInfo();
            temp.debris_num = upInfo.debris_num;
            temp.expend_gold = upInfo.expend_gold;
            temp.expend_debris = upInfo.expend_debris;
            temp.upgrade_state = upInfo.is_have;
            // Passing code 1 makes DiceInfoBack treat the event data as a successful reply.
            DiceInfoBack(temp, 1, "");
        }
    }
    /// <summary>
    /// 领取骰子数据
    /// </summary>
    private void GetDiceInfo()
    {
        // The toggle stays locked until DiceInfoBack runs, whatever the outcome.
        toggle.interactable = false;
        NetworkRequest<SingleDiceInfo> networkRequest = new NetworkRequest<SingleDiceInfo>("userapp/v1.User_block/getUserBlockOnes",
      DiceInfoBack, false);
        networkRequest.AddKeyValue("block_id", info.block_id);
        
        NetworkMng.Instance.AddPOSTRequest(networkRequest, this);
    }

    private void DiceInfoBack(SingleDiceInfo diceInfo, int code, string errMsg)
    {
        if (code == 1)
        {
            piecesProgress.Show(diceInfo);
        }
        // A failed request leaves the cell selectable too.
        toggle.interactable = true;
    }

    /// <summary>
    /// 设置骰子面板信息
    /// </summary>
    /// <param name="info">骰子网路数据结构</param>
    /// <param name="menu">菜单实例</param>
    /// <param name="selectDicePanl">骰子父级面板</param>
    public void SetDice(DiceInfoForNetwork info, FollowDiceMenu menu, SelectDicePanl selectDicePanl)
    {
        DiceInfo temp = DiceInfoMng.GetDiceInfo(info.block_number);
        if (temp != null)
        {
            // Legend dice get the effect prefab from Resources, placed at local position (0, 27.6)
            // in the cell.
            if (temp.rarity == DiceDasics.Equality.legend)
            {
                Transform tran = Instantiate(Resources.Load<Transform>("骰子/史诗特效"));
                tran.SetParent(transform, false);
                tran.localPosition = new Vector2(0, 27.6f);
            }
        }
        this.info = info;
        this.selectDicePanl = selectDicePanl;
        followDiceMenu = menu;
        DiceImg.sprite = DiceInfoMng.GetDiceInfo(info.block_number).GetDiceSprite();
        // Owned dice fetch their fragment data and get a half-transparent background. They return
        // early, so the HeiBai material is never applied to them.
        if (info.is_have != 0)
        {
            GetDiceInfo();
            Color tempColor = BackImage.color;
            tempColor.a = 0.5f;
            BackImage.color = tempColor;
            return;
        }
        else
        {
            Color tempColor = BackImage.color;
            tempColor.a = 0;
            BackImage.color = tempColor;
        }
        piecesProgress.gameObject.SetActive(false);
        DiceImg.material = HeiBai;

    }

    private void Init()
    {
        piecesProgress = GetComponentInChildren<PiecesProgress>();
        DiceImg = transform.Find("骰子图标").GetComponent<Image>();
        toggle = GetComponentInChildren<Toggle>();
        toggle.onValueChanged.AddListener(OnValueChanged);
    }


    private void OnValueChanged(bool isOn)
    {
        if (isOn)
        {
            // The last argument tells the menu whether the die is owned.
            followDiceMenu.OpenMenu(toggle, transform, DiceImg.sprite, info, selectDicePanl, info.is_have != 0);
        }
        else
        {
            followDiceMenu.CloseMenu();
        }
    }
}
