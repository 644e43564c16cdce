/*
 * Reward popup that shows an icon at its native size and "x" plus the amount; either button
 * destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardTips : MonoBehaviour
{
    public Button bgBtn;
    public Button sureBtn;
    public Image iconImage;
    public Text numText;
    public Text titleText;

    void Start()
    {
        bgBtn.onClick.AddListener(OnClickClose);
        sureBtn.onClick.AddListener(OnClickClose);
    }

    void OnClickClose() {
        Destroy(this.gameObject);
    }

    public void SetData(Sprite sprite, int num) {
        iconImage.sprite = sprite;
        iconImage.SetNativeSize();
        numText.text = "x" + num;
    }
}
