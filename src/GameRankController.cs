/*
 * Ranking popup. Start builds the list with the proxy's current count, which is 0 before any
 * response, then requests fresh data. When the proxy raises refreshRankListAction, the list is
 * resized, the visible rows are redrawn and the player's own row is updated. Clicking the
 * background destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using SuperScrollView;

public class GameRankController : MonoBehaviour
{
    public Button bgBtn;

    public LoopListView2 loopListView2;

    public GameRankItem myGameRankItem;

    void Start()
    {
        loopListView2.InitListView(GameRankProxy.Instance.GetRankInfoCount(), OnGetItemByIndex, null);
        UpdateMyRankItem();

        bgBtn.onClick.AddListener(OnClickBg);

        GameRankProxy.Instance.RefreshList();
    }

    void OnClickBg() {
        Destroy(this.gameObject);
    }

    void OnEnable()
    {
        // The subscription is paired with OnDisable, so a hidden or destroyed popup stops
        // receiving refreshes.
        GameRankProxy.Instance.refreshRankListAction += OnFreshRankList;
    }

    void OnDisable()
    {
        GameRankProxy.Instance.refreshRankListAction -= OnFreshRankList;
    }

    void OnFreshRankList() {
        loopListView2.SetListItemCount(GameRankProxy.Instance.GetRankInfoCount(), true);
        loopListView2.RefreshAllShownItem();
        UpdateMyRankItem();
    }

    /// <summary>
    /// Returning null for an index outside the range tells LoopListView2 there is no item there.
    /// Rows come from the prefab named "GameRankItem".
    /// </summary>
    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
    {
        if (index < 0 || index >= GameRankProxy.Instance.GetRankInfoCount())
        {
            return null;
        }
        LoopListViewItem2 value = listView.NewListViewItem("GameRankItem");
        GameRankItem itemScript = value.GetComponent<GameRankItem>();
        GameRankInfo itemData = GameRankProxy.Instance.GetRankInfoByIndex(index);
        if (value.IsInitHandlerCalled == false)
        {
            value.IsInitHandlerCalled = true;
        }
        itemScript.SetItemData(itemData);
        return value;
    }

    public void UpdateMyRankItem() {
        GameRankInfo myRankInfo = GameRankProxy.Instance.GetMyRankInfo();
        // Before the first response myRankInfo is null; GameRankItem then hides its frame.
        myGameRankItem.gameObject.SetActive(true);
        myGameRankItem.SetItemData(myRankInfo);
    }
}
