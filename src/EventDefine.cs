/// <summary>
/// 事件定义. EndOfGame is EventType.EndGame.
/// </summary>
public enum EventDefine
{
    EndOfGame = (int)EventType.EndGame,
    KillMonster = 1005,
    GetNumChange = 1009,
}
