/*
 * Lets a player drag a card. AttachToPointer reparents the card to the canvas, and Update then
 * moves it with the mouse while highlighting the target area and, for passive cards, the passive
 * slot. ReleaseFromPointer plays the card when it is dropped over the target area; otherwise
 * ReturnCard restores its parent, sibling index and position. InitializeLift must run after the
 * Card's highlight fields are set. The attached flag makes repeated attach or release calls do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LiftCard : MonoBehaviour
{
    private bool moveWithPointer;
    private RectTransform rectTransform;
    private Vector2 originalPosition;
    private CardReferences cardReferences;

    private GameObject targetHighlightObject;
    private RectTransform targetRectTransform;
    private Highlight targetHighlight;

    private GameObject passiveSlotObject;
    private RectTransform passiveSlotRectTransform;
    private Highlight passiveSlotHighlight;

    private Card card;

    private Transform objectTransform;
    private Transform canvasTransform;

    [SerializeField] private GameObject descriptionPoint;

    [SerializeField] private GameObject liftArea;
    [SerializeField] private GameObject liftBlock;

    private bool hasPassive;
    private Transform originalParent;
    private int originalSiblingIndex;
    private bool attached;

    private void Awake()
    { 
        rectTransform = GetComponent<RectTransform>();
        cardReferences = GetComponent<CardReferences>();
        objectTransform = transform;
    }

    private void OnEnable()
    {
        // Uses the nearest parent Canvas; if there is none, canvasTransform stays null and
        // AttachToPointer would move the card to the scene root.
        Canvas mainCanvas = GetComponentInParent<Canvas>();
        if (mainCanvas != null)
        {
            canvasTransform = mainCanvas.transform;
        }
    }

    public void InitializeLift()
    { 
        card = cardReferences.card;
        // This is an exact type match, so cards used by subclasses of CombatPlayer also return
        // here, and their highlight references stay unset.
        if (card.GetCardUser().GetType() != typeof(CombatPlayer))
        {
            return;
        }

        targetHighlightObject = card.liftHighlight;
        targetRectTransform = targetHighlightObject.GetComponent<RectTransform>();
        targetHighlight = targetHighlightObject.GetComponent<Highlight>();

        hasPassive = card.hasPassive;

        if (!hasPassive)
        {
            return;
        }

        passiveSlotObject = card.passiveSlotObject;
        passiveSlotRectTransform = passiveSlotObject.GetComponent<RectTransform>();
        passiveSlotHighlight = passiveSlotObject.GetComponent<Highlight>();
    }

    public void EnableLift(bool enable)
    {
        // liftArea and liftBlock are always set to opposite states.
        liftArea.SetActive(enable);
        liftBlock.SetActive(!enable);
    }

    private void Update()
    {
        if (!moveWithPointer)
        {
            return;
        }

        rectTransform.position = Input.mousePosition;

        if (RectTransformUtility.RectangleContainsScreenPoint(targetRectTransform, Input.mousePosition))
        {
            targetHighlight.SetHigherlight();
        }
        else
        {
            targetHighlight.SetLowerlight();
        }

        // The passive slot is tested only for cards that have one.
        if (!hasPassive)
        {
            return;
        }

        if (RectTransformUtility.RectangleContainsScreenPoint(passiveSlotRectTransform, Input.mousePosition))
        {
            passiveSlotHighlight.SetHigherlight();
        }
        else
        {
            passiveSlotHighlight.SetLowerlight();
        }
    }

    public void AttachToPointer()
    {
        if (attached)
        {
            return;
        }

        attached = true;

        // Saved so ReturnCard can restore the card's place and order in the hand layout.
        originalParent = objectTransform.parent;
        originalSiblingIndex = objectTransform.GetSiblingIndex();
        originalPosition = rectTransform.position;

        objectTransform.SetParent(canvasTransform);

        moveWithPointer = true;
        targetHighlightObject.SetActive(true);

        if (hasPassive)
        {
            passiveSlotObject.SetActive(true);
        }

        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlaySfxLiftCard();
        }
    }

    public void ReleaseFromPointer()
    {
        if (!attached)
        {
            return;
        }

        attached = false;

        // The drop position is tested before the highlights are hidden and decides whether the
        // card is played or returned.
        bool inTargetHighlight = RectTransformUtility.RectangleContainsScreenPoint(targetRectTransform, Input.mousePosition);

        moveWithPointer = false;
        targetHighlightObject.SetActive(false);

        if (hasPassive)
        {
            passiveSlotObject.SetActive(false);
        }

        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlaySfxPlaceCard();
        }

        if (inTargetHighlight)
        {
            card.PlayCard();
            // A scale of zero hides the played card; ReturnCard sets the scale back to one.
            rectTransform.localScale = Vector3.zero;
        }
        else
        {
            ReturnCard();
        }
    }

    public void ReturnCard()
    { 
        rectTransform.localScale = Vector3.one;
        objectTransform.SetParent(originalParent);
        objectTransform.SetSiblingIndex(originalSiblingIndex);
        rectTransform.position = originalPosition;

        // Shows the description again if the pointer is still over the returned card.
        if (RectTransformUtility.RectangleContainsScreenPoint(rectTransform, Input.mousePosition))
        {
            descriptionPoint.SetActive(true);
        }
    }
}
