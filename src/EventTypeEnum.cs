/// <summary>
/// PVP_FIGHT_END is EGameEventID.PVPEnd (the PVP task series listen to it).
/// </summary>
public enum EventTypeEnum
{
    SHOW_CHALLENGE_BUTTON = 1012,
    PVP_FIGHT_END = (int)EGameEventID.PVPEnd,
}
