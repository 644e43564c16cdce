/// <summary>
/// 事件类型 (global, so it hides UnityEngine.EventType). Values are EventCenter keys.
/// </summary>
public enum EventType
{
    DiceInit = 1001,
    EndGame = 1003,
    DiceDestroy = 1004,
    SINGLEDICE_UP = 1006,
    /// <summary>
    /// Same event as SINGLEDICE_UP (NotGetDiceCell listens to it).
    /// </summary>
    碎片改变 = SINGLEDICE_UP,
    UpgrateSpEnd = 1007,
    金币不足 = 1008,
}
