/*
 * ScriptableObject asset holding the player's card and item lists, with a snapshot taken when the
 * asset is enabled so the lists can be restored. Adding raises a static event with the added
 * object; removing does not. A lost game, a player-reset scene load, or quitting to the main menu
 * restores both lists to the snapshot; a won game leaves them as they are.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Inventory", menuName = "Scriptables/InventoryObject", order = 15)]
public class InventoryObject : ScriptableObject
{
    public List<CardObject> cardInventoryList = new List<CardObject>();
    public List<ItemObject> itemInventoryList = new List<ItemObject>();

    private List<CardObject> startCardInventory = new List<CardObject>();
    private List<ItemObject> startItemInventory = new List<ItemObject>();
    
    private void OnEnable()
    {
        SetInventoryFromStart();
        CombatEvents.OnGameResults += ResetInventoryToStart;
        SceneIndexLoader.SceneLoadPlayerReset += InventoryReset;
        PauseUI.QuitToMainMenu += InventoryReset;
    }

    /// <summary>
    /// Returns a new list with each card's prefab in inventory order, so duplicate cards give
    /// repeated prefabs.
    /// </summary>
    public List<GameObject> GetCardObjects()
    {
        List<GameObject> cardObjects = new List<GameObject>();
        foreach (var card in cardInventoryList)
        {
            cardObjects.Add(card.cardPrefab);
        }
        return cardObjects;
    }
    
    public static event Action<ScriptableObject> OnAddedIntoInventory;

    public void Add(CardObject cardToAdd)
    {
        cardInventoryList.Add(cardToAdd);
        OnAddedIntoInventory?.Invoke(cardToAdd);
    }
    
    /// <summary>
    /// Removes only the first matching entry and does nothing if the card is absent.
    /// </summary>
    public void Remove(CardObject cardToRemove)
    {
        cardInventoryList.Remove(cardToRemove);
    }
    
    public void Add(ItemObject itemToAdd)
    {
        itemInventoryList.Add(itemToAdd);
        OnAddedIntoInventory?.Invoke(itemToAdd);
    }
    
    public void Remove(ItemObject itemToRemove)
    {
        itemInventoryList.Remove(itemToRemove);
    }

    void SetInventoryFromStart()
    {
        // Cards and items are each captured only while their snapshot is empty.
        if (startCardInventory.Count == 0)
        {
            startCardInventory.AddRange(cardInventoryList);
        } 
        
        if (startItemInventory.Count == 0)
        {
            startItemInventory.AddRange(itemInventoryList);
        }
    }

    void InventoryReset()
    {
        ResetInventoryToStart(false, null);
    }

    /// <summary>
    /// A win keeps what was gained; otherwise both lists are refilled from the snapshot, so
    /// starting with 3 cards and finding 2 leaves 3 after a loss.
    /// </summary>
    void ResetInventoryToStart(bool playerWon, string ignore)
    {
        if (playerWon) { return; }
        
        cardInventoryList.Clear();
        itemInventoryList.Clear();
        cardInventoryList.AddRange(startCardInventory);
        itemInventoryList.AddRange(startItemInventory);
    }

    /// <summary>
    /// Unsubscribes all three handlers added in OnEnable, so a re-enabled asset does not reset
    /// twice.
    /// </summary>
    private void OnDisable()
    {
        CombatEvents.OnGameResults -= ResetInventoryToStart;
        PauseUI.QuitToMainMenu -= InventoryReset;
        SceneIndexLoader.SceneLoadPlayerReset -= InventoryReset;
    }
}
