/*
 * Caches the shop's server-side state in a lazily created singleton and exposes it to UI panels.
 * Each Refresh method posts a request through NetworkMng. When the response code is 1, the
 * callback stores the decoded result in a property and fires the matching refresh event. Any other
 * code only logs the error, leaving the cached value untouched and the event unfired. The Take and
 * Exchange methods post an action, then update account balances or cached counters, or re-run a
 * Refresh. Results arrive asynchronously, so each property stays null until its first successful
 * response.
 */
using LitJson;
using NetWork;
using NetWork.GameNetWorkRequest;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 负责商店系统 和 对应控制面板数据的存储
/// </summary>
public class ShopProxy
{
    /// <summary>
    /// Backing field for the singleton, created only on the first read of Instance.
    /// </summary>
    static ShopProxy _instance;
    public static ShopProxy Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShopProxy();
                // Init runs right after construction, so the first access to Instance queues all
                // five shop requests, and the properties are still null when Instance returns.
                _instance.Init();
            }

            return _instance;
        }
    }
    /// <summary>
    /// 用于刷新特殊奖励信息的事件
    /// </summary>
    public Action refreshSpecialGiftInfoAction;
    /// <summary>
    /// 用于刷新免费宝箱信息的事件
    /// </summary>
    public Action refreshFreeChestInfoAction;
    /// <summary>
    /// 用于刷新六档宝箱信息的事件
    /// </summary>
    public Action refreshSixChestListAction;
    /// <summary>
    /// 刷新免费获取钻石信息的事件
    /// </summary>
    public Action refreshFreeDiamondInfoAction;
    /// <summary>
    /// 刷新兑换金币信息的事件
    /// </summary>
    public Action refreshExchangeGoldInfoAction;
    /// <summary>
    /// 特殊宝箱信息结果
    /// </summary>
    public SpecialGiftInfoResult specialGiftInfoResult { get; private set; }
    /// <summary>
    /// 免费宝箱信息结果
    /// </summary>
    public FreeChestInfoResult freeChestInfoResult { get; private set; }
    /// <summary>
    /// 六档宝箱信息结果
    /// </summary>
    public SixChestItemInfoResult[] sixChestItemInfoResults { get; private set; }
    /// <summary>
    /// 免费获取钻石信息结果
    /// </summary>
    public FreeDiamondInfoResult freeDiamondInfoResult { get; private set; }
    /// <summary>
    /// 兑换金币信息信息
    /// </summary>
    public ExchangeGoldInfoResult[] exchangeGoldInfoResults { get; private set; }

    /// <summary>
    /// One request per cached category. Each callback sets only its own property and fires only its
    /// own event, so no category depends on another having loaded first.
    /// </summary>
    private void Init()
    {
        RefreshSpecialGiftInfo();

        RefreshFreeChestInfo();

        RefreshSixChestInfo();

        RefreshFreeDiamondInfo();

        RefreshExchangeGoldInfo();
    }
    /// <summary>
    /// 获取商店物品数量（除特殊奖励）
    /// </summary>
    /// <returns></returns>
    public int GetItemCount()
    {
        // Returns a fixed value without reading any cached result.
        return 5;
    }

    #region 各个面板网络更新
    /// <summary>
    /// 刷新免费宝箱信息
    /// </summary>
    public void RefreshFreeChestInfo()
    {
        // The success callback replaces the whole cached result object, so listeners on
        // refreshFreeChestInfoAction read the latest server copy.
        NetworkRequest<FreeChestInfoResult> userInfoRq = new NetworkRequest<FreeChestInfoResult>("userapp/v1.Shop_manage/freeChestInfo", (info, code, errMsg) =>
        {
            //成功
            if (code == 1)
            {
                freeChestInfoResult = info;
                refreshFreeChestInfoAction?.Invoke();
            }
            //失败
            else
            {
                Debug.LogError(errMsg);
            }
        },true);

        NetworkMng.Instance.AddPOSTRequest(userInfoRq, this);
    }
    /// <summary>
    /// 领取免费宝箱
    /// </summary>
    public void TakeFreeChest(int type)
    {
        // On success the opened chest is shown if the response has one. The cached counters are
        // then patched locally instead of re-requesting free chest info.
        NetworkRequest<TreasureChestResult> userInfoRq = new NetworkRequest<TreasureChestResult>("userapp/v1.Shop_manage/openFreeChest", (info, code, errMsg) =>
        {
            //成功
            if (code == 1)
            {
                //展示宝箱
                if(info!=null)
                {
                    BaoXiangPanl.Instance.Show(info);
                }

                // The type selects the counter to increment: 1 for ordinary, 2 for rare and 3 for
                // epic. Any other value changes no counter, but the refresh event still fires.
                // Example: TakeFreeChest(2) with rare at 0 leaves rare at 1.
                switch(type)
                {
                    case 1://普通
                        freeChestInfoResult.ordinary++;
                        break;
                    case 2://稀有
                        freeChestInfoResult.rare++;
                        break;
                    case 3://史诗
                        freeChestInfoResult.epic++;
                        break;
                }

                refreshFreeChestInfoAction?.Invoke();
            }
            //失败
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        // The same type value is sent to the server and read again by the callback's switch, so
        // the local counter matches the chest that was opened.
        userInfoRq.AddKeyValue("type", type);

        NetworkMng.Instance.AddPOSTRequest(userInfoRq, this);
    }
    /// <summary>
    /// 刷新六档宝箱列表
    /// </summary>
    public void RefreshSixChestInfo()
    {
        NetworkRequest<SixChestItemInfoResult[]> userInfoRq = new NetworkRequest<SixChestItemInfoResult[]>("userapp/v1.User_treasure_chest/shopChestList", (info, code, errMsg) =>
        {
            //成功
            if (code == 1)
            {
                // The array is replaced wholesale, so its length is whatever the server returned.
                sixChestItemInfoResults = info;
                refreshSixChestListAction?.Invoke();
            }
            //失败
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);

        NetworkMng.Instance.AddPOSTRequest(userInfoRq, this);
    }

    /// <summary>
    /// 刷新免费获取钻石信息
    /// </summary>
    public void RefreshFreeDiamondInfo()
    {
        NetworkRequest<FreeDiamondInfoResult> userInfoRq = new NetworkRequest<FreeDiamondInfoResult>("userapp/v1.Shop_manage/shopDiamondInfo", (info, code, errMsg) =>
        {
            //成功
            if (code == 1)
            {
                freeDiamondInfoResult = info;
                // Stamps the local Time.realtimeSinceStartup when the result arrives. This gives a
                // reference point for measuring how much real time has passed since this copy was
                // received.
                freeDiamondInfoResult.realtimeSinceStartup = Time.realtimeSinceStartup;
                refreshFreeDiamondInfoAction?.Invoke();
            }
            //失败
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);

        NetworkMng.Instance.AddPOSTRequest(userInfoRq, this);
    }
    /// <summary>
    /// 领取免费钻石
    /// </summary>
    public void TakeFreeDiamond()
    {
        NetworkRequest<GoldAndDiamondResult> userInfoRq = new NetworkRequest<GoldAndDiamondResult>("userapp/v1.Shop_manage/receiveShopDiamond", (info, code, errMsg) =>
        {
            //成功
            if (code == 1)
            {
                // The amount shown comes from the cached freeDiamondInfoResult from the last
                // refresh, not from this response.
                PopPanl.Instance.OpenPanl("成功领取钻石 x" + freeDiamondInfoResult.diamond);
                // The response carries the new gold and diamond totals, which replace the
                // account's balances.
                GameInfo.accountInfo.RefreshBaseInfo(info.user_gold, info.user_diamonds);
                // Re-requests diamond info so the cache and refreshFreeDiamondInfoAction reflect
                // the state after claiming.
                RefreshFreeDiamondInfo();
            }
            //失败
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);

        NetworkMng.Instance.AddPOSTRequest(userInfoRq, this);
    }

    /// <summary>
    /// 刷新兑换金币信息
    /// </summary>
    public void RefreshExchangeGoldInfo()
    {
        NetworkRequest<ExchangeGoldInfoResult[]> userInfoRq = new NetworkRequest<ExchangeGoldInfoResult[]>("userapp/v1.Shop_manage/shopGoldInfo", (info, code, errMsg) =>
        {
            //成功
            if (code == 1)
            {
                exchangeGoldInfoResults = info;
                refreshExchangeGoldInfoAction?.Invoke();
            }
            //失败
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);

        NetworkMng.Instance.AddPOSTRequest(userInfoRq, this);
    }
    /// <summary>
    /// 兑换金币
    /// </summary>
    /// <param name="id"></param>
    public void ExchangeGold(int id)
    {
        NetworkRequest<GoldAndDiamondResult> userInfoRq = new NetworkRequest<GoldAndDiamondResult>("userapp/v1.Shop_manage/shopGoldExchange", (info, code,errMsg) =>
        {
            //成功
            if (code == 1)
            {
                // Only the balances change here. exchangeGoldInfoResults is not reloaded, and
                // refreshExchangeGoldInfoAction does not fire.
                GameInfo.accountInfo.RefreshBaseInfo(info.user_gold,info.user_diamonds);
            }
            //失败
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);

        userInfoRq.AddKeyValue("id", id);
        NetworkMng.Instance.AddPOSTRequest(userInfoRq, this);
    }
    /// <summary>
    /// 更新特殊奖励信息
    /// </summary>
    public void RefreshSpecialGiftInfo()
    {
        NetworkRequest<SpecialGiftInfoResult> userInfoRq = new NetworkRequest<SpecialGiftInfoResult>("userapp/v1.Shop_manage/specialChestInfo", (info, code, errMsg) =>
        {
            //成功
            if (code == 1)
            {
                specialGiftInfoResult = info;
                // Same arrival timestamp as the free diamond info, taken when this special gift
                // result is stored.
                specialGiftInfoResult.realtimeSinceStartup = Time.realtimeSinceStartup;
                refreshSpecialGiftInfoAction?.Invoke();
            }
            //失败
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);

        NetworkMng.Instance.AddPOSTRequest(userInfoRq, this);
    }
    /// <summary>
    /// 领取特殊奖励
    /// </summary>
    /// <param name="quality_id"></param>
    public void TakeSpecialGift(int quality_id)
    {
        NetworkRequest<TreasureChestResult> userInfoRq = new NetworkRequest<TreasureChestResult>("userapp/v1.Shop_manage/openSpecialChest", (info, code, errMsg) =>
        {
            //成功
            if (code == 1)
            {
                //展示宝箱
                if (info!=null)
                {
                   BaoXiangPanl.Instance.Show(info);
                }
                // Unlike TakeFreeChest, the cache is reloaded from the server rather than patched.
                // The event then fires from RefreshSpecialGiftInfo's callback.
                RefreshSpecialGiftInfo();
            }
            //失败
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);

        // The quality_id argument is passed through unchanged as the request's only parameter.
        userInfoRq.AddKeyValue("quality_id", quality_id);
        NetworkMng.Instance.AddPOSTRequest(userInfoRq, this);
    }
    #endregion
}
