/*
 * Bobs a UI element up and down around its starting local position, keeping x fixed.
 */
using UnityEngine;

public class FloatyFloat : MonoBehaviour
{
    private RectTransform rectTransform;
    private Vector2 originalPosition;
    [SerializeField] private float amplitude = 10;
    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        originalPosition = rectTransform.localPosition;

    }

    private void Update()
    {
        // The offset is sin(time) × amplitude, so it cycles every 2π seconds. With amplitude 10,
        // at t = π/2 it is +10.
        Vector2 newPosition = new Vector2(originalPosition.x, originalPosition.y + Mathf.Sin(Time.timeSinceLevelLoad) * amplitude );


        rectTransform.localPosition = newPosition;
    }
}
