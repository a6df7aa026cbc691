using UnityEngine;

/// <summary>
/// Turns a world-space label to face the main camera every frame.
/// </summary>
public class WorldDynamicUI : MonoBehaviour
{
    Transform mainCam;
    
    void Start()
    {
        // Cached once, so a different main camera chosen later is not followed.
        mainCam = Camera.main.transform;
    }
    
    void Update()
    {
        // The label's forward axis points away from the camera, as a canvas is read from behind it.
        transform.rotation = Quaternion.LookRotation(transform.position - mainCam.position);
    }
}
