/// <summary>
/// Doubles every shield effect on the card's user by adding each shield's own stack count, so 4
/// stacks become 8. It then refreshes the health bar and always expends the card.
/// </summary>
public class DoubleBlock : Card
{
    private System.Collections.Generic.List<ShieldStatusEffect> shields = new System.Collections.Generic.List<ShieldStatusEffect>();

    protected override void CardAction()
    {
        shields = FindStatusEffect.FindShieldEffects(CardUser);
        foreach (ShieldStatusEffect shield in shields)
        {
            shield.AddStacks(shield.GetStacks());
        }

        CardUser.health.UpdateHealthBar();
        CombatEvents.RaiseCardExpended(CardUser, CardAndSlot);
    }
}
