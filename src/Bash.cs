/// <summary>
/// Card whose damage equals the total stacks of the user's shield effects, adjusted by the user's
/// damage effects before it hits the current target.
/// </summary>
public class Bash : Card
{
    private System.Collections.Generic.List<ShieldStatusEffect> shields = new System.Collections.Generic.List<ShieldStatusEffect>();

    protected override void CardAction()
    {
        int damage = 0;
        shields = FindStatusEffect.FindShieldEffects(CardUser);
        // Example: shields with 2 and 3 stacks give a base of 5.
        foreach (ShieldStatusEffect shield in shields)
        {
            damage += shield.GetStacks();
        }
        damage = FindStatusEffect.UseDamageEffects(damage, CardUser);
        
        CurrentTarget.health.DoDamage(damage);
    }

    public override string UpdateCardDescription(CombatEntity user)
    {
        int damage = 0;
        // Sums the shields of the given user rather than CardUser, so the preview can be computed
        // for any entity.
        shields = FindStatusEffect.FindShieldEffects(user);
        foreach (ShieldStatusEffect shield in shields)
        {
            damage += shield.GetStacks();
        }
        string updatedText = FindStatusEffect.GetUpdatedDescription(description, damage, user);
        if (CardUser is CombatPlayer)
        {
            descriptionText.text = updatedText;
        }
        return updatedText;
    }
}
