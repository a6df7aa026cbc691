/*
 * Stands in for the Unity runtime in a text-driven harness. Boot resets the Engine, seeds the
 * random generator, loads GameAssets, registers the scene builders by index and starts one.
 * Execute parses each command line and either advances time in fixed 0.02-second steps or sends
 * input straight to the live objects: InputManager callbacks, Button clicks, pointer handlers and
 * sliders. Show prints the active UI tree and the player and camera state. The object-finding
 * helpers search the Engine's root objects, excluding the asset root, in depth-first order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: builds the scenes, runs the frame loop at a fixed step and turns typed
/// commands into the input the game would get.
/// </summary>
public class Host
{
    /// <summary>
    /// Each frame advances 0.02 seconds, the fixed step that every Engine.Step and Engine.Run call
    /// here uses.
    /// </summary>
    public const float Step = 0.02f;
    /// <summary>
    /// The test battle is registered at index 99 and can be started with the scene name "battle".
    /// </summary>
    public const int BattleScene = 99;

    private readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>A fresh engine with the project's assets and scenes, then the named scene.</summary>
    public static void Boot(string scene, int seed, Action<GameAssets> arrange = null)
    {
        Engine.Reset();
        // Seeding before GameAssets.Load and the scene build makes any use of UnityEngine.Random
        // during those, and during later frames, repeat for the same seed.
        UnityEngine.Random.InitState(seed);
        GameAssets assets = GameAssets.Load();
        // The arrange callback runs after the assets are built but before any scene is registered
        // or started, so it can change assets before a scene reads them.
        arrange?.Invoke(assets);
        Engine.RegisterScene(BattleScene, global::BattleScene.Build);
        Engine.RegisterScene(0, MenuScene.BuildMenu);
        Engine.RegisterScene(1, MenuScene.BuildIntro);
        Engine.RegisterScene(2, WorldScene.BuildOutdoor);
        Engine.RegisterScene(3, WorldScene.BuildIndoor);
        // Any scene name other than "battle" must be an integer index; int.Parse throws on
        // anything else.
        Engine.StartScene(scene == "battle" ? BattleScene : int.Parse(scene));
    }

    public void Execute(string line)
    {
        // Everything after a '#' is a comment, so "wait 2 # settle" runs "wait 2", and a line
        // holding only a comment does nothing.
        string command = line.Split('#')[0].Trim();
        if (command.Length == 0) return;
        // Command arguments are read by position, so a missing argument, such as "move 1", throws
        // rather than printing a message.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                Engine.Run(Number(words[1]), Step);
                break;
            case "move":
                var direction = new Vector2(Number(words[1]), Number(words[2]));
                // A zero vector ends the movement: "move 0 0" sends Canceled with pressed false,
                // while "move 1 0" sends Performed with (1, 0).
                bool held = direction != Vector2.zero;
                Action(m => m.Move(Context(held ? InputActionPhase.Performed : InputActionPhase.Canceled, direction, held)));
                break;
            case "interact":
                Press(m => m.Interact);
                break;
            case "pause":
                Press(m => m.Pause);
                break;
            case "debug":
                Press(m => m.Debug);
                break;
            case "inventory":
                Press(m => m.Inventory);
                break;
            case "key":
                // "key" presses the key for one frame; "hold Space 1.5" passes 1.5 to PressKey and
                // then runs the engine for 1.5 seconds in 0.02 steps.
                UnityEngine.Input.PressKey(Key(words[1]));
                Engine.Step(Step);
                break;
            case "hold":
                UnityEngine.Input.PressKey(Key(words[1]), Number(words[2]));
                Engine.Run(Number(words[2]), Step);
                break;
            case "click":
                Click(words[1]);
                break;
            case "drag":
                Drag(words[1], words[2]);
                break;
            case "hover":
                Pointer<IPointerEnterHandler>(words[1], h => h.OnPointerEnter(new PointerEventData()));
                break;
            case "leave":
                Pointer<IPointerExitHandler>(words[1], h => h.OnPointerExit(new PointerEventData()));
                break;
            case "slide":
                Slide(words[1], Number(words[2]));
                break;
            case "show":
                Show();
                break;
            default:
                output.WriteLine($"unknown command: {words[0]}");
                break;
        }
    }

    /// <summary>
    /// The invariant culture means "0.5" parses the same way whatever the system locale is.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static KeyCode Key(string word) => Enum.Parse<KeyCode>(word, true);

    private static InputAction.CallbackContext Context(InputActionPhase phase, object value, bool pressed) =>
        new InputAction.CallbackContext(phase, value, pressed);

    private void Action(Action<InputManager> send)
    {
        // The InputManager is looked up again on each call, so commands keep working after a scene
        // change replaces it.
        var inputManager = UnityEngine.Object.FindObjectOfType<InputManager>();
        if (inputManager == null) output.WriteLine("no InputManager in this scene");
        else send(inputManager);
    }

    /// <summary>A button action: started now, released a frame later, and a frame with it released.</summary>
    private void Press(Func<InputManager, Action<InputAction.CallbackContext>> action)
    {
        // Started and Canceled are sent in separate frames, so code that polls the button sees it
        // held for exactly one step.
        Action(m => action(m)(Context(InputActionPhase.Started, null, true)));
        Engine.Step(Step);
        Action(m => action(m)(Context(InputActionPhase.Canceled, null, false)));
        Engine.Step(Step);
    }

    private void Click(string name)
    {
        // Find returns only active objects, so an inactive button is reported as missing; a found
        // one must also be interactable and enabled before onClick is invoked directly.
        Button button = Find(name)?.GetComponent<Button>();
        if (button == null) output.WriteLine($"no active button {name}");
        else if (!button.interactable || !button.enabled) output.WriteLine($"{name} is not interactable");
        else button.onClick.Invoke();
    }

    private void Drag(string name, string target)
    {
        GameObject card = Find(name);
        // The press goes to the first active object, in depth-first order from the named card,
        // that has an IPointerDownHandler, which on cards built by GameAssets is the PointerArea.
        IPointerDownHandler handler = card == null ? default : Descendants(card).Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponent<IPointerDownHandler>()).FirstOrDefault(h => h != null);
        if (handler == null)
        {
            output.WriteLine($"{name} can't be pressed");
            return;
        }

        handler.OnPointerDown(new PointerEventData());
        GameObject drop = target == "-" ? null : Find(target);
        // A target of "-" moves the mouse to (-1000, -1000), a point far from every object, so the
        // release happens away from any drop target; otherwise the mouse is placed at the target's
        // position.
        UnityEngine.Input.mousePosition = drop == null ? new Vector3(-1000, -1000, 0) : drop.transform.position;
        // A frame runs between press and release so that per-frame code sees the card held over
        // the target. The release goes to the component that received the press.
        Engine.Step(Step);
        ((IPointerUpHandler)handler).OnPointerUp(new PointerEventData());
    }

    private void Pointer<T>(string name, Action<T> send)
    {
        GameObject go = Find(name);
        // Uses the same search as Drag, so hover and leave reach the PointerArea's EventTrigger,
        // which shows or hides a card's description.
        T handler = go == null ? default : Descendants(go).Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponent<T>()).FirstOrDefault(h => h != null);
        if (handler == null) output.WriteLine($"nothing to point at named {name}");
        else send(handler);
    }

    private void Slide(string name, float value)
    {
        Slider slider = Find(name)?.GetComponent<Slider>();
        if (slider == null) output.WriteLine($"no active slider {name}");
        else slider.value = value;
    }

    /// <summary>The screen as text: what is under a canvas, indented by hierarchy.</summary>
    public void Show()
    {
        // The player and camera lines are added only when a Player-tagged object or a
        // CinemachineBrain with an active camera exists.
        foreach (GameObject root in Roots()) Show(root, 0, false);
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null) output.WriteLine($"player at {player.transform.position}");
        CinemachineBrain brain = Camera.main?.GetComponent<CinemachineBrain>();
        if (brain?.ActiveVirtualCamera != null) output.WriteLine($"camera: {brain.ActiveVirtualCamera.name}");
    }

    /// <summary>Writes the object when it, or something below it, has a text, slider, image or button.</summary>
    private bool Show(GameObject go, int depth, bool underCanvas)
    {
        if (!go.activeInHierarchy) return false;
        // Being under a canvas is inherited down the tree, so only UI objects show their parts; a
        // Text found outside every canvas is not printed.
        underCanvas |= go.GetComponent<Canvas>() != null;
        var parts = new List<string>();
        if (underCanvas)
        {
            TextMeshProUGUI text = go.GetComponent<TextMeshProUGUI>();
            if (text != null) parts.Add($"\"{text.text.Replace("\n", " ").Trim()}\"");
            Slider slider = go.GetComponent<Slider>();
            if (slider != null) parts.Add($"{slider.value:0.##}/{slider.maxValue:0.##}");
            Image image = go.GetComponent<Image>();
            if (image?.sprite != null) parts.Add($"[{image.sprite.name}]");
            Button button = go.GetComponent<Button>();
            if (button != null) parts.Add(button.interactable ? "(button)" : "(button, locked)");
        }

        // Children are written to a buffer through a separate Host, so a parent line is printed
        // before its children only when something below it was printed. For example, an empty
        // "Hand" holding a card with text prints "Hand", and then the card indented two more
        // spaces.
        var below = new StringWriter();
        bool any = false;
        foreach (Transform child in go.transform) any |= new Host(below).Show(child.gameObject, depth + 1, underCanvas);
        if (parts.Count == 0 && !any) return false;
        output.WriteLine($"{new string(' ', depth * 2)}{go.name} {string.Join(" ", parts)}".TrimEnd());
        output.Write(below);
        return true;
    }

    /// <summary>
    /// The asset root is excluded, so prefabs never appear in Show or Find results. ToList takes a
    /// snapshot of the root objects.
    /// </summary>
    private static IEnumerable<GameObject> Roots() =>
        Engine.AllGameObjects.Where(g => g.transform.parent == null && g != Engine.AssetRoot).ToList();

    /// <summary>
    /// Yields the object first and then each subtree in child order, which is a depth-first
    /// preorder that Find, Drag and Pointer rely on for "first match".
    /// </summary>
    private static IEnumerable<GameObject> Descendants(GameObject go)
    {
        yield return go;
        foreach (Transform child in go.transform)
        {
            foreach (GameObject d in Descendants(child.gameObject)) yield return d;
        }
    }

    /// <summary>The first active object in hierarchy order with this name (a "(Clone)" suffix may be left off), or a path "Parent/Child".</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // Matching starts from the last name and walks up the parent chain. "CardGame/Hand" finds
        // an active Hand whose direct parent is named CardGame or CardGame(Clone), and that parent
        // may sit anywhere in the tree.
        return Roots().SelectMany(Descendants).FirstOrDefault(g => g.activeInHierarchy && Matches(g, names, names.Length - 1));
    }

    private static bool Matches(GameObject go, string[] names, int index)
    {
        if (go == null || (go.name != names[index] && go.name != names[index] + "(Clone)")) return false;
        // When index reaches 0 the match succeeds without checking any further ancestors; a
        // missing parent gives null, which fails the test above.
        return index == 0 || Matches(go.transform.parent?.gameObject, names, index - 1);
    }
}
