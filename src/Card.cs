/*
 * Abstract base for every combat card: it wires up its UI, resolves whom it targets, pays its cost
 * and plays a timed sequence of effects before removing itself. Awake pulls UI references from
 * CardReferences and subscribes to combat events. The owner then calls SetCardUser and
 * SetOtherSide before InitializeCard, which fills the UI and picks the intended target. PlayCard
 * either waits for a sacrificed card or raises the played event, spends mana and starts
 * CardSequence, whose steps run VFX, sounds, animations and the subclass's CardAction. When the
 * sequence ends, the target's death is reported and the card is discarded and destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public abstract class Card : MonoBehaviour
{
    #region Fields
    
    [Header("Properties")]
    public new string name = "Namn";
    public int cost = 1;
    [TextArea(4, 10)] public string description = "Sample Text";
    [TextArea(3, 6)] public string inventoryDescription = "Sample Text";
    [SerializeField]
    private List<Sequence> sequence = new List<Sequence>();
    private Button cardButton;
    private TextMeshProUGUI nameText;
    private Image cardImage;
    private TextMeshProUGUI manaText;
    protected TextMeshProUGUI descriptionText;
    private GameObject discardButton;
    private LiftCard liftCard;
    
    [HideInInspector]
    public GameObject passiveSlotObject;
    
    [HideInInspector] 
    public GameObject liftHighlight;
    
    public CardAndSlot CardAndSlot;
    /// <summary>
    /// Parent for spawned VFX, also passed to status effects; it stays null when the card has no
    /// parent Canvas.
    /// </summary>
    protected Transform CanvasTransform;

    
    public Sprite image;
    
    [SerializeField] private bool requiresCardSacrifice;
    public bool hasPassive;

    [Tooltip("Delay som förhindrar att man gör någonting medan kortet utför sin animation eller liknande.")]
    public FMODUnity.EventReference playCardSfx;

    [SerializeField] private CardTarget cardTarget;

    protected CombatEntity CardUser;
    protected CombatEntity OtherSide;
    protected CombatEntity CardIntendedTarget;
    /// <summary>
    /// Where effects actually land. It starts as CardIntendedTarget, can be redirected with
    /// SetCurrentTarget, and ResetCurrentTarget restores the intended one.
    /// </summary>
    protected CombatEntity CurrentTarget;
    /// <summary>
    /// True while a card that needs a sacrifice waits for the player to pick one.
    /// </summary>
    private bool primed;

    #endregion

    #region Card Setup

    public void SetCardUser(CombatEntity newUser) => CardUser = newUser;

    public CombatEntity GetCardUser() => CardUser;
    public void SetOtherSide(CombatEntity newOtherSide) => OtherSide = newOtherSide;

    public void SetCardIntendedTarget(CombatEntity newIntendedTarget) => CardIntendedTarget = newIntendedTarget;

    public void SetCurrentTarget(CombatEntity newTarget) => CurrentTarget = newTarget;
    public void ResetCurrentTarget() => SetCurrentTarget(CardIntendedTarget);

    /// <summary>
    /// Needs Awake to have filled the UI references and needs CardUser and OtherSide to be set,
    /// since the intended target is copied from them here. For a cardTarget value other than the
    /// two handled, the intended target is left as it was.
    /// </summary>
    public void InitializeCard()
    {
        nameText.text = name;
        cardImage.sprite = image;
        manaText.text = cost.ToString();
        // Writes the raw text first; the call below replaces it with the computed text for player
        // cards.
        descriptionText.text = description;
        UpdateCardDescription(CardUser);
        switch (cardTarget)
        {
            case CardTarget.OtherSide:
                SetCardIntendedTarget(OtherSide);
                break;
            case CardTarget.CardUser:
                SetCardIntendedTarget(CardUser);
                break;
        }
        ResetCurrentTarget();
        GetComponent<LiftCard>().InitializeLift();
    }
    
    #endregion
    
    public void DiscardCard()
    {
        // The flag tells listeners whether the player owned the card; the event is raised before
        // the object is destroyed.
        CombatEvents.RaiseCardDiscarded(CardUser is CombatPlayer, this);
        Destroy(gameObject);
    }

    public virtual void EnableDiscardButton(bool enable)
    {
        discardButton.SetActive(enable);
    }
    
    public virtual void PlayCard()
    {
        // Only player cards wait for a sacrifice; other users play such cards straight away.
        if (requiresCardSacrifice && CardUser is CombatPlayer)
        {
            primed = true;
            CombatEvents.RaiseCardDiscardSelection(true);
            return;
        }

        CombatEvents.RaiseCardPlayed(this);
        CardUser.Mana -= cost;
        StartCoroutine(CardSequence());
    }

    /// <summary>
    /// Every card with requiresCardSacrifice receives this event, but only the primed one acts. The
    /// selection UI is closed in all cases.
    /// </summary>
    private void PlayIfPrimed(bool cardWasDiscarded, Card card)
    {
        CombatEvents.RaiseCardDiscardSelection(false);
        if (!primed) return;

        if (cardWasDiscarded)
        {
            CombatEvents.RaiseCardPlayed(this);
            CardUser.Mana -= cost;
            StartCoroutine(CardSequence());
        }
        else
        {   //Return card to player hand
            // When no card was discarded, the card is un-primed and lifted back into the hand.
            primed = false;
            liftCard.ReturnCard();
        }
    }

    #region Passive
    
    /// <summary>
    /// Adapts the parameterless status-applied event to UpdateCardDescription for the card's own
    /// user.
    /// </summary>
    protected void DoUpdateCardDescription() => UpdateCardDescription(CardUser);

    /// <summary>
    /// The default returns the text unchanged; subclasses compute their numbers and write the UI
    /// text themselves.
    /// </summary>
    public virtual string UpdateCardDescription(CombatEntity user)
    {
        return description;
    }
    #endregion
    
    public virtual void PlayPassive() { /*Default implementations should contain nothing*/ }

    #region Action
    
    protected abstract void CardAction();
    
    protected IEnumerator CardSequence()
    {
        // An empty sequence only logs an error; the card is still discarded below without ever
        // running CardAction.
        if (sequence.Count == 0) Debug.LogError("Card Sequence is empty");

        for (int i = 0; i < sequence.Count; i++)
        {
            // Example: delays of 0.2 and 0.5 run the first step at 0.2 s and the second at 0.7 s.
            yield return new WaitForSeconds(sequence[i].delay);
            SequenceAction(i);
        }

        //Sletta kortet efter sekvensen är klar
        yield return null;

        // After one extra frame, only CurrentTarget is checked for death, so a kill on another
        // entity is not reported here.
        if (CurrentTarget.health.dead)
        {
            CombatEvents.RaiseOnDeath(CurrentTarget);
        }
        DiscardCard();
    }

    private void SequenceAction(int i)
    {
        switch (sequence[i].type)
        {
            case SequenceType.VFX:
                
                // CenterOfScreen gives screen pixel coordinates, while the other choices are
                // transform positions; the z component is dropped.
                Vector2 spawnPosition = (Vector2) (sequence[i].position switch
                {
                    TargetPosition.CardTarget => CurrentTarget.transform.position,
                    TargetPosition.CardPosition => transform.position,
                    TargetPosition.CenterOfScreen => new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f),
                    TargetPosition.OtherSide => OtherSide.transform.position,
                    TargetPosition.CardUser => CardUser.transform.position,
                    _ => throw new ArgumentOutOfRangeException()
                });

                Instantiate(sequence[i].prefab, spawnPosition, Quaternion.identity, CanvasTransform);
                break;
            case SequenceType.SFX:
                AudioManager.Instance.PlaySound(this.sequence[i].sfx);
                break;
            case SequenceType.Action:
                CardAction();
                break;
            case SequenceType.Animation:
                // Triggers the animator of the card's user, whoever the target is.
                CardUser.animator.SetTrigger(sequence[i].animationTrigger);
                break;
            case SequenceType.Nothing:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    #endregion
    
    
    #region Life Cycle
    
    public void CardEnabled(bool enable) => liftCard.EnableLift(enable);

    /// <summary>
    /// Requires CardReferences and LiftCard on the same object. Setting reference.card lets the
    /// card's button forward clicks here.
    /// </summary>
    protected virtual void Awake()
    {
        var canvas = GetComponentInParent<Canvas>();
        if (canvas != null) CanvasTransform = canvas.transform;
        
        CardReferences reference = GetComponent<CardReferences>();
        discardButton = reference.discardButton;
        nameText = reference.cardName;
        cardImage = reference.cardImage;
        manaText = reference.cardMana;
        descriptionText = reference.cardDescription;
        reference.card = this;
        liftCard = GetComponent<LiftCard>();
        
        CombatEvents.OnCardDiscardSelection += EnableDiscardButton;
        CombatEvents.OnStatusEffectApplied += DoUpdateCardDescription;
        // requiresCardSacrifice is read again in OnDestroy, so it must keep the same value from
        // Awake to OnDestroy for this subscription to be removed.
        if (requiresCardSacrifice)
        {
            CombatEvents.OnCardDiscardedFromSelection += PlayIfPrimed;
        }
    }

    /// <summary>
    /// Removes every static handler added in Awake; subclasses that override Awake or OnDestroy
    /// must call the base version.
    /// </summary>
    protected virtual void OnDestroy()
    {
        CombatEvents.OnCardDiscardSelection -= EnableDiscardButton;
        CombatEvents.OnStatusEffectApplied -= DoUpdateCardDescription;
        if (requiresCardSacrifice)
        {
            CombatEvents.OnCardDiscardedFromSelection -= PlayIfPrimed;
        }
    }
    #endregion
}
