/*
 * Enables or disables a chosen Collider when the dialogue system reports a line-object value
 * matching inkTag. The collider starts in the state opposite to the one that call sets.
 */
using UnityEngine;

public class ActivatableBehaviourCollider : MonoBehaviour
{
    [Tooltip("The tag of which should be called in Ink in order to reference this behaviour")]
    [SerializeField] private string inkTag;
    [Tooltip("What should happen when this behaviour is called?")]
    [SerializeField] private Activate ActivationEffect = Activate.DeactivateWhenCalled;
    [Tooltip("The component that will be effected")]
    [SerializeField] private new Collider collider;


    private enum Activate
    {
        ActivateWhenCalled,
        DeactivateWhenCalled
    }

    private void Awake()
    {
        DialogueSystem.OnLineObjectActivate += ToggleActiveState;
        collider.enabled = ActivationEffect == Activate.DeactivateWhenCalled;
    }

    private void OnDestroy()
    {
        DialogueSystem.OnLineObjectActivate -= ToggleActiveState;
    }

    private void ToggleActiveState(string value)
    {
        // The value is lowercased but inkTag is not, so an inkTag with capitals never matches.
        if (value.ToLower().Equals(inkTag))
        {
            collider.enabled = ActivationEffect == Activate.ActivateWhenCalled;
        }
    }
}
