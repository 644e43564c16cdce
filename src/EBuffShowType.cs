/// <summary>
/// 显示类型 of a buff's effect.
/// </summary>
public enum EBuffShowType
{
    none,
    takeTurns,
    perpetual,
}
