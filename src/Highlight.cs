/*
 * Switches an Image's alpha between two inspector values on a 0–255 scale, keeping its colour
 * channels, and starts at the lower one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Highlight : MonoBehaviour
{
    [SerializeField, Range(0, 255)] private float higherAlphaValue = 200;
    [SerializeField, Range(0, 255)] private float lowerAlphaValue = 100;
    
    private Image image;

    private float higherAlpha;
    private float lowerAlpha;

    private void Awake() 
    { 
        // Converts to Unity's 0–1 alpha: 200 gives about 0.78.
        higherAlpha = higherAlphaValue / 255;
        lowerAlpha = lowerAlphaValue / 255;
        image = GetComponent<Image>();

        SetLowerlight();
    }

    public void SetHigherlight()
    { 
        
        image.color = new Color(image.color.r, image.color.g, image.color.b, higherAlpha);
    }

    public void SetLowerlight()
    { 
        image.color = new Color(image.color.r, image.color.g, image.color.b, lowerAlpha);
    }
}
