/*
 * Card that needs a sacrifice before it acts. PlayCard only primes it and opens discard selection.
 * PlayIfPrimed then either pays the cost and deals several timed hits, or, if the selection was
 * cancelled, returns the card to the hand.
 */
using System.Collections;
using UnityEngine;

public class SpectralBarrageOld : DamageCard
{
    [SerializeField] private float secondsBetweenAttacks = 1f;
    [SerializeField] private int attacks = 3;

    private bool primed;

    public override void PlayCard()
    {
        primed = true;
        CombatEvents.RaiseCardDiscardSelection(true);
    }

    protected override void CardAction()
    {
        CombatEvents.RaiseCardPlayed(this);
        CardUser.Mana -= cost;

        Debug.Log("Yes");
        StartCoroutine(DamageBarrage());
    }

    private IEnumerator DamageBarrage()
    { 
        // With 3 attacks and a 1 s gap, hits land at 0, 1 and 2 s and the card is discarded at 3
        // s. Death is checked once, after all hits.
        for (int i = 0; i < attacks; i++)
        {
            DoDamage();

            yield return new WaitForSeconds(secondsBetweenAttacks);
        }

        if (CurrentTarget.health.dead)
        {
            CombatEvents.RaiseOnDeath(CurrentTarget);
        }
        DiscardCard();
    }

    public override void EnableDiscardButton(bool enable)
    {
        // While primed the base call is skipped, so this card's own discard button stays unchanged
        // during the selection it opened.
        if (!primed)
        {
            base.EnableDiscardButton(enable);
        }
    }

    private void PlayIfPrimed(bool cardWasDiscarded, Card card)
    {
        // Only the primed instance reacts. It clears primed and closes the selection before acting
        // on the result.
        if (!primed) return;

        primed = false;
        CombatEvents.RaiseCardDiscardSelection(false);
        if (cardWasDiscarded)
        {
            CardAction();
        }
        else
        {
            GetComponent<LiftCard>().ReturnCard();
        }
    }

    protected override void Awake() 
    {
        base.Awake();
        CombatEvents.OnCardDiscardedFromSelection += PlayIfPrimed;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        CombatEvents.OnCardDiscardedFromSelection -= PlayIfPrimed;
    }
}
