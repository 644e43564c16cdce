/// <summary>
/// 网络请求的数据
/// </summary>
public class DiceInfoForNetwork
{/// <summary>
/// 方块编号
/// </summary>
    public int block_number;
    /// <summary>
    /// 方块ID
    /// </summary>
    public int block_id;
    /// <summary>
    /// 是否拥有
    /// </summary>
    public int is_have;
    /// <summary>
    /// 方块等级
    /// </summary>
    public int level;
}

/// <summary>
/// 单个方块信息
/// </summary>
public class SingleDiceInfo
{
    /// <summary>
    /// 方块ID
    /// </summary>
    public int block_id;
    /// <summary>
    /// 方块等级
    /// </summary>
    public int level;
    /// <summary>
    /// 方块碎片数量
    /// </summary>
    public int debris_num;
    /// <summary>
    /// 升级状态（0代表不可升级，1代表可升级）
    /// </summary>
    public int upgrade_state;
    /// <summary>
    /// 升级所需金额
    /// </summary>
    public int expend_gold;
    /// <summary>
    /// 升级所需碎片个数
    /// </summary>
    public int expend_debris;
}
