/// <summary>
/// Data shapes for the shop's server results: currency totals, the timed special gift, the six
/// purchasable chests, free chest progress, the timed free diamonds and the gold exchange offers.
/// </summary>
public class GoldAndDiamondResult {
    /// <summary>
    /// 金币总数
    /// </summary>
    public int user_gold;
    /// <summary>
    /// 钻石总数
    /// </summary>
    public int user_diamonds;
}

public class SpecialGiftInfoResult {
    public string name;
    public int diamond;
    public int quality_id;
    public int surplus_time;
    /// <summary>
    /// ShopItem_Gift takes the seconds elapsed since this stamp away from surplus_time to get the
    /// time remaining.
    /// </summary>
    public float realtimeSinceStartup;
}

public class SixChestItemInfoResult {
    public int id;
    public string name;
    public int consume_diamonds;
    public int quality_id;
}

/// <summary>
/// FreeChestItem pairs slots 0, 1 and 2 with ordinary, rare and epic, and shows the progress value
/// over the matching _num value.
/// </summary>
public class FreeChestInfoResult {
    // 普通宝箱次数
    public int ordinary_num;
    // 稀有宝箱次数
    public int rare_num;
    // 史诗宝箱次数
    public int epic_num;
    // 普通宝箱进度
    public int ordinary;
    // 稀有宝箱进度
    public int rare;
    // 史诗宝箱进度
    public int epic;
}

public class FreeDiamondInfoResult {
    public int diamond;
    public int refresh_time_limit;
    /// <summary>
    /// A value of 1 means the countdown is running; ShopItem_FreeDiamond sets it to 0 once the time
    /// runs out.
    /// </summary>
    public int is_receive;
    public int surplus_time;
    public float realtimeSinceStartup;
}

public class ExchangeGoldInfoResult {
    public int id;
    public int gold;
    /// <summary>
    /// The cost in diamonds, checked against the account before ExchangeGold is sent with id.
    /// </summary>
    public int diamond;
}
