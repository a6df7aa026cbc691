using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemGet : MonoBehaviour
{
    public Animator ItemGetAnimator;
    public string AnimationStateName;
    public Image ItemImage;
    public TextMeshProUGUI ItemName;

    //Code run when values are changed - used here for checking if variables are ok to avoid vanilla nulls
    private void OnValidate()
    {
        if (isActiveAndEnabled && ItemGetAnimator == null)
        {
            Debug.LogWarning("Animator reference missing!", this);
        }
    }

    // Start is called before the first frame update
    // Memasukan PlayItemGetAnims
    private void Start()
    {
        // Static event; the matching unsubscribe in OnDestroy keeps a destroyed popup from being
        // called.
        InventoryObject.OnAddedIntoInventory += PlayItemGetAnim;
    }

    private void PlayItemGetAnim(ScriptableObject objectAdded)
    {
        if (objectAdded is CardObject)
        {
            CardObject cardObj = objectAdded as CardObject;

            ItemName.text = cardObj.cardName;
            ItemImage.sprite = cardObj.frontImage;
        }

        // This is checked separately, so an asset of neither type still plays the animation with
        // the previous name and picture.
        if (objectAdded is ItemObject)
        {
            ItemObject itemObj = objectAdded as ItemObject;

            ItemName.text = itemObj.itemName;
            ItemImage.sprite = itemObj.itemImage;
        }

        ItemGetAnimator.Play(AnimationStateName);
    }

    private void OnDestroy()
    {
        InventoryObject.OnAddedIntoInventory -= PlayItemGetAnim;
    }

}
