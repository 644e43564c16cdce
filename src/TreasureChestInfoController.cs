/*
 * Chest detail popup. SetData stores the info and calls UpdateView. Gold and diamond rows appear
 * when their max is above 0. Each fragment tier appears when both its probability and its max are
 * above 0. A row shows "5" when min equals max and "5-10" otherwise. With gold, diamonds or more
 * than one fragment tier visible, the list layout is used; otherwise the single-item layout copies
 * the one visible fragment row.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class TreasureChestInfoController : MonoBehaviour
{
    public Text chestNameText;
    public Image chestIconImage;

    public GameObject chestListObj;
    public GameObject chestOnlyOneObj;

    public GameObject goldObj;
    public GameObject diamondObj;
    public GameObject normalObj;
    public GameObject rareObj;
    public GameObject heroObj;
    public GameObject legendObj;

    public Text onlyOneNameText;
    public Text onlyOneNumText;

    public Text goldNumText;
    public Text diamondNumText;
    public Text normalNumText;
    public Text rareNumText;
    public Text heroNumText;
    public Text legendNumText;

    public Text normalNameText;
    public Text rareNameText;
    public Text heroNameText;
    public Text legendNameText;

    public Button bgBtn;
    public Button closeBtn;
    public Button sureBtn;

    TreasureChestInfo treasureChestInfo;

    // Start is called before the first frame update
    void Start()
    {
        bgBtn.onClick.AddListener(OnClickClose);
        closeBtn.onClick.AddListener(OnClickClose);
        sureBtn.onClick.AddListener(OnClickClose);
    }

    public void SetData(TreasureChestInfo info) {
        treasureChestInfo = info;
        UpdateView();
    }

    void UpdateView() {
        chestNameText.text = treasureChestInfo.name;
        // The icon is looked up the same way as the chest reward in the sign-in cell.
        TreasureBox info = TreasureBoxMng.GetTreasureBox(int.Parse(treasureChestInfo.id));
        chestIconImage.sprite = Resources.Load<Sprite>("宝箱/" + info.treasure_chest_icon);
        chestIconImage.SetNativeSize();

        int goldMax = int.Parse(treasureChestInfo.gold_max);
        goldObj.SetActive(goldMax > 0);
        if(goldObj.activeSelf) {
            // Example: min "100" and max "100" give "100"; min "50" and max "200" give "50-200".
            if(int.Parse(treasureChestInfo.gold_min) == goldMax) {
                goldNumText.text = treasureChestInfo.gold_min;
            } else {
                goldNumText.text = treasureChestInfo.gold_min + "-" + treasureChestInfo.gold_max;
            }
        }

        int diamondMax = int.Parse(treasureChestInfo.diamonds_max);
        diamondObj.SetActive(diamondMax > 0);
        if(diamondObj.activeSelf) {
            if(int.Parse(treasureChestInfo.diamonds_min) == diamondMax) {
                diamondNumText.text = treasureChestInfo.diamonds_min;
            } else {
                diamondNumText.text = treasureChestInfo.diamonds_min + "-" + treasureChestInfo.diamonds_max;
            }
        }

        // Counts the visible fragment tiers and decides the layout at the end.
        int fragmentCount = 0;

        // Parsing with the invariant culture means "0.5" is read correctly even on devices whose
        // locale uses a decimal comma.
        float normalChance = float.Parse(treasureChestInfo.ordinary_debris_probability, CultureInfo.InvariantCulture);
        // The int max is stored in a float and compared with the int min; the comparison stays
        // exact for ordinary counts.
        float normalNumMax = int.Parse(treasureChestInfo.ordinary_fragment_number_max);
        normalObj.SetActive(normalChance > 0 && normalNumMax > 0);
        if(normalObj.activeSelf) {
            fragmentCount++;
            // Fragment counts carry an "x" prefix, unlike gold and diamonds.
            if(int.Parse(treasureChestInfo.ordinary_fragment_number_min) == normalNumMax) {
                normalNumText.text = "x" + treasureChestInfo.ordinary_fragment_number_min;
            } else {
                normalNumText.text = "x" + treasureChestInfo.ordinary_fragment_number_min + "-" + treasureChestInfo.ordinary_fragment_number_max;
            }
        }

        float rareChance = float.Parse(treasureChestInfo.rare_debris_probability, CultureInfo.InvariantCulture);
        float rareNumMax = int.Parse(treasureChestInfo.rare_fragment_number_max);
        rareObj.SetActive(rareChance > 0 && rareNumMax > 0);
        if(rareObj.activeSelf) {
            fragmentCount++;
            if(int.Parse(treasureChestInfo.rare_fragment_number_min) == rareNumMax) {
                rareNumText.text = "x" + treasureChestInfo.rare_fragment_number_min;
            } else {
                rareNumText.text = "x" + treasureChestInfo.rare_fragment_number_min + "-" + treasureChestInfo.rare_fragment_number_max;
            }
        }

        float heroChance = float.Parse(treasureChestInfo.epic_debris_probability, CultureInfo.InvariantCulture);
        float heroNumMax = int.Parse(treasureChestInfo.epic_fragment_number_max);
        heroObj.SetActive(heroChance > 0 && heroNumMax > 0);
        if(heroObj.activeSelf) {
            fragmentCount++;
            if(int.Parse(treasureChestInfo.epic_fragment_number_min) == heroNumMax) {
                heroNumText.text = "x" + treasureChestInfo.epic_fragment_number_min;
            } else {
                heroNumText.text = "x" + treasureChestInfo.epic_fragment_number_min + "-" + treasureChestInfo.epic_fragment_number_max;
            }
        }

        float legendChance = float.Parse(treasureChestInfo.legend_debris_probability, CultureInfo.InvariantCulture);
        float legendNumMax = int.Parse(treasureChestInfo.legend_fragment_number_max);
        legendObj.SetActive(legendChance > 0 && legendNumMax > 0);
        if(legendObj.activeSelf) {
            fragmentCount++;
            if(int.Parse(treasureChestInfo.legend_fragment_number_min) == legendNumMax) {
                legendNumText.text = "x" + treasureChestInfo.legend_fragment_number_min;
            } else {
                legendNumText.text = "x" + treasureChestInfo.legend_fragment_number_min + "-" + treasureChestInfo.legend_fragment_number_max;
            }
        }

        // Example: only the rare tier visible, with no gold or diamonds, gives fragmentCount 1, so
        // the single-item layout is used.
        chestListObj.SetActive(goldObj.activeSelf || diamondObj.activeSelf || fragmentCount > 1);
        chestOnlyOneObj.SetActive(!chestListObj.activeSelf);
        

        // Here at most one fragment row can be active, so at most one of these copies runs. If
        // none is active, the single layout keeps its previous text.
        if(chestOnlyOneObj.activeSelf){
            if(normalObj.activeSelf) {
                onlyOneNameText.text = normalNameText.text;
                onlyOneNumText.text = normalNumText.text;
            }
            if(rareObj.activeSelf) {
                onlyOneNameText.text = rareNameText.text;
                onlyOneNumText.text = rareNumText.text;
            }
            if(heroObj.activeSelf) {
                onlyOneNameText.text = heroNameText.text;
                onlyOneNumText.text = heroNumText.text;
            }
            if(legendObj.activeSelf) {
                onlyOneNameText.text = legendNameText.text;
                onlyOneNumText.text = legendNumText.text;
            }
        }
    }

    /// <summary>
    /// All three buttons lead here and destroy the popup.
    /// </summary>
    void OnClickClose() {
        Destroy(this.gameObject);
    }
}
