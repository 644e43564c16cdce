/// <summary>
/// 战斗模式.
/// </summary>
public enum EPattern
{
    PVE,
    PVP,
    ProgressNum,
}

/// <summary>
/// The name CiShaDice compares GameInfo.pattern with; the values are EPattern's.
/// </summary>
public static class EFightPattern
{
    public const EPattern ProgressNum = EPattern.ProgressNum;
}
