/*
 * A single day cell in the daily sign-in panel. SetDay stores the day, picks a color index from it
 * and then calls UpdateView. UpdateView reads the shared UserSignInfo held by DailySignProxy and
 * uses that index to choose from the paired sprite and font arrays. It shows one reward (gold,
 * else diamonds, else a chest) and then sets the overlays from the cell's sign_state and its
 * position against new_days. The two buttons only forward this cell to callbacks set by the owner.
 * The classes after it are plain payload shapes for the sign-in and chest responses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;


public class DailySignItem : MonoBehaviour
{
    public Image bgImage;
    /// <summary>
    /// Every sprite and font array indexed by color needs at least two entries, because color is
    /// always 0 or 1.
    /// </summary>
    public Sprite[] bgLightSprites;
    public Sprite[] bgDarkSprites;

    public Image dayTitleImage;
    public Sprite[] dayTitleSprites;

    public Text dayText;
    public Font[] number_outline_fonts;

    public Image icon;
    /// <summary>
    /// Index 0 is the gold icon and index 1 the diamond icon, matching the reward branches in
    /// UpdateView.
    /// </summary>
    public Sprite[] rewardIconSprites;
    public Text rewardNumText;

    public Text resignNumText;
    
    public Image takeIconImage;
    public Sprite[] takenIconSprites;

    public Image takeTitleImage;
    public Image willTakeTitleImage;
    public Sprite[] takenTitleSprites;
    public Sprite[] willTakeTitleSprites;
    public Sprite[] takeTitleSprites;

    public GameObject boxObj;

    public GameObject resignObj;
    public GameObject resign2Obj;
    public GameObject takeObj;
    public GameObject willTakeObj;
    public GameObject greyObj;
    public GameObject rightObj;
    
    public Button takeBtn;
    public Button boxBtn;

    /// <summary>
    /// Day is 1-based: UpdateView reads sign[day - 1], so day must lie between 1 and the length of
    /// the sign array.
    /// </summary>
    public int day { get; private set; }
    /// <summary>
    /// Set only in SetDay, to 0 or 1, and used as the index into every paired sprite and font
    /// array.
    /// </summary>
    int color;

    /// <summary>
    /// Called with this cell when takeBtn is clicked; the owner decides what a click does, and an
    /// unassigned callback is skipped by the null-conditional call.
    /// </summary>
    public System.Action<DailySignItem> clickAction;
    /// <summary>
    /// Called when boxBtn is clicked, so the owner can show chest details for this cell.
    /// </summary>
    public System.Action<DailySignItem> clickInfoAction;

    // Start is called before the first frame update
    void Start()
    {
        takeBtn.onClick.AddListener(OnClickTake);
        boxBtn.onClick.AddListener(OnClickBox);
    }

    void OnClickBox() {
        clickInfoAction?.Invoke(this);
    }

    void OnClickTake() {
        clickAction?.Invoke(this);
    }

    public void SetDay(int day) {
        this.day = day;
        // Example: days 1, 2, 5 and 6 get color 0; day 3 falls to default and gets color 1, as
        // does any day past 7.
        switch(this.day) {
            case 1:
            case 2:
            case 5:
            case 6:
                color = 0;
                break;
            default:
                color = 1;
                break;
        }
        // SetDay has to run before UpdateView is called directly, since day starts at 0 and
        // sign[-1] would throw.
        UpdateView();
    }

    public void UpdateView() {
        UserSignInfo userInfo = DailySignProxy.Instance.userSignInfo;
        // DailySignProxy must already hold the loaded userSignInfo, or this line fails on null.
        DailySignInfo signInfo = userInfo.sign[day - 1];

        // 弄天数text
        dayText.gameObject.SetActive(day <= 7);
        // Days after 7 hide the number label, and the day title sprite and font are then left as
        // they were.
        if(dayText.gameObject.activeSelf) {
            dayTitleImage.sprite = dayTitleSprites[color];
            dayText.font = number_outline_fonts[color];
            dayText.text = day + "";
        }

        // 已领取
        takeIconImage.sprite = takenIconSprites[color];

        // Priority is gold, then diamonds, then chest. int.Parse throws on null or non-numeric
        // text, so gold and diamonds must always be numeric strings such as "0". If none of the
        // three branches matches, the reward views keep their earlier state.
        if(int.Parse(signInfo.gold) > 0) {
            icon.sprite = rewardIconSprites[0];
            rewardNumText.font = number_outline_fonts[color];
            rewardNumText.text = "x" + signInfo.gold;
            boxObj.SetActive(false);
            icon.gameObject.SetActive(true);
            rewardNumText.gameObject.SetActive(true);
            icon.SetNativeSize();
        } else if(int.Parse(signInfo.diamonds) > 0) {
            icon.sprite = rewardIconSprites[1];
            rewardNumText.font = number_outline_fonts[color];
            rewardNumText.text = "x" + signInfo.diamonds;
            boxObj.SetActive(false);
            icon.gameObject.SetActive(true);
            rewardNumText.gameObject.SetActive(true);
            icon.SetNativeSize();
        } else if(signInfo.chest != null) {
            boxObj.SetActive(true);
            // The chest id arrives as a string and is parsed to look up the local TreasureBox
            // entry, whose icon name is loaded from the Resources folder "宝箱".
            TreasureBox info = TreasureBoxMng.GetTreasureBox(int.Parse(signInfo.chest.id));
            Image boxImage = boxObj.GetComponent<Image>();
            boxImage.sprite = Resources.Load<Sprite>("宝箱/" + info.treasure_chest_icon);
            boxImage.SetNativeSize();
            icon.gameObject.SetActive(false);
            rewardNumText.gameObject.SetActive(false);
        }

        // State 0 is not yet signed. Every overlay is switched off first, so that exactly one of
        // the branches below turns its own overlay back on.
        if(signInfo.sign_state == 0) {
            bgImage.sprite = bgLightSprites[color];
            greyObj.SetActive(false);
            rightObj.SetActive(false);
            takeObj.SetActive(false);
            resignObj.SetActive(false);
            resign2Obj.SetActive(false);
            willTakeObj.SetActive(false);
            // A day before new_days is a missed day. repairSign.type 1 shows the resign overlay
            // with its consume_num cost; any other type shows resign2Obj instead.
            if(day < userInfo.new_days) {
                takeObj.SetActive(true);
                takeTitleImage.gameObject.SetActive(false);
                if(userInfo.repairSign.type == 1) {
                    resignObj.SetActive(true);
                    resignNumText.font = number_outline_fonts[color];
                    resignNumText.text = "x" + userInfo.repairSign.consume_num;
                } else {
                    resign2Obj.SetActive(true);
                }
            } else if(day == userInfo.new_days) {
                takeObj.SetActive(true);
                takeTitleImage.gameObject.SetActive(true);
                takeTitleImage.sprite = takeTitleSprites[color];
                takeTitleImage.SetNativeSize();
            } else {
                // A future day normally shows the will-take title. A cell past day 7 becomes
                // claimable instead once CanTakeLastChest reports true.
                if(day > 7) {
                    if(DailySignProxy.Instance.CanTakeLastChest()) {
                        takeObj.SetActive(true);
                        takeTitleImage.gameObject.SetActive(true);
                        takeTitleImage.sprite = takeTitleSprites[color];
                        takeTitleImage.SetNativeSize();
                    } else {
                        willTakeObj.SetActive(true);
                        willTakeTitleImage.sprite = willTakeTitleSprites[color];
                    }
                } else {
                    willTakeObj.SetActive(true);
                    willTakeTitleImage.sprite = willTakeTitleSprites[color];
                }
            }
        } else if(signInfo.sign_state == 1) {
            bgImage.sprite = bgDarkSprites[color];
            greyObj.SetActive(true);
            rightObj.SetActive(true);
            takeObj.SetActive(true);
            resignObj.SetActive(false);
            resign2Obj.SetActive(false);
            willTakeObj.SetActive(false);
            takeTitleImage.gameObject.SetActive(true);
            takeTitleImage.sprite = takenTitleSprites[color];
            takeTitleImage.SetNativeSize();
        }
    }
}

public class RepairSignConfig
{
    /// <summary>
    /// UpdateView compares type with 1 to choose between the two resign overlays; consume_num is
    /// shown as "x" followed by the number.
    /// </summary>
    public int type;
    public int consume_num;
}

public class UserSignInfo
{
    public DailySignInfo[] sign;
    /// <summary>
    /// Compared against each cell's day to split missed, current and future days.
    /// </summary>
    public int new_days;
    public int type;
    public RepairSignConfig repairSign;
}

/// <summary>
/// All numbers arrive as strings and are parsed with int.Parse or float.Parse by the views. The
/// *_debris_probability fields are parsed with the invariant culture.
/// </summary>
public class TreasureChestInfo
{
    public string id;
    public string name;
    public string gold_min;
    public string gold_max;
    public string diamonds_min;
    public string diamonds_max;
    public string ordinary_fragment_number_min;
    public string ordinary_fragment_number_max;
    public string ordinary_debris_probability;
    public string rare_fragment_number_min;
    public string rare_fragment_number_max;
    public string rare_debris_probability;
    public string epic_fragment_number_min;
    public string epic_fragment_number_max;
    public string epic_debris_probability;
    public string legend_fragment_number_min;
    public string legend_fragment_number_max;
    public string legend_debris_probability;
}

public class DailySignInfo
{
    public int days;
    public string gold;
    public string diamonds;
    public TreasureChestInfo chest;
    /// <summary>
    /// The cell view handles 0 (unsigned) and 1 (signed).
    /// </summary>
    public int sign_state;
}

public class FragmentResult
{
    public int block_id;
    public int number;
    public int quality;
    public string block_name;
}

public class TreasureChestResult
{
    public int user_gold;
    public int user_diamonds;
    public int gold;
    public int diamonds;
    public FragmentResult[] fragment;
}

public class DailySignResult
{
    public string gold;
    public string diamonds;
    public TreasureChestResult chest;
}
