/*
 * Drives one treasure-chest slot in the lobby. Init looks up the child widgets and hooks the chest
 * button. ShowBox then keeps the chest info and starts a per-second countdown on it. When the
 * countdown reaches zero, the chest becomes clickable and shows its claimable state. A click hands
 * the chest id and quality to BaoXiangPanl together with a request path. HideBox clears the stored
 * info and hides every widget.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LitJson;
using System;
public class BaoXiangKaiQI : MonoBehaviour
{
    #region MyRegion
    private Text timeTxt;
    private GameObject clickUnlock;
    private GameObject getClick;
    private Button BoxImg;
    private bool isCan;
    private FightPanl.BoxBackInfo info;
    public void Init()
    {
        // These child paths must match the prefab hierarchy exactly, or Find returns null and
        // GetComponent throws.
        timeTxt = transform.Find("台子/时间").GetComponent<Text>();
        getClick = transform.Find("台子/可领取").gameObject;
        BoxImg = transform.Find("宝箱").GetComponent<Button>();
        clickUnlock = transform.Find("点击解锁").gameObject;
        // Removing before adding keeps a single listener if Init runs more than once.
        BoxImg.onClick.RemoveListener(OpenBox);
        BoxImg.onClick.AddListener(OpenBox);
    }

    public void OpenBox()
    {
        isCan = false;
        BaoXiangPanl.Instance.OpenBoxPanl(info.id,info.quality_id,"userapp/v1.User_treasure_chest/openChest",true);
    }

    public void HideBox()
    {
        isCan = false;
        StopAllCoroutines();
        // Clearing info stops OnEnable from restarting the countdown for a chest that has been
        // hidden.
        info = null;
        timeTxt.gameObject.SetActive(false);
        getClick.SetActive(false);
        clickUnlock.SetActive(false);
        BoxImg.gameObject.SetActive(false);
    }

    public void ShowBox(FightPanl.BoxBackInfo info )
    {
        this.info = info;
        StartCoroutine(DaoJiShi(info));
    }

    // A countdown stopped by hiding the lobby goes on when it shows again.
    private void OnEnable()
    {
        if (info != null) StartCoroutine(DaoJiShi(info));
    }

    private void OnOpenBox()
    {
        getClick.SetActive(false);
        clickUnlock.SetActive(false);
        BoxImg.gameObject.SetActive(false);
    }
    private void CanGet()
    {
        isCan = true;
        getClick.SetActive(true);
        clickUnlock.SetActive(true);
        BoxImg.gameObject.SetActive(true);
        TreasureBox treasure = TreasureBoxMng.GetTreasureBox(info.quality_id);
        BoxImg.image.sprite = Resources.Load<Sprite>("宝箱/" + treasure.treasure_chest_icon);

    }

    /// <summary>
    /// The loop decrements count_down on the shared info object itself, so time already elapsed is
    /// kept when the coroutine restarts from OnEnable. For example, a count_down of 3 shows
    /// 00:00:02, 00:00:01 and 00:00:00 a second apart; the next check sees 0 and calls CanGet.
    /// </summary>
    private IEnumerator DaoJiShi(FightPanl.BoxBackInfo info)
    {
        TreasureBox treasure = TreasureBoxMng.GetTreasureBox(info.quality_id);
        BoxImg.image.sprite = Resources.Load<Sprite>("宝箱/" + treasure.treasure_chest_icon);
        BoxImg.gameObject.SetActive(true);
        // The button stays unclickable until the countdown finishes.
        BoxImg.interactable = false;
        isCan = false;
        while (true)
        {
            if (info.count_down <= 0)
            {
                BoxImg.interactable = true;
                timeTxt.gameObject.SetActive(false);
                CanGet();
                yield break;
            }
            info.count_down--;
            TimeSpan time = new TimeSpan(0, 0, info.count_down);
            timeTxt.gameObject.SetActive(true);
            timeTxt.text = time.ToString(@"hh\:mm\:ss");
            yield return new WaitForSeconds(1);
        }
    }
    #endregion
}
