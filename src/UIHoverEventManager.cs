/*
 * Forwards pointer enter and exit on a UI element to static hover actions, passing the assigned
 * card on enter; nothing is raised when no listener is subscribed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UIHoverEventManager : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public static UnityAction<CardObject> OnInventoryCardHoverEnter;
    public static UnityAction OnInventoryCardHoverExit;

    [HideInInspector] public CardObject cardObj;

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnInventoryCardHoverEnter?.Invoke(cardObj);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnInventoryCardHoverExit?.Invoke();
    }
}
