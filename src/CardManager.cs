/*
 * Keeps the player's deck as two piles of slot entries, drawable and discarded, shown as slot
 * icons in two grids, and draws random entries into a hand of live Card objects. Each CardAndSlot
 * pairs a card prefab with its slot icon, and the icon's parent grid and white or gray colour
 * follow the pile that holds it. Start builds the deck from the inventory and subscribes to
 * CombatEvents. After that, the enemy's end of turn draws a new hand, the player's end of turn
 * discards the hand, and end and start of game tear down and rebuild the deck. RefreshCards must
 * run after the hand or mana changes so card enabling and the end-turn glow stay correct.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start reads CombatManager with GetComponent on this same GameObject, so the attribute guarantees
/// it is there.
/// </summary>
[RequireComponent(typeof(CombatManager))]
public class CardManager : MonoBehaviour
{
    [Header("Card Management")]
    public int cardsPerNewHand = 5;
    [SerializeField] private Transform cardHand;
    [SerializeField] private GameObject passiveSlotObject;
    
    /// <summary>
    /// Replaced wholesale by InitializeDeck with the inventory's list and emptied by ClearAll.
    /// </summary>
    public List<GameObject> currentDeck = new();

    /// <summary>
    /// Entries that can still be drawn; their slot icons sit under drawableGrid in white.
    /// </summary>
    public List<CardAndSlot> DrawableCards = new();
    /// <summary>
    /// Entries already drawn or added as discarded; their slot icons sit under discardedGrid in
    /// gray, and they are moved back to DrawableCards when that pile runs out.
    /// </summary>
    public List<CardAndSlot> DiscardedCards = new();
    /// <summary>
    /// Live Card instances under cardHand; InstantiateCardPrefab stops adding once this holds 10.
    /// </summary>
    public List<Card> cardsInHand = new();

    [SerializeField] private GridLayoutGroup cardGridLayout;
    [SerializeField] private Transform drawableGrid;
    [SerializeField] private Transform discardedGrid;
    [SerializeField] private GameObject cardSlotPrefab;

    [SerializeField] private EndTurnButton endTurnButton;
    
    [SerializeField] private GameObject liftHighlight;

    public InventoryObject inventoryObject;
    /// <summary>
    /// Holds the entries drawn during one DrawCards call so they reach the discard pile only after
    /// the loop, and is cleared at its end.
    /// </summary>
    private readonly List<CardAndSlot> cardsDrawn = new();

    CombatManager combatManager;

    /// <summary>
    /// Handler for OnAddCard; InstantiateCardSlotPrefab already parents the slot under drawableGrid
    /// in its normal colour, so only the discard case needs reparenting and graying.
    /// </summary>
    private void AddCard(GameObject cardPrefab, bool inDrawables)
    {
        CardAndSlot cardAndSlot = InstantiateCardSlotPrefab(cardPrefab);
        if (inDrawables)
        {
            DrawableCards.Add(cardAndSlot);
            return;
        }

        DiscardedCards.Add(cardAndSlot);
        cardAndSlot.SlotImage.color = Color.gray;
        cardAndSlot.SlotTransform.SetParent(discardedGrid);
    }

    private void DrawCards(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            // When the drawable pile empties mid-draw, every discarded entry is recycled; cards
            // drawn in this call wait in cardsDrawn, so they are never recycled in the same call.
            // Example: 2 drawable, 4 discarded, amount 5: two draws empty the pile, the 4 return,
            // three more draws leave 1 drawable, and all 5 drawn end up discarded.
            if (DrawableCards.Count <= 0)
            {
                if (DiscardedCards.Count <= 0)
                {
                    // Both piles are empty, so drawing stops here with a smaller hand.
                    Debug.LogError("Not enough discarded cards to make new drawable card pile.");
                    break;
                }
                else
                {
                    foreach (CardAndSlot card in DiscardedCards)
                    {
                        DrawableCards.Add(card);
                        card.SlotImage.color = new Color(1, 1, 1, 1);
                        card.SlotTransform.SetParent(drawableGrid);
                    }

                    DiscardedCards.Clear();
                }
            }

            // The integer Random.Range excludes its upper bound, so the index is 0 to Count-1;
            // Count is at least 1 here because the empty case either refilled the pile or left the
            // loop.
            int cardIndex = Random.Range(0, DrawableCards.Count);
            
            // If the hand is already full no Card is spawned, but the entry still leaves the
            // drawable pile below.
            InstantiateCardPrefab(DrawableCards[cardIndex]);

            cardsDrawn.Add(DrawableCards[cardIndex]);
            DrawableCards.RemoveAt(cardIndex);
        }

        // Drawn entries go to the discard pile right away, so the slot grids show a card in hand
        // as discarded.
        foreach (CardAndSlot card in cardsDrawn)
        {
            DiscardedCards.Add(card);
            card.SlotImage.color = Color.gray;
            card.SlotTransform.SetParent(discardedGrid);
        }

        cardsDrawn.Clear();
        RefreshCards();
    }

    private void DrawNewHand()
    {
        DrawCards(cardsPerNewHand);
    }

    private void DiscardHand()
    {
        foreach (Card card in cardsInHand)
        {
            card.DiscardCard();
        }
        cardsInHand.Clear();
    }

    private void OnCardDiscarded(bool player, Card card)
    {
        if (!player)
        {
            return;
        }

        RefreshCards();
    }

    /// <summary>
    /// Bound to OnCardPlayed. Every card in hand is disabled, not just the played one, and they
    /// stay disabled until RefreshCards runs again, for example from OnCardDiscarded for a player
    /// card.
    /// </summary>
    private void RemoveCardFromHand(Card card)
    {
        DisableCards();
        cardsInHand.Remove(card);
    }

    /// <summary>
    /// Bound to OnCardDiscardedFromSelection; a cancelled selection arrives as false with a null
    /// card and is ignored.
    /// </summary>
    private void RemoveCardFromHand(bool cardWasDiscarded, Card card)
    {
        if (!cardWasDiscarded)
        {
            return;
        }
        cardsInHand.Remove(card);
        card.DiscardCard();
    }
    
    /// <summary>
    /// An expended player card leaves the deck for the rest of combat: its entry is taken out of
    /// the discard pile, where drawn entries sit, and its slot icon is destroyed.
    /// </summary>
    private void OnCardExpended(CombatEntity user, CardAndSlot cardAndSlot)
    { 
        if (user != combatManager.player)
        {
            return;
        }

        DiscardedCards.Remove(cardAndSlot);
        Destroy(cardAndSlot.SlotTransform.gameObject);
    }

    private void InstantiateCardPrefab(CardAndSlot cardAndSlot)
    {
        GameObject cardPrefab = cardAndSlot.CardPrefab;

        // The limit is checked before instantiating, so an eleventh card is never spawned.
        if (cardsInHand.Count >= 10)
        {
            return;
        }
       
        Card card = Instantiate(cardPrefab, cardHand).GetComponent<Card>();

        cardsInHand.Add(card);

        // Runs after the Add so the spacing counts the new card.
        UpdateCardGrid(card);

        card.SetCardUser(combatManager.player);
        card.SetOtherSide(combatManager.enemy);
        card.passiveSlotObject = passiveSlotObject;
        card.liftHighlight = liftHighlight;
        card.CardAndSlot = cardAndSlot;
        card.InitializeCard();
    }

    /// <summary>
    /// Builds an entry whose slot icon shows the prefab Card's image under drawableGrid; the caller
    /// chooses which list gets it.
    /// </summary>
    private CardAndSlot InstantiateCardSlotPrefab(GameObject cardPrefab)
    {
        CardAndSlot cardAndSlot = new();
       
        GameObject cardSlot = Instantiate(cardSlotPrefab, drawableGrid);
        Card card = cardPrefab.GetComponent<Card>();
        Image slotSprite = cardSlot.GetComponent<Image>();
        slotSprite.sprite = card.image;

        cardAndSlot.CardPrefab = cardPrefab;
        cardAndSlot.SlotTransform = cardSlot.transform;
        cardAndSlot.SlotImage = slotSprite;

        return cardAndSlot;
    }

    /// <summary>
    /// Up to 5 cards use spacing 2; beyond that the spacing goes 5 more negative per card, so the
    /// cards overlap. Example: 8 cards give (8-5)*-5 = -15. As an OnCardPlayed handler it is
    /// subscribed after RemoveCardFromHand, so it sees the hand without the played card.
    /// </summary>
    private void UpdateCardGrid(Card card)
    {        
        if (cardsInHand.Count > 5)
        {
            cardGridLayout.spacing = new Vector2((cardsInHand.Count - 5) * -5, 0);

            return;
        }

        cardGridLayout.spacing = new Vector2(2, 0);
    }

    /// <summary>
    /// A card is enabled when its cost is at most the player's current Mana. The end-turn button
    /// glows only when no card is affordable, which includes an empty hand. Example: Mana 1 with
    /// costs 2 and 3 disables both cards and turns the glow on.
    /// </summary>
    public void RefreshCards()
    {
        bool canEndTurn = false;

        foreach (Card card in cardsInHand)
        {
            if (card.cost <= combatManager.player.Mana)
            {
                card.CardEnabled(true);
                canEndTurn = true;
            }
            else
            {
                card.CardEnabled(false);
            }
        }

        if (canEndTurn == false)
        {
            endTurnButton.TryEnableGlow(true);
        }
        else
        {
            endTurnButton.TryEnableGlow(false);
        }
    }

    public void DisableCards()
    {
        foreach (Card card in cardsInHand)
        {
            card.CardEnabled(false);
        }
    }

    public void ResetCardTargets()
    {
        foreach (Card card in cardsInHand)
        {
            card.ResetCurrentTarget();
        }
    }

    /// <summary>
    /// Keeps every hand card disabled for the given delay, then re-evaluates them against mana.
    /// </summary>
    private IEnumerator CardDelay(float seconds)
    {
        DisableCards();
        yield return new WaitForSeconds(seconds + 0.01f);
        RefreshCards();
    }

    /// <summary>
    /// The hand is discarded before the lists are cleared. Slot icons are not destroyed here;
    /// DestroyLeftovers, also bound to OnEndGame, removes them from both grids.
    /// </summary>
    private void ClearAll()
    {
        DiscardHand();

        currentDeck.Clear();
        DiscardedCards.Clear();
        DrawableCards.Clear();
    }

    /// <summary>
    /// Appends to DrawableCards, so earlier entries remain unless ClearAll ran first. It runs from
    /// Start and again on every OnStartGame.
    /// </summary>
    private void InitializeDeck()
    {
        currentDeck = inventoryObject.GetCardObjects();

        foreach (GameObject cardPrefab in currentDeck)
        {
            CardAndSlot cardAndSlot = InstantiateCardSlotPrefab(cardPrefab);
            DrawableCards.Add(cardAndSlot);
        }

        DrawNewHand();
        RefreshCards();
    }

    private void DestroyLeftovers()
    { 
        // Unity's Destroy takes effect at the end of the frame, so the children can be iterated
        // while they are destroyed.
        foreach (Transform drawableCardSlot in drawableGrid)
        {
            Destroy(drawableCardSlot.gameObject);
        }

        foreach (Transform discardedCardSlot in discardedGrid)
        {
            Destroy(discardedCardSlot.gameObject);
        }
    }

    private void Start()
    {
        combatManager = gameObject.GetComponent<CombatManager>();
        InitializeDeck();

        // Subscriptions come after InitializeDeck, so the first deck is built without waiting for
        // OnStartGame. The two OnCardPlayed handlers fire in subscription order.
        CombatEvents.OnCardPlayed += RemoveCardFromHand;
        CombatEvents.OnCardDiscardedFromSelection += RemoveCardFromHand;
        CombatEvents.OnCardPlayed += UpdateCardGrid;
        CombatEvents.OnCardExpended += OnCardExpended;
        CombatEvents.OnCardDiscarded += OnCardDiscarded;
        CombatEvents.OnAddCard += AddCard;
        CombatEvents.OnEndEnemyTurn += DrawNewHand;
        CombatEvents.OnEndPlayerTurn += DiscardHand;
        CombatEvents.OnEndGame += ClearAll;
        CombatEvents.OnStartGame += InitializeDeck;
        CombatEvents.OnEndGame += DestroyLeftovers;
    }
    
    /// <summary>
    /// The events are static and hold delegates to this instance, so every subscription is removed
    /// here.
    /// </summary>
    private void OnDestroy()
    {
        CombatEvents.OnCardPlayed -= RemoveCardFromHand;
        CombatEvents.OnCardDiscardedFromSelection -= RemoveCardFromHand;
        CombatEvents.OnCardPlayed -= UpdateCardGrid;
        CombatEvents.OnCardExpended -= OnCardExpended;
        CombatEvents.OnCardDiscarded -= OnCardDiscarded;
        CombatEvents.OnAddCard -= AddCard;
        CombatEvents.OnEndEnemyTurn -= DrawNewHand;
        CombatEvents.OnEndPlayerTurn -= DiscardHand;
        CombatEvents.OnEndGame -= ClearAll;
        CombatEvents.OnStartGame -= InitializeDeck;
        CombatEvents.OnEndGame -= DestroyLeftovers;
    }
}
