/*
 * Fills the shop's scrolling list through SuperScrollView. The item count comes from ShopProxy,
 * each index uses a prefab named "ShopItem" plus index + 1, and every fetched item is redrawn
 * through its ShopItemBase component.
 */
using UnityEngine;
using SuperScrollView;

public class ShopController : MonoBehaviour
{
    public LoopListView2 mLoopListView;

    private void Start() {
        // The purchases check the diamonds held, which nothing else loads on entering Main.
        GameInfo.accountInfo.RefreshBaseInfo();
        mLoopListView.InitListView(ShopProxy.Instance.GetItemCount(), OnGetItemByIndex, null);
    }

    private LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
    {
        // Returning null for an out-of-range index tells the list view that there is no item
        // there.
        if (index < 0 || index >= ShopProxy.Instance.GetItemCount()) {
            return null;
        }
        LoopListViewItem2 item = listView.NewListViewItem("ShopItem" + (index + 1));
        ShopItemBase itemScript = item.GetComponent<ShopItemBase>();
        if (item.IsInitHandlerCalled == false) {
            item.IsInitHandlerCalled = true;
        }
        // UpdateView runs on every fetch, not only the first, so reused items always show current
        // proxy data.
        itemScript.UpdateView();
        return item;
    }
}
