/*
 * Drives the recycled scroll list of achievement tasks and reads every row from the GameTaskProxy
 * singleton. Start sizes the list from the proxy's current count. While the component is enabled,
 * it listens on the proxy's achievement refresh action so that it can resize the list and redraw
 * the visible rows each time the proxy rebuilds its data. OnGetItemByIndex builds each row on
 * demand by filling a pooled AchievementTaskItem with the result at that index.
 */
using UnityEngine;
using UnityEngine.UI;
using KGFUtils.ACoroutine;
using LitJson;
using UnityEngine.Networking;
using SuperScrollView;
using DG.Tweening;

public class AchievementTaskController : MonoBehaviour
{
    public Button menuBtn;
    public LoopListView2 mLoopListView;

    /// <summary>
    /// Shows either the collapsed menu button or the expanded list, never both.
    /// </summary>
    public void SetActive(bool flag)
    {
        menuBtn.gameObject.SetActive(!flag);
        mLoopListView.gameObject.SetActive(flag);
    }

    private void Start()
    {
        mLoopListView.InitListView(GameTaskProxy.Instance.GetAchievementInfoListCount(), OnGetItemByIndex);
    }

    private void OnEnable()
    {
        GameTaskProxy.Instance.refreshAchievementTaskListAction += OnFreshAchievementTaskList;
    }

    private void OnDisable()
    {
        GameTaskProxy.Instance.refreshAchievementTaskListAction -= OnFreshAchievementTaskList;
    }

    void OnFreshAchievementTaskList()
    {
        mLoopListView.SetListItemCount(GameTaskProxy.Instance.GetAchievementInfoListCount(), true);
        mLoopListView.RefreshAllShownItem();
    }

    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
    {
        // Returning null tells the list view that there is no row for this index.
        if (index < 0 || index >= GameTaskProxy.Instance.GetAchievementInfoListCount())
        {
            return null;
        }
        AchievementTaskItemResult result = GameTaskProxy.Instance.GetAchievementTaskItemResult(index);
        if (result == null)
        {
            return null;
        }

        LoopListViewItem2 pItem = listView.NewListViewItem("AchievementTaskItem");
        var pItemScript = pItem.GetComponent<AchievementTaskItem>();
        if (pItem.IsInitHandlerCalled == false)
        {
            pItem.IsInitHandlerCalled = true;
        }
        pItemScript.SetItemData(result, index);
        return pItem;
    }
}
