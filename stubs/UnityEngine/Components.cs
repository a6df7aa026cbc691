// Stand-in for Unity's built-in components and assets: Animator (bool parameters kept, triggers
// and Play logged), Camera, renderers and materials (no drawing: the material is kept), audio
// sources (logged), sprites, text assets, and axis-aligned physics (sphere and box colliders,
// Physics.Raycast and SphereCastAll).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public RuntimeAnimatorController runtimeAnimatorController;

        public static int StringToHash(string name)
        {
            int hash = name.GetHashCode();
            hashNames[hash] = name;
            return hash;
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value)
        {
            if (GetBool(name) != value) Debug.Log($"[animator] {gameObject.name}: {name} = {value}");
            bools[name] = value;
        }

        public void SetTrigger(string name) => Debug.Log($"[animator] {gameObject.name}: trigger {name}");
        public void SetTrigger(int id) => SetTrigger(hashNames.TryGetValue(id, out string name) ? name : id.ToString());
        public void Play(string stateName) => Debug.Log($"[animator] {gameObject.name}: play {stateName}");

        // Unity resets an animator's parameters when its object is disabled.
        private void OnDisable() => bools.Clear();
    }

    public class RuntimeAnimatorController : Object { }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = Engine.GameObjects.FirstOrDefault(g => g.CompareTag("MainCamera") && g.activeInHierarchy && g.GetComponent<Camera>() != null);
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }
    }

    public class Canvas : Behaviour { }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.black;
        public void SetColor(string property, Color color) => colors[property] = color;
    }

    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;
        public bool enabled = true;
        internal Color emissive;

        public Material material
        {
            get => m_Material;
            set => m_Material = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;

        public void PlayOneShot(AudioClip clip) => Debug.Log($"[audio] {gameObject.name}: {clip?.name} at pitch {pitch:0.00}");
    }

    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal virtual Vector3 Extents => Vector3.zero;
        internal virtual bool IsSphere => false;
        internal Vector3 WorldCenter => transform.position + center;

        internal bool Overlaps(Collider other)
        {
            Vector3 d = other.WorldCenter - WorldCenter;
            if (IsSphere && other.IsSphere) return d.magnitude <= Extents.x + other.Extents.x;
            if (IsSphere || other.IsSphere)
            {
                Collider sphere = IsSphere ? this : other, box = IsSphere ? other : this;
                Vector3 p = sphere.WorldCenter, c = box.WorldCenter, e = box.Extents;
                var closest = new Vector3(Mathf.Clamp(p.x, c.x - e.x, c.x + e.x), Mathf.Clamp(p.y, c.y - e.y, c.y + e.y), Mathf.Clamp(p.z, c.z - e.z, c.z + e.z));
                return (closest - p).magnitude <= sphere.Extents.x;
            }

            Vector3 s = Extents + other.Extents;
            return Mathf.Abs(d.x) <= s.x && Mathf.Abs(d.y) <= s.y && Mathf.Abs(d.z) <= s.z;
        }

        /// <summary>Distance along the ray to this collider grown by radius, or -1 when missed.</summary>
        internal float Cast(Ray ray, float radius)
        {
            Vector3 c = WorldCenter;
            if (IsSphere)
            {
                Vector3 m = ray.origin - c;
                float r = Extents.x + radius;
                float b = Vector3.Dot(m, ray.direction), q = Vector3.Dot(m, m) - r * r;
                if (q <= 0) return 0;
                float disc = b * b - q;
                if (b > 0 || disc < 0) return -1;
                return -b - System.MathF.Sqrt(disc);
            }

            Vector3 e = Extents + new Vector3(radius, radius, radius);
            float tMin = 0, tMax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { c.x - e.x, c.y - e.y, c.z - e.z }, hi = { c.x + e.x, c.y + e.y, c.z + e.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }

                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
                if (tMin > tMax) return -1;
            }

            return tMin;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Extents => new Vector3(radius, radius, radius);
        internal override bool IsSphere => true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents => size * 0.5f;
    }

    public class Collision
    {
        public Collider collider { get; }
        public Transform transform => collider.transform;
        public GameObject gameObject => collider.gameObject;

        internal Collision(Collider other) { collider = other; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~0;

        public static bool Raycast(Ray ray, float maxDistance, int layerMask) =>
            Hits(ray, 0, maxDistance, layerMask).Any();

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask = DefaultRaycastLayers) =>
            Hits(new Ray(origin, direction), radius, maxDistance, layerMask).ToArray();

        private static IEnumerable<RaycastHit> Hits(Ray ray, float radius, float maxDistance, int layerMask)
        {
            foreach (Collider c in Engine.Colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float distance = c.Cast(ray, radius);
                if (distance >= 0 && distance <= maxDistance) yield return new RaycastHit { collider = c, distance = distance };
            }
        }
    }
}
