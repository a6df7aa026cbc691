/*
 * Shown only while OnCardDiscardSelection enables it; its trigger reports a cancelled sacrifice as
 * false with a null card.
 */
using UnityEngine;

public class SacrificeDeselect : MonoBehaviour
{
    private void Awake()
    {
        // The object is hidden here after subscribing, so later selection events can still show
        // it.
        gameObject.SetActive(false);
        CombatEvents.OnCardDiscardSelection += SetActiveSacrificeDeselect;
    }

    private void OnDestroy()
    {
        CombatEvents.OnCardDiscardSelection -= SetActiveSacrificeDeselect;
    }

    private void SetActiveSacrificeDeselect(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void TriggerSacrificeDeselect()
    {
        CombatEvents.RaiseCardDiscardedFromSelection(false, null);
    }
}
