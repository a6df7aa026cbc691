/*
 * Pairs an enemy choice to play a card or end turn with candidate card indices.
 */
using System.Collections.Generic;

[System.Serializable]
public struct EnemyAction
{
   public PlayCardOrEndTurn action;
   public List<int> possibleCardIndices;
}
