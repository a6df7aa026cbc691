using UnityEngine;
using DialogueEditor;
using UnityEngine.AI;

/// <summary>
/// Script that controls player movement on-screen.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    [Header("References")]

    [Tooltip("Scene cinemachine exploration (3D) camera.")]
    public GameObject ExplorationCam;

    [Tooltip("NavMeshAgent on the player.")]
    public NavMeshAgent playerAgent;

    [Tooltip("Name of the animation-parameter that should activate when player is moving.")]
    public string MoveAnimParamName;

    [Header("Movement parameters")]

    [Tooltip("Makes the player instantly snap towards movement direction")]
    public bool doInstantRotation;

    [Tooltip("Rotates player even if they stop moving")]
    public bool rotateWhenStill;

    [Tooltip("Multiplier of the player's turning speed")]
    public float rotationSpeedMult = 5;

    [Tooltip("Minimum turn speed of the player")]
    public float minimumRotationPerSec = 360f; // deg/s

    // The cameras transform
    private Transform camTransform;

    private Vector3 lastMoveVec = Vector3.zero;

    private bool wasWalking;

    private AudioManager audioMan;


    /// <summary>
    /// Checks for errors in the inspector.
    /// </summary>
    private void OnValidate()
    {
        //Skip checks if disabled
        if (isActiveAndEnabled == false)
        {
            return;
        }

        if (ExplorationCam == null)
            Debug.LogWarning("Camera reference missing!", this);

        if (playerAgent == null)
            Debug.LogWarning("NavMeshAgent reference missing!", this);
    }

    

    /// <summary>
    /// This is called on the first frame.
    /// </summary>
    private void Start()
    {
        camTransform = ExplorationCam.transform;
        audioMan = AudioManager.Instance;
        // Rotation is driven by SetRotation, so the agent must not turn the player itself or the
        // two would fight.
        playerAgent.updateRotation = false;
        // Static event, so this subscription outlives the component unless OnDestroy removes it.
        Interactable.interactionStartedEventStat += RotateToInteractable;
    }

    /// <summary>
    /// Handles player movement.
    /// </summary>
    private void Update()
    {
        //Gets player input vector
        Vector2 moveVec = InputManager.moveVector;
        
        // if player starts walking, play walking sound and set walking true else do nothing
        if (moveVec != Vector2.zero)
        {
            // Sound and animation are toggled only on the frame walking starts, not every frame.
            if (!wasWalking)
            {
                if (audioMan != null)
                {
                    audioMan.PlaySfxWalking(true);
                }
                //Sets moving param to true
                PlayerAnimParamManager.SetPlayerAnimParam(MoveAnimParamName, true);
            }
        }

        // if player stops walking, stop walking sound and set walking false else do nothing
        if (moveVec == Vector2.zero)
        {
            // Likewise stopped only on the frame walking ends.
            if (wasWalking)
            {
                if (audioMan != null)
                {
                    audioMan.PlaySfxWalking(false);
                }

                //Sets moving param to false
                PlayerAnimParamManager.SetPlayerAnimParam(MoveAnimParamName, false);
            }
        }

        // Must be stored after both checks so the next frame can detect the start or stop edge.
        wasWalking = moveVec != Vector2.zero;

        //Gets the camera's forward vector
        float camForwardRot = camTransform.rotation.eulerAngles.y;

        //Calculates the new target vector
        Vector3 targetVec = Quaternion.Euler(0, camForwardRot, 0) *
                            new Vector3(moveVec.x, 0, moveVec.y);
        
        // Sets the agents destination to the player moves to that position
        playerAgent.SetDestination(transform.position + targetVec.normalized);
        // The destination is always one unit away, so the agent keeps walking while input is held;
        // with zero input it targets the player's own position.
        Debug.DrawLine(transform.position, transform.position + targetVec.normalized);
        // check if player should rotate even when standing still
        if (rotateWhenStill)
            targetVec = targetVec == Vector3.zero ? lastMoveVec : targetVec;

        // if targetVec is 0 there is no direction to turn towards
        if (targetVec == Vector3.zero)
        {
            // Nothing to face, and lastMoveVec must stay as it was.
            return;
        }

        SetRotation(targetVec);

        // Remembered so rotateWhenStill can keep turning toward the last direction after input
        // stops.
        lastMoveVec = targetVec;
    }

    /// <summary>
    /// Turns the player around the world up axis only; the step is scaled by frame time so turn
    /// speed does not depend on frame rate.
    /// </summary>
    private void SetRotation(Vector3 targetVec)
    {
        //Checks that the player is actually trying to move
        if (targetVec != Vector3.zero || rotateWhenStill)
        {
            //If instant rotation is enabled, set the rotation instantly
            if (doInstantRotation)
                transform.rotation =
                    Quaternion.AngleAxis(Vector3.SignedAngle(Vector3.forward, targetVec, Vector3.up), Vector3.up);
            else
            {
                //The signed angle between current rotation and movement direction
                float angleTowardsTarget = Vector3.SignedAngle(transform.rotation * Vector3.forward, targetVec, Vector3.up);

                //The amount to rotate this frame. Rotates less the smaller the angle is.
                float rotationAmount =
                    Mathf.Max(Mathf.Abs(angleTowardsTarget) * Time.deltaTime * rotationSpeedMult,
                        minimumRotationPerSec * Time.deltaTime);

                //Rotates left or right depending on the sign of the angle difference
                float currTurningAngle = Mathf.Sign(angleTowardsTarget) * Mathf.Min(Mathf.Abs(angleTowardsTarget), rotationAmount);
                
                //Applies the calculated rotation to the player rotation
                transform.rotation *= Quaternion.AngleAxis(currTurningAngle, Vector3.up);
            }
        }
    }

    

    /// <summary>
    /// Rotates towards the parent of the dialogue interactable
    /// </summary>
    /// <param name="interactable">The interactable object</param>
    private void RotateToInteractable(Interactable interactable)
    {
        // checks if the interactable has a parent
        if (interactable.transform.parent != null)
        {
            // calculates the direction between the interacable's parent and the player
            Vector3 direction = interactable.transform.parent.position - transform.position;

            // sets the range that the player will rotate towards the interactable
            Vector3 newDirection = Vector3.RotateTowards(this.transform.forward, direction, 100, 0f);

            // rotates the player towards the interactable
            transform.rotation = Quaternion.LookRotation(newDirection);
        }
    }

    /// <summary>
    /// Called when object is destroyed. Currently used to remove the RotateToInteractable subscription from interaction start event.
    /// </summary>
    private void OnDestroy()
    {
        // Needed because the event is static and would otherwise call into a destroyed component.
        Interactable.interactionStartedEventStat -= RotateToInteractable;
    }
}
