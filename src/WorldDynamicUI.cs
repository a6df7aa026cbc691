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
        // A canvas reads right when seen along its forward axis, so that axis points away from the camera.
        transform.rotation = Quaternion.LookRotation(transform.position - mainCam.position);
    }
}
