/*
 * Invokes a configurable UnityEvent when the dialogue system reports a line-object value equal to
 * inkTag. The handler stays subscribed from Awake to OnDestroy, so it fires even while the
 * component is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class InkTagEvent : MonoBehaviour
{
    [SerializeField][Tooltip("The tag of which should be called in Ink in order to reference this behaviour")]
    private string inkTag;
    [Space]
    [Tooltip("What should happen when this behaviour is called?")]
    public UnityEvent TagEvent;

    private void Awake()
    {
        DialogueSystem.OnLineObjectActivate += CheckForTag;
    }

    private void OnDestroy()
    {
        DialogueSystem.OnLineObjectActivate -= CheckForTag;
    }

    private void CheckForTag(string value)
    {
        // Only the value is lowercased, so inkTag must be lowercase to match.
        if (value.ToLower().Equals(inkTag))
        {
            TagEvent?.Invoke();
        }
    }
}
