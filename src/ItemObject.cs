/*
 * Editor-created asset holding an item's display name, prefab and sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ItemObject", menuName = "Scriptables/ItemObject", order = 17)]
public class ItemObject : ScriptableObject
{
    public string itemName;
    public GameObject itemPrefab;
    public Sprite itemImage;
}
