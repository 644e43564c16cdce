/// <summary>
/// Caches the user's sign-in state from the server and sends sign-in and reward claims.
/// SyncSignInfo fills userSignInfo, GetSignInfo serves the cache or syncs first, and the two Can
/// methods read it to decide what is claimable. TakeSignReward needs userSignInfo already loaded;
/// on success it marks the entry claimed locally and refreshes account data, and on failure it
/// shows the error and resyncs.
/// </summary>
public class DailySignProxy
{
    private static DailySignProxy _instance;
    public static DailySignProxy Instance
    {
        get
        {
            if (_instance == null)
                _instance = new DailySignProxy();
            return _instance;
        }
    }

    public UserSignInfo userSignInfo { get; private set; }

    /// <summary>
    /// 获取签到信息
    /// </summary>
    /// <param name="infoAction">回调</param>
    public void GetSignInfo(System.Action<UserSignInfo> infoAction)
    {
        if (userSignInfo != null)
        {
            infoAction?.Invoke(userSignInfo);
            return;
        }

        // If the sync fails, this callback is never invoked, because SyncSignInfo runs its action
        // only on code 1.
        SyncSignInfo(() =>
        {
            infoAction?.Invoke(userSignInfo);
        });
    }

    /// <summary>
    /// 领取签到
    /// </summary>
    public bool CanTakeSign()
    {
        if (userSignInfo == null)
            return false;

        // Days 1 to new_days map to sign indexes 0 to new_days-1, and any of them still at state 0
        // is claimable; for example, new_days 3 with states 1,0 returns true at day 2.
        for (int i = 1; i <= userSignInfo.new_days; i++)
        {
            if (userSignInfo.sign[i - 1].sign_state == 0)
                return true;
        }

        // Index 7 is the entry after the seven days, and it is checked only once new_days reaches
        // 7.
        if (userSignInfo.new_days == 7 && userSignInfo.sign[7].sign_state == 0)
            return true;

        return false;
    }

    public bool CanTakeLastChest()
    {
        if (userSignInfo == null)
            return false;

        if (userSignInfo.new_days < 7) return false;

        for (int i = 1; i <= 7; i++)
        {
            if (userSignInfo.sign[i - 1].sign_state == 0)
                return false;
        }

        return userSignInfo.sign[7].sign_state == 0;
    }

    /// <summary>
    /// 更新签到列表
    /// </summary>
    public void SyncSignInfo(System.Action action = null)
    {
        NetworkRequest<UserSignInfo> request = new NetworkRequest<UserSignInfo>("userapp/v1.Sign/userSignInfo", (UserSignInfo info, int code, string errMsg) =>
        {
            if (code == 1)
            {
                userSignInfo = info;
                action?.Invoke();
            }
            else
            {
                PopPanl.Instance.OpenPanl(errMsg);
            }
        }, true);

        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    /// <summary>
    /// 领取签到奖励
    /// </summary>
    public void TakeSignReward(int day, System.Action<DailySignResult> successAction)
    {
        // Assumes userSignInfo is loaded and day is at least 1; the entry is captured so the
        // success handler can mark it claimed.
        DailySignInfo itemInfo = userSignInfo.sign[day - 1];
        NetworkRequest<DailySignResult> request = null;

        // Days above 7 go to the reward endpoint with type, and days 1 to 7 use the sign endpoint.
        if (day > 7)
        {
            request = new NetworkRequest<DailySignResult>("userapp/v1.Sign/signReceiveReward", (DailySignResult data, int code, string errMsg) =>
            {
                if (code == 1)
                {
                    itemInfo.sign_state = 1;
                    BroadcastMessage(data);
                    successAction?.Invoke(data);
                }
                else
                {
                    PopPanl.Instance.OpenPanl(errMsg);
                    // After a failure the list is refreshed, and the caller then gets null instead
                    // of a result.
                    SyncSignInfo(() => { successAction?.Invoke(null); });
                }
            }, true);

            request.AddKeyValue("type", userSignInfo.type);
        }
        else
        {
            request = new NetworkRequest<DailySignResult>("userapp/v1.Sign/userSign", (DailySignResult data, int code, string errMsg) =>
            {
                if (code == 1)
                {
                    itemInfo.sign_state = 1;
                    BroadcastMessage(data);
                    successAction?.Invoke(data);
                }
                else
                {
                    PopPanl.Instance.OpenPanl(errMsg);
                    SyncSignInfo(() => { successAction?.Invoke(null); });
                }
            }, true);

            // Days before new_days are make-up signs: with new_days 5, day 3 sends supplement 1
            // plus type and days, while day 5 sends supplement 0 only.
            var isAdd = day < userSignInfo.new_days;

            request.AddKeyValue("supplement", isAdd ? 1 : 0);

            if (isAdd)
            {
                request.AddKeyValue("type", userSignInfo.type);
                request.AddKeyValue("days", itemInfo.days);
            }
        }

        NetworkMng.Instance.AddPOSTRequest(request, this);
    }

    private void BroadcastMessage(DailySignResult data)
    {
        GameInfo.accountInfo.RefreshBaseInfo();

        // A chest in the result opens the chest panel after account info is refreshed.
        if (data.chest != null)
            BaoXiangPanl.Instance.Show(data.chest);
    }
}
