/*
 * Asset naming the enemy prefab that combat spawns when enabled.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Data", menuName = "Scriptables/CurrentEnemyReference")]
public class CurrentEnemyRefSO : ScriptableObject
{
    public GameObject currentEnemyPrefab;
}
