/// <summary>
/// 互斥类型: replace swaps out the same buff, coexist always adds, single ignores a duplicate.
/// </summary>
public enum EBuffExclusionType
{
    replace,
    coexist,
    single,
}
