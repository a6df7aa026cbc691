/*
 * Switches between the card-game object and the overworld UI. ActivateCardGame is static and does
 * nothing while no instance exists. When OnEndGame fires, DeactivateCardGame reverses the swap,
 * ends the current interaction and returns the camera.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class GameTransitionManager : MonoBehaviour
{
    public GameObject CardGameObject;
    [HideInInspector] public GameObject OverworldUiObject;

    public string OverworldUITag;
    
    public static GameTransitionManager Instance;


    private void Awake()
    {
        // The latest instance to wake overwrites the static reference.
        Instance = this;
        // FindWithTag only finds active objects, so the overworld UI must be active at this point.
        OverworldUiObject = GameObject.FindWithTag(OverworldUITag);
        CombatEvents.OnEndGame += DeactivateCardGame;
    }

    public static void ActivateCardGame()
    {
        if (Instance != null)
        {
            Instance.CardGameObject.SetActive(true);
            Instance.OverworldUiObject.SetActive(false);
        }
    }

    public void DeactivateCardGame()
    {
        CardGameObject.SetActive(false);
        OverworldUiObject.SetActive(true);
        Interactable.canStopInteract = true;
        Interactable.currentInteractable.StopInteract();
        CamManager.TransitionCamBack();
        
        
    }

    private void OnDestroy()
    {
        CombatEvents.OnEndGame -= DeactivateCardGame;
    }
}
