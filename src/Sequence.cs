/*
 * Serializable step record holding a type, delay, target position, prefab, FMOD sound event and
 * animation trigger name.
 */
using FMODUnity;
using UnityEngine;

[System.Serializable]
public struct Sequence
{
   public SequenceType type;
   public float delay;
   public TargetPosition position;
   public GameObject prefab;
   public EventReference sfx;
   public string animationTrigger;

}
