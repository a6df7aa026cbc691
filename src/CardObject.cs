/*
 * Card asset that mirrors the name, cost and front image of the Card component on its prefab,
 * refreshed whenever the asset is enabled. If the prefab is missing or has no Card, a warning is
 * logged and the previous values are kept.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Card", menuName = "Scriptables/CardObject", order = 16)]
public class CardObject : ScriptableObject
{
    public string cardName;
    /// <summary>
    /// Not serialized, so it holds the copied cost only in memory.
    /// </summary>
    private int manaCost;
    [HideInInspector]
    public Sprite frontImage;
    public Sprite bgImage;
    public GameObject cardPrefab;

    private void OnEnable()
    {
        SetValues();
    }

    private void SetValues()
    {
        if (cardPrefab == null)
        {
            Debug.LogWarning("Card Object contains no card prefab reference!");
            return;
        }

        if (!cardPrefab.TryGetComponent(out Card card))
        {
            Debug.LogWarning("CardObject couldn't find card component in prefab!");
            return;
        }

        cardName = card.name;
        manaCost = card.cost;
        frontImage = card.image;
    }
}
