/*
 * Shows a floating menu for one dice entry that stays on its target transform, shows the dice
 * sprite, and offers a details popup and a use action. OpenMenu must run before any button fires,
 * since it stores the info, toggle and panel those handlers read.
 */
using UnityEngine;
using UnityEngine.UI;



public class FollowDiceMenu : MonoBehaviour
{
    [Header("弹窗")]
    public PopDiceDetails Pop;

    public SelectDicePanl selectDicePanl;

    private DiceInfoForNetwork info;

    private Transform target;
    //遛子
    private Image diceImg;

    //子功能
    private Button ZiXxun, ShiYong;

    //菜单关闭按钮
    public Button MaxCloseBtn;

    private Toggle toggle;

    public void OpenMenu(Toggle toggle, Transform target, Sprite sprite, DiceInfoForNetwork info, SelectDicePanl selectDicePanl, bool isGet)
    {
        this.selectDicePanl = selectDicePanl;
        this.toggle = toggle;
        this.info = info;
        gameObject.SetActive(true);
        this.target = target;
        // Unity's null check makes the child lookup and listener wiring happen on the first open
        // only, so repeated opens add no duplicate listeners.
        if (diceImg == false)
        {
            diceImg = transform.Find("Image").GetComponent<Image>();
            ZiXxun = transform.Find("咨询").GetComponent<Button>();
            ShiYong = transform.Find("使用").GetComponent<Button>();
            ZiXxun.onClick.AddListener(OpenPop);
            ShiYong.onClick.AddListener(SelectDice);
            MaxCloseBtn.onClick.AddListener(MaxEvnet);
        }
        // The use button appears only when isGet is true.
        ShiYong.gameObject.SetActive(isGet);
        diceImg.sprite = sprite;
        transform.position = target.position;
    }

    private void MaxEvnet()
    {
        if (toggle)
            toggle.isOn = false;
    }

    private void SelectDice()
    {
        selectDicePanl.StartUseDice(info.block_number);
    }

    public void CloseMenu()
    {
        gameObject.SetActive(false);
    }

    private void LateUpdate()
    {
        // Runs after Update each frame, so the menu follows a moving target until the target is
        // null or destroyed.
        if (target)
        {
            transform.position = target.position;
        }
    }

    void OpenPop()
    {
        CloseMenu();
        Pop.OpenPanl(info.block_number);
    }
}
