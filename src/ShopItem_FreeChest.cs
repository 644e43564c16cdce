/*
 * Shows the three free chest slots from ShopProxy's shared progress data and redraws them on the
 * proxy's refresh event while enabled. Each slot receives its own position as its index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem_FreeChest : ShopItemBase
{
    public GameObject layoutObj;
    public FreeChestItem[] freeChestItemList;

	private void OnEnable()
	{
		ShopProxy.Instance.refreshFreeChestInfoAction += UpdateView;
	}

	private void OnDisable()
	{
        ShopProxy.Instance.refreshFreeChestInfoAction -= UpdateView;
	}

	public override void UpdateView()
	{
        // While there is no data, the layout stays hidden and the slots are not touched.
        layoutObj.SetActive(ShopProxy.Instance.freeChestInfoResult != null);
        if (layoutObj.activeSelf) {
            for (int i = 0; i < freeChestItemList.Length; i++) {
                freeChestItemList[i].SetData(ShopProxy.Instance.freeChestInfoResult, i);
            }
        }
	}
}
