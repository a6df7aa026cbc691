/// <summary>
/// Status effect type that adds nothing to CombatStatusEffect.
/// </summary>
public class NotShield : CombatStatusEffect
{
}
