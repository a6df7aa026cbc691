/*
 * Holds the UI parts of a card prefab for Card.Awake to read. Card sets the card field back, and
 * PlayCard forwards a button click to it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CardReferences : MonoBehaviour
{
    #region Fields
    
    public GameObject discardButton;
    public Card card;
    public TextMeshProUGUI cardName;
    public Image cardImage;
    public TextMeshProUGUI cardMana;
    public TextMeshProUGUI cardDescription;
    #endregion
    
    #region Card Life Cycle
    

    public void PlayCard()
    {
        card.PlayCard();
    }
    
    #endregion
}
