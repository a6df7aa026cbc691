using UnityEngine;

public class PlayerAnimParamManager : MonoBehaviour
{
    [Header("References")]
    public Animator playerAnimator;
    /// <summary>
    /// Static copy so SetPlayerAnimParam can be called without a reference; it stays null until
    /// Start runs.
    /// </summary>
    private static Animator playerAnimStat;

    [Header("Values")]
    [SerializeField] private string dialogueAnimTriggerName = "Talk";


    //Code run when values are changed - used here for checking if variables are ok to avoid vanilla nulls
    private void OnValidate()
    {
        if (isActiveAndEnabled)
        {
            if (playerAnimator == null)
            {
                Debug.LogWarning("Animator reference missing!", this);
                // Return here so the controller check never reads a missing animator.
                return;
            }
            else if (playerAnimator.runtimeAnimatorController == null)
            {
                Debug.LogWarning("Animator is missing AnimationController!", this);
            }
        }
    }

    private void Start()
    {
        playerAnimStat = playerAnimator;
        DialogueSystem.OnLineVoiceline += OnVoicelinePlayerAnimTrigger;

    }

    public static void SetPlayerAnimParam(string paramName, bool value)
    {
        // An empty parameter name is ignored instead of being passed to the animator.
        if (paramName.Equals("")) return;
        playerAnimStat.SetBool(paramName, value);
    }

    //Program notifikasi player animation berdasarkan dialogue scriptable object yang dimainkan, dan baris dialogue apa yang dimainkan
    private void OnVoicelinePlayerAnimTrigger(int diaRef, int lineRef) {
        // Lines 1 and 2 of a dialogue never trigger the talk animation.
        if (diaRef == 0 /* Non DialogueObject References */ || lineRef == 1 || lineRef == 2) return;
        playerAnimStat.SetTrigger(dialogueAnimTriggerName);
    }

    private void OnDestroy()
    {
        DialogueSystem.OnLineVoiceline -= OnVoicelinePlayerAnimTrigger;
    }
}
