/// <summary>
/// Six states covering player and enemy turns, their ends, idle, and end.
/// </summary>
public enum CurrentGameState
{
    PlayerTurn,
    PlayerEndTurn,
    EnemyTurn,
    EnemyEndTurn,
    Idle,
    End
}
