/*
 * Helpers that let scene and asset builders write in code what a scene file would hold: named
 * objects placed at local offsets, UI components, FMOD event references and emitters, and prefab
 * roots under the Engine's asset root. Each helper builds on Obj, so parenting, local position and
 * the starting active state are handled the same way everywhere. Add and Rect are extension
 * methods so builders can chain them onto a GameObject.
 */
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a scene file holds, in code: objects, their components and inspector values.
/// </summary>
public static class Kit
{
    public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        // Deactivating before parenting means an object built inactive is never active under its
        // parent, not even for a moment.
        if (!active) go.SetActive(false);
        // Parenting with worldPositionStays false, then setting localPosition, makes x and y
        // offsets from the parent with z at 0.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static GameObject Obj3D(string name, Transform parent, Vector3 position, int layer = 0)
    {
        GameObject go = Obj(name, parent);
        // Sets the world position after parenting, so the given Vector3 is where the object ends
        // up, whatever the parent's position.
        go.transform.position = position;
        go.layer = layer;
        return go;
    }

    /// <summary>A scene root, inactive while it is built; Activate it when done.</summary>
    public static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>A prefab root under the asset root, never active.</summary>
    public static GameObject Prefab(string name) => Obj(name, Engine.AssetRoot.transform);

    public static T Add<T>(this GameObject go) where T : Component => go.AddComponent<T>();

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        TextMeshProUGUI tmp = Obj(name, parent, x, y).Add<TextMeshProUGUI>();
        tmp.text = text;
        return tmp;
    }

    public static Image Img(string name, Transform parent, Sprite sprite = null, float x = 0, float y = 0, bool active = true)
    {
        Image image = Obj(name, parent, x, y, active).Add<Image>();
        image.sprite = sprite;
        return image;
    }

    public static Slider Bar(string name, Transform parent, float x = 0, float y = 0)
    {
        return Obj(name, parent, x, y).Add<Slider>();
    }

    /// <summary>
    /// A listener is added only when target is not null. Card builders pass null and then add their
    /// own listener with a component made afterwards.
    /// </summary>
    public static Button Btn(string name, Transform parent, Object target, string method, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = Obj(name, parent, x, y, active);
        go.Add<Image>();
        Button button = go.Add<Button>();
        if (target != null) button.onClick.AddPersistentListener(target, method);
        return button;
    }

    /// <summary>
    /// A sprite carries only its name, which is what Host.Show prints in brackets, and it is what
    /// the builders use to tell images apart.
    /// </summary>
    public static Sprite Sprite(string name) => new Sprite { name = name };

    public static EventReference Event(string path) => new EventReference(path);

    public static StudioEventEmitter Emitter(string name, Transform parent, string path)
    {
        StudioEventEmitter emitter = Obj(name, parent).Add<StudioEventEmitter>();
        emitter.EventReference = Event(path);
        return emitter;
    }

    public static RectTransform Rect(this GameObject go, float width, float height)
    {
        var rect = (RectTransform)go.transform;
        // Sets the rectangle's width and height through sizeDelta; for example, 120 by 180 for a
        // card.
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }
}
