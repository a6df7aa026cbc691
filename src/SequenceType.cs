/// <summary>
/// Five step kinds: nothing, VFX, SFX, an action or an animation.
/// </summary>
public enum SequenceType
{
    Nothing,
    VFX,
    SFX,
    Action,
    Animation
}
