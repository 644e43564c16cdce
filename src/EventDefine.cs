/// <summary>
/// 事件定义. EndOfGame is EventType.EndGame; SaDanDice listens to KillMonster as 1005.
/// </summary>
public enum EventDefine
{
    EndOfGame = (int)EventType.EndGame,
    KillMonster = 1005,
    GetNumChange = 1009,
}
