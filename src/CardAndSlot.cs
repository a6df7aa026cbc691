/*
 * Bundles a card prefab with its slot's transform and image, plus an expended flag.
 */
using UnityEngine;
using UnityEngine.UI;

public struct CardAndSlot
{
    public GameObject CardPrefab;
    public Transform SlotTransform;
    public Image SlotImage;
    public bool Expended;
}
