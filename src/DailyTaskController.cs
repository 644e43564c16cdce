/*
 * Drives the daily task scroll list, where row 0 is always the shared gift panel and the remaining
 * rows are daily tasks from GameTaskProxy. Because of that header row, every count passed to the
 * list view is the proxy's task count plus one. Task rows read the proxy at their list index minus
 * one. While enabled, the controller listens on the proxy's daily list action so that it can
 * resize the list and redraw the shown rows.
 */
using UnityEngine;
using UnityEngine.UI;
using KGFUtils.ACoroutine;
using LitJson;
using UnityEngine.Networking;
using SuperScrollView;
using DG.Tweening;

public class DailyTaskController : MonoBehaviour
{
    public Button menuBtn;
    public LoopListView2 mLoopListView;
    public GameObject scrollViewRootObj;

    /// <summary>
    /// Unlike the achievement controller, this toggles a separate root object that wraps the scroll
    /// view.
    /// </summary>
    public void SetActive(bool flag)
    {
        menuBtn.gameObject.SetActive(!flag);
        scrollViewRootObj.SetActive(flag);
    }

    private void Start()
    {
        mLoopListView.InitListView(GameTaskProxy.Instance.GetDailyTaskInfoListCount() + 1, OnGetItemByIndex);
    }

    private void OnEnable()
    {
        GameTaskProxy.Instance.refreshDailyTaskListAction += OnFreshDailyTaskList;
    }

    private void OnDisable()
    {
        GameTaskProxy.Instance.refreshDailyTaskListAction -= OnFreshDailyTaskList;
    }

    void OnFreshDailyTaskList()
    {
        mLoopListView.SetListItemCount(GameTaskProxy.Instance.GetDailyTaskInfoListCount() + 1, true);
        mLoopListView.RefreshAllShownItem();
    }

    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
    {
        if (index < 0 || index >= (GameTaskProxy.Instance.GetDailyTaskInfoListCount() + 1))
        {
            return null;
        }
        LoopListViewItem2 pItem = null;
        if (index == 0)
        {
            pItem = listView.NewListViewItem("DailyTaskGiftItem");
            var pItemScript = pItem.GetComponent<DailyTaskGiftItem>();
            if (pItem.IsInitHandlerCalled == false)
            {
                pItem.IsInitHandlerCalled = true;
            }
            // The gift row reads its data straight from the proxy instead of being handed any.
            pItemScript.UpdateView();
        }
        else
        {
            pItem = listView.NewListViewItem("DailyTaskItem");
            var pItemScript = pItem.GetComponent<DailyTaskItem>();
            if (pItem.IsInitHandlerCalled == false)
            {
                pItem.IsInitHandlerCalled = true;
            }
            // Example: list index 3 shows the proxy's sorted task at index 2.
            DailyTaskInfo info = GameTaskProxy.Instance.GetDailyTaskInfoListItem(index - 1);
            pItemScript.SetItemData(info, index - 1);
        }
        return pItem;
    }
}
