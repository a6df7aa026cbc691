/*
 * Button handler that reports its parent Card as sacrificed and then discards it.
 */
using UnityEngine;

public class SacrificeCard : MonoBehaviour
{
    private Card card;

    private void Awake()
    {
        card = GetComponentInParent<Card>();
    }

    public void TriggerSacrificeCard()
    {
        CombatEvents.RaiseCardDiscardedFromSelection(true, card);
        card.DiscardCard();
    }
}
