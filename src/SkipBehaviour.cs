/*
 * Hold-to-skip control: holding interact or E fills a progress slider, and reaching
 * HoldSkipDuration either starts a fade to the next scene or stops a vision, then freezes all
 * further updates. Releasing drains progress HoldSkipReduceMult times as fast. After
 * ShowSkipDuration seconds of not pressing, the skip panel is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkipBehaviour : MonoBehaviour
{
    [Header("References")]
    public GameObject SkipPanel;
    public Slider progressSlider;
    public VisionStopper visionStopper;

    [Header("Values")]
    [SerializeField] private SkipEffect skipEffect = SkipEffect.EndVision;
    [Space]
    public float ShowSkipDuration = 1.2f;
    public float HoldSkipDuration = 2f;
    public float HoldSkipReduceMult = 2f;

    private float showSkipProgress = 0;
    private float holdSkipProgress = 0;

    private bool shouldFreezeVisual;

    private bool isSkipping;

    private void Update()
    {
        if (shouldFreezeVisual) return;

        if (InputManager.IsInteractPressed || Input.GetKey(KeyCode.E))
        {
            holdSkipProgress += Time.deltaTime;
            // Pressing resets the idle timer, so the panel shows again at once.
            showSkipProgress = 0;
        }
        else
        {
            // With the default values, holding for 1 second and then releasing drains back to 0 in
            // 0.5 seconds.
            holdSkipProgress = Mathf.Clamp(holdSkipProgress - (Time.deltaTime * HoldSkipReduceMult), 0, HoldSkipDuration);
            showSkipProgress = Mathf.Clamp(showSkipProgress + Time.deltaTime, 0, ShowSkipDuration);
        }

        UpdateVisual();
        TrySkipping();
    }

    private void UpdateVisual()
    {
        // Scaled to zero rather than deactivated to hide it.
        SkipPanel.transform.localScale = showSkipProgress < ShowSkipDuration ? Vector3.one: Vector3.zero;

        // Hold time is not clamped while pressing, so the slider value is clamped here.
        progressSlider.value = Mathf.Clamp(holdSkipProgress / HoldSkipDuration, 0, 1);
    }

    private void TrySkipping()
    {
        if (isSkipping) return;

        if (holdSkipProgress >= HoldSkipDuration)
        {
            // Set before the switch, so Update stops for good whichever branch runs and whether or
            // not it succeeds.
            shouldFreezeVisual = true;

            switch (skipEffect)
            {
                case SkipEffect.NextScene:
                    TryEnterNextScene();
                    break;
                case SkipEffect.EndVision:
                    TryStopVision();
                    break;
                default:
                    break;
            }

        }
    }

    public void TryEnterNextScene()
    {
        SceneChangeFader fader;
        if (TryGetComponent<SceneChangeFader>(out fader))
        {
            fader.StartNextSceneFade();
            // Set only on success; the fader must sit on this same GameObject.
            isSkipping = true;
        }
        else
        {
            Debug.LogWarning("You're trying to skip the scene without a SceneChangeFader attached to this gameobject!", this);
        }

    }

    private void TryStopVision()
    {
        if (visionStopper != null)
        {
            visionStopper.StopVision();
            isSkipping = true;
        }
        else
        {
            Debug.LogWarning("Can't find the VisionStopper script reference!", this);
        }
    }

    private enum SkipEffect
    {
        NextScene,
        EndVision
    }

}
