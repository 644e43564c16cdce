/// <summary>
/// OnExitGame is EventType.EndGame (1003).
/// </summary>
public enum AllEventType
{
    OnExitGame = (int)EventType.EndGame,
}
