/*
 * Plays a voice blip for each dialogue character. Pitch and clip come from a generator seeded by
 * the character and the object's name. CharUnityEvent is a serializable UnityEvent that carries a
 * char.
 */
using UnityEngine;

[System.Serializable] public class CharUnityEvent : UnityEngine.Events.UnityEvent<char> { }
[RequireComponent(typeof(AudioSource))]
public class DialogueVocal : MonoBehaviour
{
    [Tooltip("The audio clips' pitch will be randomized between Pitch Min and Pitch Max.")] public float pitchMin = 1.0f, pitchMax = 4;
    [Tooltip("Randomize between these audio clips.")] public AudioClip[] clips;

    private AudioSource audioSource;

    void Awake() => audioSource = GetComponent<AudioSource>();

    public void Play(char character)
    {
        // Lowercasing gives 'A' and 'a' the same seed, and the name hash separates speakers. The
        // same letter on the same object repeats its pitch and clip.
        System.Random rnd = new System.Random(char.ToLower(character) + this.gameObject.name.GetHashCode());
        // With the defaults 1 and 4, a NextDouble of 0.5 gives 0.5 * 3 + 1 = 2.5.
        float pitch = (float)(rnd.NextDouble() * (pitchMax - pitchMin) + pitchMin);
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(clips[rnd.Next(clips.Length)]);
    }
}
