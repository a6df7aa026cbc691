/*
 * Status effect whose stack use plays a timed sequence of steps. Each consume call starts
 * ConstructSequence, which spends one stack and waits each step's delay in order. After each wait
 * it spawns a visual effect, plays a sound, starts FireConstruct on the user, or does nothing.
 * Consuming removes the effect only after the whole sequence has run and no stacks remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ConstructStatusEffect : CombatStatusEffect
{
    [SerializeField] private List<Sequence> sequence = new List<Sequence>();

    private const int StacksConsumedPerUsage = 1;

    protected override void ConsumeStacks(int amount)
    {
        // The amount is ignored; each call spends exactly one stack inside the coroutine.
        StartCoroutine(ConstructSequence());
    }

    public IEnumerator ConstructSequence()
    {
        Stacks--;
        statusStacksText.text = Stacks.ToString();
        if (sequence.Count == 0) { Debug.LogError("Construct Sequence is empty"); }
        for (int i = 0; i < sequence.Count ; i++)
        {
            // Delays add up: steps with delays 0.5 and 1 fire at 0.5 and 1.5 seconds.
            yield return new WaitForSeconds(sequence[i].delay);
            SequenceAction(i);
        }

        yield return null;
        // Checked after every step has run, so removal does not cut the sequence short.
        if (Stacks <= 0)
        {
            RemoveStatusEffect();
        }
    }

    private void SequenceAction(int i)
    {
        Vector2 position;
        SequenceType type = sequence[i].type;

        switch (type)
        {
            case SequenceType.VFX:
                switch (sequence[i].position)
                {
                    case TargetPosition.CardTarget:
                        position = StatusTarget.transform.position;
                        break;

                    case TargetPosition.CardPosition:
                        // Uses the position stored on the prefab asset itself.
                        position = sequence[i].prefab.transform.position;
                        break;

                    case TargetPosition.CenterOfScreen:
                        // Pixel coordinates; the z component is dropped when stored in the
                        // Vector2.
                        position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
                        break;

                    case TargetPosition.OtherSide:
                        position = StatusOtherSide.transform.position;
                        break;

                    case TargetPosition.CardUser:
                        position = StatusUser.transform.position;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
                
                // Automatically instantiates the visual effect, called VFX.
                Instantiate(sequence[i].prefab, position, Quaternion.identity, CanvasTransform);
                break;
                
            case SequenceType.SFX:
                AudioManager.Instance.PlaySound(sequence[i].sfx);
                break;

            case SequenceType.Action:
                // Runs as its own coroutine, so the sequence does not wait for FireConstruct to
                // finish. It runs on the user, so removing this effect does not cut it off.
                StatusUser.StartCoroutine(FireConstruct());
                break;

            case SequenceType.Nothing:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Default does nothing beyond waiting one frame; subclasses override it with the effect's
    /// action.
    /// </summary>
    protected virtual IEnumerator FireConstruct()
    {
        yield return null;
    }
}
