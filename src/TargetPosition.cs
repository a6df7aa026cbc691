/// <summary>
/// Five places a step can aim: card target, card position, screen center, other side, card user.
/// </summary>
public enum TargetPosition
{
    CardTarget,
    CardPosition,
    CenterOfScreen,
    OtherSide,
    CardUser
}
