/*
 * Fills the gold exchange offers from ShopProxy and redraws them each time the proxy raises its
 * refresh event. The listener is only registered while the object is enabled.
 */
using UnityEngine;

public class ShopItem_ExchangeGold : ShopItemBase
{
    public GameObject layoutObj;
    public ExchangeGoldItem[] exchangeGoldItemList;

    private void OnEnable() {
        ShopProxy.Instance.refreshExchangeGoldInfoAction += UpdateView;
    }

    private void OnDisable() {
        ShopProxy.Instance.refreshExchangeGoldInfoAction -= UpdateView;
    }

    public override void UpdateView()
    {
        layoutObj.SetActive(ShopProxy.Instance.exchangeGoldInfoResults != null);
        if (layoutObj.activeSelf) {
            for (int i = 0; i < exchangeGoldItemList.Length; i++) {
                // This needs at least as many results as there are item slots; offers are matched
                // to slots by position.
                exchangeGoldItemList[i].SetData(ShopProxy.Instance.exchangeGoldInfoResults[i]);
            }
        }
    }
}
