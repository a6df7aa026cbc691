/*
 * Shows or hides its own GameObject when the dialogue system reports a line-object value matching
 * inkTag. The object starts in the state opposite to the one that call produces.
 */
using UnityEngine;

public class ActivatableBehaviour : MonoBehaviour
{
    [Tooltip("The tag of which should be called in Ink in order to reference this behaviour")]
    [SerializeField] private string inkTag;
    [Tooltip("What should happen when this behaviour is called?")]
    [SerializeField] private Activate ActivationEffect = Activate.DeactivateWhenCalled;
    
    private enum Activate
    {
        ActivateWhenCalled,
        DeactivateWhenCalled
    }
    
    private void Awake()
    {
        // The handler stays subscribed from Awake to OnDestroy, so it still fires while the object
        // is inactive. This is what lets ActivateWhenCalled bring a hidden object back.
        DialogueSystem.OnLineObjectActivate += ToggleActiveState;
        gameObject.SetActive(ActivationEffect == Activate.DeactivateWhenCalled);
    }

    private void OnDestroy()
    {
        DialogueSystem.OnLineObjectActivate -= ToggleActiveState;
    }

    private void ToggleActiveState(string value)
    {
        // Only the incoming value is lowercased, so an inkTag containing capitals never matches.
        if (value.ToLower().Equals(inkTag))
        {
            gameObject.SetActive(ActivationEffect == Activate.ActivateWhenCalled);
        }
    }
}
