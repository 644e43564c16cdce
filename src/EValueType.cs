/// <summary>
/// 数值类型: the value a ValueBuffInfo changes.
/// </summary>
public enum EValueType
{
    ATK,
    ATKSpeed,
    Crit,
    Kill,
    Speed,
    BuckleBlood,
}
