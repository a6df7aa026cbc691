/*
 * Holds the two text fields that show a card's name and description.
 */
using TMPro;
using UnityEngine;

public class DescriptionTMPReferences : MonoBehaviour
{
    public TextMeshProUGUI cardNameContainer;
    public TextMeshProUGUI cardDescriptionContainer;
}
