/// <summary>
/// Two action choices: play a card or end the turn.
/// </summary>
public enum PlayCardOrEndTurn
{
    PlayCard,
    EndTurn
}
