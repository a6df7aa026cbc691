/*
 * Changes the typewriter's speed when an Ink tag pair with key tagName arrives, and restores the
 * earlier speed when the typewriter stops.
 */
using UnityEngine;

[RequireComponent(typeof(TypewriterEffect))]
public class TypewriterSpeedTag : MonoBehaviour
{
    [Tooltip("Name of the Ink tag pair key which should control the typewriter speed.")]
    public string tagName = "speed";

    private float originalSpeed;
    private TypewriterEffect typewriter;

    private void Start()
    {
        typewriter = GetComponent<TypewriterEffect>();
        originalSpeed = typewriter.charactersPerSecond;
    }

    private void OnEnable()
    {
        // Listens only while the component is enabled.
        DialogueSystem.OnLineTagPair += SetSpeed;
        TypewriterEffect.OnTypewriterStop += ResetSpeed;
    }

    private void OnDisable()
    {
        DialogueSystem.OnLineTagPair -= SetSpeed;
        TypewriterEffect.OnTypewriterStop -= ResetSpeed;
    }

    private void SetSpeed(string key, string speed)
    {
        if (key != tagName) return;

        // Captures the speed in effect just before this tag, so ResetSpeed returns to it.
        originalSpeed = typewriter.charactersPerSecond;

        // A dot marks a multiplier, anything else an absolute characters-per-second value. At 40,
        // "0.5" gives 20, "2.0" gives 80 and "2" gives 2.
        if (speed.Contains('.'))
        {
            typewriter.charactersPerSecond = originalSpeed * float.Parse(speed, System.Globalization.CultureInfo.InvariantCulture);
        }
        else
        {
            // Parsed with the current culture, unlike the multiplier; a non-numeric value throws.
            typewriter.charactersPerSecond = float.Parse(speed);
        }
    }

    private void ResetSpeed()
    {
        typewriter.charactersPerSecond = originalSpeed;
    }
}
