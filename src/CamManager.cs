/*
 * Hides walls that stand between the main camera and the player, and switches Cinemachine cameras
 * through static helpers. Each frame it first shows the walls hidden on the previous frame. It
 * then sphere-casts from the camera towards the player and hides every hit that carries an
 * Obscurable. TransitionToCam sets the brain's default blend and activates a camera object,
 * optionally remembering it so TransitionCamBack can deactivate it. The static camera reference is
 * set in Start, so the static helpers work only after a CamManager has started.
 */
using Cinemachine;
using UnityEngine;

public class CamManager : MonoBehaviour
{
    [Header("Wall Obscurer")]
    [Tooltip("Whether obscurable walls should turn invisible or not")]
    public bool shouldObscure = true;
    [Tooltip("Radius of the ray that checks for walls obscuring the vision between the camera and the player")]
    public float ObscureRayRadius = 0.2f;
    [Tooltip("Reference to the player transform, or whatever endpoint the obscurity ray check from the camera should be")]
    public Transform playerTrans;
    [Tooltip("Extra distance between the player and the start of the raycast hitbox to find obscurables")]
    public float ObscurePlayerOffset = 1.5f;
    private static CinemachineBlendDefinition cardGameTransition;

    private static GameObject currentTransitionalCam;
    private static Camera camera1;
    private RaycastHit[] hitWalls;

    private void OnValidate()
    {
    }

    /// <summary>
    /// Store a reference to the camera, and create an array to save the obscuring objects for later
    /// </summary>
    private void Start()
    {
        camera1 = Camera.main;
        // Starts empty so the first Update has nothing to restore.
        hitWalls = new RaycastHit[] { };
    }

    /// <summary>
    /// Shows the walls hidden last frame again, then hides every obscurable between the camera
    /// and the player.
    /// </summary>
    private void Update()
    {
        if (!shouldObscure) return;

        // Restoring before the new cast lets a wall that is no longer in the way become visible
        // again; only walls hit this frame end up hidden.
        ToggleWallObscurity(true);
        Vector3 cameraPosition = camera1.transform.position;
        Vector3 toPlayer = playerTrans.position - cameraPosition;
        // The cast stops ObscurePlayerOffset short of the player: a player 10 units away with an
        // offset of 1.5 gives an 8.5-unit cast.
        hitWalls = Physics.SphereCastAll(cameraPosition, ObscureRayRadius, toPlayer.normalized, toPlayer.magnitude - ObscurePlayerOffset);
        ToggleWallObscurity(false);
    }

    public static void TransitionToCam(GameObject toCamObject, CinemachineBlendDefinition blend, bool saveTransition)
    {
        // The brain's default blend stays at this value for later camera switches too.
        camera1.GetComponent<CinemachineBrain>().m_DefaultBlend = blend;
        toCamObject.SetActive(true);
        if (saveTransition) currentTransitionalCam = toCamObject;
    }

    public static void TransitionCamBack()
    {
        // The saved reference is not cleared, so calling this again targets the same camera
        // object.
        if (currentTransitionalCam != null) currentTransitionalCam.SetActive(false);
    }

    private void ToggleWallObscurity(bool visible)
    {
        if (hitWalls.Length == 0) return;

        foreach (RaycastHit wallHit in hitWalls)
        {
            // Hits without an Obscurable component are skipped.
            if (wallHit.transform.TryGetComponent(out Obscurable obscurable))
            {
                obscurable.ToggleVisibility(visible);
            }
        }
    }
}
