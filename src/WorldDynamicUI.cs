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
        transform.LookAt(mainCam.transform);
    }
}
