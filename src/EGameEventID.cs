/// <summary>
/// Game events the task series listen to.
/// </summary>
public enum EGameEventID
{
    PVPEnd = 1013,
    GameEvnetPlayGradeChange = 1014,
    GameEventPlaryGoldChange = 1015,
    GameEventPlaryDiamondChange = 1016,
}
