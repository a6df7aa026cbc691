/// <summary>
/// Two values naming a card's target: the other side or the card user.
/// </summary>
public enum CardTarget
{
    OtherSide,
    CardUser
}
