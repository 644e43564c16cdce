/// <summary>
/// Holds the player's account number, gold, diamonds and nickname. RefreshBaseInfo() asks the
/// server for gold and diamonds; the overloads with arguments set them locally. Before each value
/// changes, a change event carrying the difference is broadcast, and GetNumChange follows so views
/// can redraw.
/// </summary>
public class PlayerAccountInfo
{
    /// <summary>
    /// 账户
    /// </summary>
    public string account = "10000000000";
    public int gold;
    public int diamond;
    public string nickname;
    public void RefreshBaseInfo()
    {
        NetworkRequest<BasicsInfo> networkRequest = new NetworkRequest<BasicsInfo>("userapp/v1.User/getBasicInfo", BackBasicsInfo, false);
        NetworkMng.Instance.AddPOSTRequest<BasicsInfo>(networkRequest, this);
    }
    /// <summary>
    /// These overloads set values locally, with no server call, and notify listeners (the spending
    /// series get the change).
    /// </summary>
    public void RefreshBaseInfo(int glod)
    {
        // The difference is taken before gold is overwritten; with gold at 50, passing 80
        // broadcasts 30 and passing 30 broadcasts -20.
        EventCenter.Broadcast((int)EGameEventID.GameEventPlaryGoldChange, glod - gold);
        gold = glod;
        EventCenter.Broadcast(EventDefine.GetNumChange);
    }
    public void RefreshBaseInfo(int glod, int diamond)
    {
        EventCenter.Broadcast((int)EGameEventID.GameEventPlaryGoldChange, glod - gold);
        EventCenter.Broadcast((int)EGameEventID.GameEventPlaryDiamondChange, diamond - this.diamond);
        gold = glod;
        this.diamond = diamond;
        EventCenter.Broadcast(EventDefine.GetNumChange);
    }
    private void BackBasicsInfo(BasicsInfo basicsInfo, int code, string errMsg)
    {
        if (NetworkMng.CodeAnalysis(code, errMsg))
        {
            // Updates the shared GameInfo.accountInfo rather than this object's own fields, with
            // differences taken against its old values.
            EventCenter.Broadcast((int)EGameEventID.GameEventPlaryGoldChange, basicsInfo.gold - GameInfo.accountInfo.gold);
            EventCenter.Broadcast((int)EGameEventID.GameEventPlaryDiamondChange, basicsInfo.diamond - GameInfo.accountInfo.diamond);
            GameInfo.accountInfo.gold = basicsInfo.gold;
            GameInfo.accountInfo.diamond = basicsInfo.diamond;
        }
        // Sent outside the success check, so listeners refresh even when the request fails.
        EventCenter.Broadcast(EventDefine.GetNumChange);
    }
    /// <summary>
    /// 用户的基础信息
    /// </summary>
    private class BasicsInfo
    {
        public int gold;
        public int diamond;
    }
}
