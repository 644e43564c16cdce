/// <summary>
/// 每日任务配置表
/// </summary>
public class DailyTaskInfo
{
    public int id;
    public string name;
    public string txt;
    public int parameter;
    public int gold;
    public int diamond;
    public int experience;
    public int task_points;
    public int progress;
    public int is_receive;
}

/// <summary>
/// Per-user progress from the server; parameter here is current progress, copied into
/// DailyTaskInfo.progress.
/// </summary>
public class DailyTaskProgressInfo
{
    public int id;
    public int parameter;
    public int is_receive;
}

/// <summary>
/// 成就任务表
/// </summary>
public class AchievementTaskInfo
{
    /// <summary>
    /// 任务ID
    /// </summary>
    public int id;
    /// <summary>
    /// 成就任务分类
    /// </summary>
    public string task;
    /// <summary>
    /// 任务描述
    /// </summary>
    public string task_txt;
    /// <summary>
    /// 任务完成参数
    /// </summary>
    public int parameter;
    /// <summary>
    /// 大序列
    /// </summary>
    public int big_series;
    /// <summary>
    /// 小序列
    /// </summary>
    public int series;
    /// <summary>
    /// 奖励金币数量
    /// </summary>
    public int gold;
    /// <summary>
    /// 奖励钻石数量
    /// </summary>
    public int diamond;
}

/// <summary>
/// 用户成就任务结构
/// </summary>
public class AchievementTaskItemResult
{
    /// <summary>
    /// 任务id
    /// </summary>
    public int id;
    /// <summary>
    /// 成就大序列
    /// </summary>
    public int big_series;
    /// <summary>
    /// 成就小序列
    /// </summary>
    public int series;
    /// <summary>
    /// 任务进度
    /// </summary>
    public int record;
    /// <summary>
    /// 是否已领取
    /// 1=是 0=否
    /// </summary>
    public int is_receive;

    /// <summary>
    /// Filled on the client from the config by big_series and series, not from the server.
    /// </summary>
    public AchievementTaskInfo info;
}

/// <summary>
/// 每日任务积分宝箱表
/// </summary>
public class DailyTaskScoreChestInfo
{
    /// <summary>
    /// 是否已领取
    /// 1=是 0=否
    /// </summary>
    public int is_receive;
    /// <summary>
    /// 已获得积分
    /// </summary>
    public int task_points;
    /// <summary>
    /// 需要获得积分
    /// </summary>
    public int integral;
    /// <summary>
    /// 宝箱id
    /// </summary>
    public int box_id;
    /// <summary>
    /// 获得品质
    /// </summary>
    public int quality_id;
}

/// <summary>
/// 日常任务赠送
/// </summary>
public class DailyTaskGiftInfo
{
    /// <summary>
    /// 金币数量
    /// </summary>
    public int gold;
    /// <summary>
    /// 钻石数量
    /// </summary>
    public int diamond;
    /// <summary>
    /// 宝箱id
    /// </summary>
    public int box_id;
    /// <summary>
    /// 品质
    /// </summary>
    public int quality_id;
    /// <summary>
    /// 领取金币状态
    /// 0=未领 1=已领
    /// </summary>
    public int is_gold;
    /// <summary>
    /// 领取钻石状态
    /// 0=未领 1=已领
    /// </summary>
    public int is_diamond;
    /// <summary>
    /// 领取宝箱状态
    /// 0=未领 1=已领
    /// </summary>
    public int is_chest;
}
