using System;
using UnityEngine;
using UnityEngine.InputSystem;

//Menentukan kondisi input-input yang dapat terjadi
public class InputManager : MonoBehaviour
{
    /// <summary>
    /// These are static, so their values outlive scene loads; Start clears them.
    /// </summary>
    public static Vector2 moveVector;
    public static bool canAct = true;
    public AudioManager audioMan;

    //Bool yang membaca apakah interact dipencetin terus atau nggak
    public static bool IsInteractPressed = false;

    //Event-event yang diassign ke masing masing kode yang menentukan aksi
    public static event Action InteractEvent;
    public static event Action InventoryEvent;
    public static event Action PauseEvent;
    public static event Action DebugEvent;

    private void Start()
    {
        audioMan = AudioManager.Instance;
        ResetValues();
    }

    private void ResetValues()
    {
        moveVector = Vector2.zero;
        IsInteractPressed = false;
    }

    public static void SetCanAct(bool value)
    {
        canAct = value;
        // Move only runs when the input changes, so without this a held direction would keep the
        // player moving after acting is blocked.
        if (!value) moveVector = new Vector2(0, 0);
    }

    //Code di sini dipanggil melalui OnInputAction component
    #region OnInput

    /// Memberi nilai moveVector dengan value baru dari tombol arah yang diinput
    public void Move(InputAction.CallbackContext vector) => moveVector = canAct ? vector.ReadValue<Vector2>() : new Vector2(0, 0);

    /// Jika tombol interact dipencet, aksi yang bisa dilakukan seperti berbicara dapat dilakukan
    public void Interact(InputAction.CallbackContext value)
    {
        // This is tracked on every phase, even while canAct is false, so a held button is always
        // known.
        IsInteractPressed = value.action.IsPressed();
        UnityEngine.Debug.Log("Interact is pressed: " + IsInteractPressed);

        // Only the started phase fires, giving one event per press.
        if (value.started && canAct)
        {
            InteractEvent?.Invoke();
            UnityEngine.Debug.Log("Interact input");
        }
    }

    /// Jika tombol inventory (saat ini unused karena tidak kepakai di game) dipencet, hanya dicatat di log
    public void Inventory(InputAction.CallbackContext value)
    {
        if (value.started && canAct)
        {
            UnityEngine.Debug.Log("Inventory input (Unused)");
        }
    }

    ///Jika tombol Pause dipencet, panggil PauseEvent untuk pause dan unpause
    public void Pause(InputAction.CallbackContext value)
    {
        // Pause and Debug ignore canAct, so they still work while other actions are blocked.
        if (value.started) {
            PauseEvent?.Invoke();
            UnityEngine.Debug.Log("Pause input"); 

        }

    }

    ///Jika tombol Debug dipencet, invoke debugEvent yang akan membuka debug menu
    public void Debug(InputAction.CallbackContext value)
    {
        if (value.started)
        {
            DebugEvent?.Invoke();
            UnityEngine.Debug.Log("Debug input");
            UnityEngine.Debug.Log("can act? " + canAct);
        }
    }
    #endregion
}
