/*
 * Builds the buyable chest buttons once from ShopProxy's list. Each chest prefab is loaded by
 * quality id and placed under the "layout" child. A click opens the chest panel with the chest's
 * id, quality and purchase request path.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem_SixChest : ShopItemBase
{
    private Transform boxParent;
    
    private void Awake()
    {
        // Awake runs before OnEnable, so boxParent is set before the refresh event can call
        // UpdateView.
        boxParent = transform.Find("layout");
    }

    private void OnEnable() {
        ShopProxy.Instance.refreshSixChestListAction += UpdateView;
    }

    private void OnDisable() {
        ShopProxy.Instance.refreshSixChestListAction -= UpdateView;
    }

    private void CreaetBox(SixChestItemInfoResult info) {
        // Each prefab needs a Button on its root and a child with that exact name holding a Text
        // for the price.
        var boxPrefab = Resources.Load<Transform>("宝箱/商城/" + info.quality_id);
        if (boxPrefab) {
            Transform box = Instantiate(boxPrefab);
            box.SetParent(boxParent, false);
            var btn = box.GetComponent<Button>();
            var diamondTxt = box.Find("钻石txt").GetComponent<Text>();
            diamondTxt.text = info.consume_diamonds.ToString();
            btn.onClick.AddListener(()=> OpenBox(info));
        }
        else {
            // A quality id with no prefab is logged and skipped, so the other chests are still
            // built.
            Debug.LogError("宝箱不存在" + info.quality_id);
        }
    }

    private void OpenBox(SixChestItemInfoResult info) {
        BaoXiangPanl.Instance.OpenBoxPanl(info.id, info.quality_id, "userapp/v1.User_treasure_chest/shopOpenChest", true);
    }

    public override void UpdateView()
	{
        // Once any box exists, later refreshes leave the boxes as they are and do not rebuild
        // them.
        if (boxParent.childCount > 0) {
            return;
        }

        if (ShopProxy.Instance.sixChestItemInfoResults == null) {
            return;
        }

        foreach (var info in ShopProxy.Instance.sixChestItemInfoResults) {
            CreaetBox(info);
        }
    }
}
