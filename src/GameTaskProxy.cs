/*
 * Holds all client-side task state and is the single path through which the task views talk to the
 * server. The lazily created singleton downloads the daily and achievement config tables on first
 * access. Each Refresh method then fetches the user's own state, merges it with the config, sorts
 * it and raises the matching Action so subscribed views redraw. Claim methods post a request and,
 * on success, either update the cached objects in place and raise the action or re-fetch the whole
 * achievement list. Every callback except AddUserHut's treats code 1 as success and otherwise only
 * logs the error message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using KGFUtils.ACoroutine;
using LitJson;
using UnityEngine.Networking;

public class GameTaskProxy
{
    static GameTaskProxy _instance;
    public static GameTaskProxy Instance
    {
        get
        {
            // First access creates the instance and runs Init, which queues the config downloads,
            // so any access, even one that only reads a count, starts those requests.
            if (_instance == null)
            {
                _instance = new GameTaskProxy();
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Guards Init so the config tables are requested only once, even if Init is called again.
    /// </summary>
    bool init_flag = false;
    /// <summary>
    /// Achievement config keyed by big_series, then by series within each group;
    /// RefreshAchievementTaskList reads both levels by indexer, expecting keys to run from 1 up to
    /// the count.
    /// </summary>
    Dictionary<int, Dictionary<int, AchievementTaskInfo>> achievementTaskInfoDict;
    /// <summary>
    /// Daily config keyed by task id; its objects are the same instances placed in
    /// dailyTaskInfoList, so progress written onto them is what the list rows show.
    /// </summary>
    Dictionary<int, DailyTaskInfo> dailyTaskInfoDict;
    /// <summary>
    /// Achievement rows in display order after sorting, one per big_series.
    /// </summary>
    List<AchievementTaskItemResult> achievementTaskItemResultList;
    /// <summary>
    /// The current user's daily tasks in display order.
    /// </summary>
    List<DailyTaskInfo> dailyTaskInfoList;
    /// <summary>
    /// Each action takes no arguments and is invoked after the matching refresh or claim succeeds,
    /// so handlers reread state from the proxy.
    /// </summary>
    public Action refreshDailyTaskListAction;
    public Action refreshDailyTaskScoreChestAction;
    public Action refreshDailyTaskGiftAction;
    public Action refreshAchievementTaskListAction;

    /// <summary>
    /// Stays null until the score chest response arrives; TaskScoreRewardItem hides its frame while
    /// it is null.
    /// </summary>
    public DailyTaskScoreChestInfo dailyTaskScoreChestInfo { get; private set; }

    /// <summary>
    /// Stays null until getDailyGift succeeds; the gift claim methods then modify this object in
    /// place.
    /// </summary>
    public DailyTaskGiftInfo dailyTaskGiftInfo { get; private set; }

    /// <summary>
    /// 获取成就任务条目数量
    /// </summary>
    public int GetAchievementInfoListCount()
    {
        return achievementTaskItemResultList.Count;
    }

    public AchievementTaskItemResult GetAchievementTaskItemResult(int index)
    {
        // Indexes the list directly, so the index must be below GetAchievementInfoListCount.
        return achievementTaskItemResultList[index];
    }

    /// <summary>
    /// 获取每日任务条目数量
    /// </summary>
    public int GetDailyTaskInfoListCount()
    {
        return dailyTaskInfoList.Count;
    }

    public DailyTaskInfo GetDailyTaskInfoListItem(int index)
    {
        return dailyTaskInfoList[index];
    }

    public DailyTaskInfo GetDailyTaskInfo(int id)
    {
        // Logs and returns null when the config table has not arrived or lacks the id;
        // RefreshDailyTaskList skips tasks that come back null.
        if (dailyTaskInfoDict != null)
        {
            DailyTaskInfo info;
            if (dailyTaskInfoDict.TryGetValue(id, out info))
            {
                return info;
            }
        }
        Debug.LogError("not found dailyTaskInfo==>" + id);
        return null;
    }

    public void Init()
    {
        if (init_flag)
        {
            return;
        }
        init_flag = true;
        // These are initial capacities only; the lists grow to whatever the server returns.
        dailyTaskInfoList = new List<DailyTaskInfo>(6);
        achievementTaskItemResultList = new List<AchievementTaskItemResult>(12);
        DownloadDailyTaskList();
        DownloadAchievementTaskList();
    }

    /// <summary>
    /// Order: unclaimed complete tasks first, then incomplete ones by id, claimed last. Two claimed
    /// or two complete unclaimed tasks compare equal.
    /// </summary>
    void SortingForDailyTask()
    {
        // Example: with A claimed, B at 5/5, C (id 3) at 1/5 and D (id 2) at 0/5, the order is B,
        // D, C, A. List.Sort is unstable, so tasks that compare equal may swap places between
        // sorts.
        dailyTaskInfoList.Sort((a, b)=> 
        {
            if (a.is_receive == 1)
            {
                return b.is_receive == 1 ? 0 : 1;
            }
            else if (b.is_receive == 1)
            {
                return -1;
            }
            if (a.progress < a.parameter)
            {
                if (b.progress < b.parameter)
                {
                    return a.id - b.id;
                }
                return 1;
            }
            return b.progress < b.parameter ? -1 : 0;
        });
    }

    void SortingForAchievementTask()
    {
        // Same shape as the daily sort, with claimed rows sinking to the end; because List.Sort is
        // unstable, equal rows may change places on each refresh.
        achievementTaskItemResultList.Sort((a, b) =>
        {
            if (a.is_receive == 1)
            {
                return b.is_receive == 1 ? 0 : 1;
            }
            else if (b.is_receive == 1)
            {
                return -1;
            }
            // Among unclaimed items, incomplete goes after complete; two incomplete items are
            // ordered by big_series, two complete ones compare equal.
            if (a.record < a.info.parameter)
            {
                if (b.record < b.info.parameter)
                {
                    // Example: two incomplete rows in big_series 4 and 2 are ordered 2, then 4.
                    return a.big_series - b.big_series;
                }
                return 1;
            }
            return b.record < b.info.parameter ? -1 : 0;
        });
    }

    /// <summary>
    /// 下载每日任务配置表
    /// </summary>
    void DownloadDailyTaskList()
    {
        // On success the config array replaces the whole dictionary; a duplicate id in the array
        // makes Dictionary.Add throw.
        NetworkRequest<DailyTaskInfo[]> request = new NetworkRequest<DailyTaskInfo[]>("userapp/v1.Daily_tasks/getDailyTasksList", (info, code, errMsg) =>
        {
            if (code == 1)
            {
                dailyTaskInfoDict = new Dictionary<int, DailyTaskInfo>(info.Length);
                foreach(DailyTaskInfo item in info)
                {
                    dailyTaskInfoDict.Add(item.id, item);
                }
            }
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    /// <summary>
    /// 获取用户的每日任务列表
    /// </summary>
    public void RefreshDailyTaskList()
    {
        NetworkRequest<DailyTaskProgressInfo[]> request = new NetworkRequest<DailyTaskProgressInfo[]>("userapp/v1.Daily_tasks/getUserDailyTasks", (info, code, errMsg) =>
        {
            if (code == 1)
            {
                // The list is cleared and rebuilt from the user's progress entries, each merged
                // onto the shared config object for its id.
                dailyTaskInfoList.Clear();
                foreach(DailyTaskProgressInfo item in info)
                {
                    DailyTaskInfo d_info = GetDailyTaskInfo(item.id);
                    if (d_info != null)
                    {
                        // In this response, parameter carries the user's progress and is stored as
                        // progress, while the config's own parameter remains the target.
                        d_info.progress = item.parameter;
                        d_info.is_receive = item.is_receive;
                        dailyTaskInfoList.Add(d_info);
                    }
                }
                // Sorts before notifying so that views redraw in the new order.
                SortingForDailyTask();
                if (refreshDailyTaskListAction != null)
                {
                    refreshDailyTaskListAction();
                }
            }
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    /// <summary>
    /// 每日任务领取奖励
    /// </summary>
    /// <param name="id">每日任务ID</param>
    public void TakeRewardOfDailyTask(int id)
    {
        NetworkRequest<string> request = new NetworkRequest<string>("userapp/v1.Daily_tasks/receiveReward", (info, code, errMsg) =>
        {
            if (code == 1)
            {
                // Marks the shared config object, which is the same instance held in
                // dailyTaskInfoList, then re-sorts so the claimed task moves to the end without a
                // re-fetch.
                GetDailyTaskInfo(id).is_receive = 1;
                SortingForDailyTask();
                if (refreshDailyTaskListAction != null)
                {
                    refreshDailyTaskListAction();
                }
            }
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        request.AddKeyValue("id", id);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    /// <summary>
    /// 获取积分宝箱
    /// </summary>
    public void RefreshDailyTaskScoreChest()
    {
        NetworkRequest<DailyTaskScoreChestInfo> request = new NetworkRequest<DailyTaskScoreChestInfo>("userapp/v1.Daily_tasks/getIntegralChest", (info, code, errMsg) =>
        {
            if (code == 1)
            {
                // The response object replaces the cached one outright.
                dailyTaskScoreChestInfo = info;
                if (refreshDailyTaskScoreChestAction != null)
                {
                    refreshDailyTaskScoreChestAction();
                }
            }
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    /// <summary>
    /// 领取积分宝箱奖励
    /// </summary>
    public void TakeRewardDailyTaskScoreChest()
    {
        NetworkRequest<TreasureChestResult> request = new NetworkRequest<TreasureChestResult>("userapp/v1.Daily_tasks/openIntegralChest", (info, code, errMsg) =>
        {
            if (code == 1)
            {
                if (info != null)
                {
                    // A non-null chest result is shown in BaoXiangPanl before the claimed flag is
                    // set and the views are told to redraw.
                    BaoXiangPanl.Instance.Show(info);
                }
                dailyTaskScoreChestInfo.is_receive = 1;
                if (refreshDailyTaskScoreChestAction != null)
                {
                    refreshDailyTaskScoreChestAction();
                }
            }
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    public void RefreshDailyTaskGift()
    {
        NetworkRequest<DailyTaskGiftInfo> request = new NetworkRequest<DailyTaskGiftInfo>("userapp/v1.Daily_tasks/getDailyGift", (info, code, errMsg) =>
        {
            if (code == 1)
            {
                dailyTaskGiftInfo = info;
                if (refreshDailyTaskGiftAction != null)
                {
                    refreshDailyTaskGiftAction();
                }
            }
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    public void TakeRewardDailyTaskGiftForGold(int rewardNum)
    {
        NetworkRequest<string> request = new NetworkRequest<string>("userapp/v1.Daily_tasks/receiveGold", (info, code, errMsg) =>
        {
            if (code == 1)
            {
                // Only the local flag changes and the gift info is not re-fetched, so the grey
                // overlay comes from this cached state.
                dailyTaskGiftInfo.is_gold = 1;
                if (refreshDailyTaskGiftAction != null)
                {
                    refreshDailyTaskGiftAction();
                }
            }
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        // Sends whatever amount the caller passes; DailyTaskGiftItem passes the gold from the
        // cached gift info.
        request.AddKeyValue("number", rewardNum);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    public void TakeRewardDailyTaskGiftForDiamond(int rewardNum)
    {
        NetworkRequest<string> request = new NetworkRequest<string>("userapp/v1.Daily_tasks/receiveDiamond", (info, code, errMsg) =>
        {
            if (code == 1)
            {
                dailyTaskGiftInfo.is_diamond = 1;
                if (refreshDailyTaskGiftAction != null)
                {
                    refreshDailyTaskGiftAction();
                }
            }
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        request.AddKeyValue("number", rewardNum);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    public void TakeRewardDailyTaskGiftForChest(int chestID)
    {
        NetworkRequest<TreasureChestResult> request = new NetworkRequest<TreasureChestResult>("userapp/v1.Daily_tasks/receiveChest", (info, code, errMsg) =>
        {
            if (code == 1)
            {
                if (info != null)
                {
                    BaoXiangPanl.Instance.Show(info);
                }
                dailyTaskGiftInfo.is_chest = 1;
                if (refreshDailyTaskGiftAction != null)
                {
                    refreshDailyTaskGiftAction();
                }
            }
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        // The chest claim sends the box id rather than an amount.
        request.AddKeyValue("box_id", chestID);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    /// <summary>
    /// 下载成就任务配置表
    /// </summary>
    void DownloadAchievementTaskList()
    {
        NetworkRequest<AchievementTaskInfo[]> request = new NetworkRequest<AchievementTaskInfo[]>("userapp/v1.Achievement_Task/getTasksList", (info, code, errMsg) =>
        {
            if (code == 1)
            {
                // Rebuilt from scratch on each success, grouping tasks by big_series and filing
                // each under its series number.
                achievementTaskInfoDict = new Dictionary <int, Dictionary<int, AchievementTaskInfo>>();
                foreach (var item in info)
                {
                    Dictionary<int, AchievementTaskInfo> dic;
                    if (achievementTaskInfoDict.TryGetValue(item.big_series, out dic) == false)
                    {
                        dic = new Dictionary<int, AchievementTaskInfo>();
                        achievementTaskInfoDict.Add(item.big_series, dic);
                    }
                    if (dic.ContainsKey(item.series) == false)
                    {
                        dic.Add(item.series, item);
                    }
                    else
                    {
                        // When a series number repeats within one big_series, the first task is
                        // kept and the later one is only logged.
                        Debug.LogError("后台成就配置表错误==>任务id=" + item.id + " 小序列号重复=>" + item.series);
                    }
                }
            }
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    /// <summary>
    /// 获取用户的成就任务列表
    /// </summary>
    public void RefreshAchievementTaskList()
    {
        NetworkRequest<AchievementTaskItemResult[]> request = new NetworkRequest<AchievementTaskItemResult[]>("userapp/v1.Achievement_Task/getUserTasksList", (info, code, errMsg) =>
        {
            if (code == 1)
            {
                Dictionary<int, AchievementTaskItemResult> itemResultIdDict = new Dictionary<int, AchievementTaskItemResult>(12);
                foreach (var item in info)
                {
                    // Keyed by big_series, so each series contributes at most one current task; a
                    // repeated big_series in the response makes Add throw.
                    itemResultIdDict.Add(item.big_series, item);
                }
                achievementTaskItemResultList.Clear();
                // Requires achievementTaskInfoDict to be filled already and its big_series keys to
                // run from 1 to Count, because each group is read by indexer.
                for (int big_series = 1; big_series <= achievementTaskInfoDict.Count; big_series++)
                {
                    AchievementTaskItemResult item;
                    if (itemResultIdDict.TryGetValue(big_series, out item) == false)
                    {
                        // A series absent from the user list is treated as finished: its row is
                        // built from the config task whose series equals the group's task count
                        // and shown complete and claimed. Example: if series 2 is missing and
                        // holds 4 tasks, the row uses series 4 with record set to that task's
                        // parameter.
                        Dictionary<int, AchievementTaskInfo> taskInfoDict = achievementTaskInfoDict[big_series];
                        AchievementTaskInfo info2 = taskInfoDict[taskInfoDict.Count];
                        item = new AchievementTaskItemResult();
                        item.id = info2.id;
                        item.big_series = info2.big_series;
                        item.series = info2.series;
                        item.record = info2.parameter;
                        item.is_receive = 1;
                    }
                    // Every row, whether fetched or built here, gets its config attached at this
                    // point; the item views and the sort read the target from it.
                    item.info = achievementTaskInfoDict[item.big_series][item.series];
                    achievementTaskItemResultList.Add(item);
                }
                SortingForAchievementTask();
                if (refreshAchievementTaskListAction != null)
                {
                    refreshAchievementTaskListAction();
                }
            }
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    /// <summary>
    /// 成就任务领取奖励
    /// </summary>
    /// <param name="id">成就任务ID</param>
    public void TakeRewardOfAchievementTask(int id)
    {
        NetworkRequest<string> request = new NetworkRequest<string>("userapp/v1.Achievement_Task/receiveTaskReward", (info, code, errMsg) =>
        {
            if (code == 1)
            {
                // Unlike daily claims, nothing is changed locally; the whole list is re-fetched
                // and rebuilt, which in turn raises refreshAchievementTaskListAction.
                RefreshAchievementTaskList();
            }
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        request.AddKeyValue("task_id", id);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    public void AddUserHut(string hurt)
    {
        NetworkRequest<string> request = new NetworkRequest<string>("userapp/v1.Achievement_Task/addUserHurt", (info, code, errMsg) =>
        {

        }, true);
        // Posts the given hurt value and ignores the response, including failures.
        request.AddKeyValue("hurt", hurt);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    /// <summary>
    /// 提交任务成就
    /// </summary>
    public void CommitDailyTask(DailyTaskCommit id, int num=1)
    {
        NetworkRequest<string> request = new NetworkRequest<string>("userapp/v1.Daily_tasks/addDailyTasksRecord", (info, code, errMsg) =>
        {
            if (code != 1)
            {
                Debug.LogError(errMsg);
            }
        }, true);
        // Sends the enum member's integer value as the task id and num as parameter, defaulting to
        // 1; nothing local is refreshed afterwards.
        request.AddKeyValue("id", (int)id);
        request.AddKeyValue("parameter", num);
        NetworkMng.Instance.AddPOSTRequest(request, this);
    }
}
