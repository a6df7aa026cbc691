using System.Collections;
using UnityEngine;

/// <summary>
/// Damage card that asks for a discard first and then hits several times.
/// </summary>
public class SpectralBarrageOld : DamageCard
{
    [SerializeField] private float secondsBetweenAttacks = 1f;
    [SerializeField] private int attacks = 3;

    private bool primed;

    /// <summary>
    /// Does not act yet; the attack waits for the next card discarded.
    /// </summary>
    public override void PlayCard()
    {
        primed = true;
        CombatEvents.RaiseCardDiscardSelection(true);
    }

    protected override void CardAction()
    {
        CombatEvents.RaiseCardPlayed(this);
        // Mana is spent only once the discard happens, not when the card is dropped.
        CardUser.Mana -= cost;

        Debug.Log("Yes");
        StartCoroutine(DamageBarrage());
    }

    private IEnumerator DamageBarrage()
    { 
        // With the defaults this deals three hits one second apart, with a final wait after the
        // last.
        for (int i = 0; i < attacks; i++)
        {
            DoDamage();

            yield return new WaitForSeconds(secondsBetweenAttacks);
        }
    }

    public override void EnableDiscardButton(bool enable)
    {
        // Keeps this card from being discarded as its own sacrifice while primed.
        if (!primed)
        {
            base.EnableDiscardButton(enable);
        }
    }

    private void PlayIfPrimed(bool ignore, Card card)
    {
        // Runs on any discard by anyone while primed, and primed is never cleared here.
        if (primed)
        {
            CardAction();
        }
    }

    protected override void Awake() 
    {
        base.Awake();
        CombatEvents.OnCardDiscarded += PlayIfPrimed;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        CombatEvents.OnCardDiscarded -= PlayIfPrimed;
    }
}
