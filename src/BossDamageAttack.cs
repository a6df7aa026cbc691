/// <summary>
/// Damage card that halves its damage by integer division when the user has no shield effects, so 5
/// becomes 2. Both branches then deal damage the same way.
/// </summary>
public class BossDamageAttack : DamageCard
{
    private System.Collections.Generic.List<ShieldStatusEffect> shields = new System.Collections.Generic.List<ShieldStatusEffect>();

    protected override void CardAction()
    {
        shields = FindStatusEffect.FindShieldEffects(CardUser);
        if (shields.Count == 0)
        {
            damage /= 2;
            DoDamage();
        }
        else
        {
            DoDamage();
        }
    }
}
