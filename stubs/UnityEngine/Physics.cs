// Stand-in for the Unity engine's physics: no simulation. Rigidbody moves its transform by its velocity each
// fixed step; Raycast hits the object the host put under the pointer; collisions come only from the host.
namespace UnityEngine
{

    public struct LayerMask
    {
        int mask; bool set;
        // A mask never set (a placeholder prefab's field) takes every layer, as the editor's setting would have.
        public int value { get => set ? mask : -1; set { mask = value; set = true; } }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        internal Vector2? screen;   // the screen point a camera's ray comes from: the touch it belongs to
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        internal GameObject go;
        public Transform transform => go?.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static bool Raycast(Ray ray, out RaycastHit hit, float dist) => Raycast(ray, out hit, dist, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float dist, int mask) => Hit(ray.screen is Vector2 s && EngineHost.PointerTargets.TryGetValue(s, out var g) ? g : EngineHost.PointerTarget, out hit, mask);
        public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float dist, int mask) => Hit(EngineHost.PointerTarget, out hit, mask);
        static bool Hit(GameObject t, out RaycastHit hit, int mask)
        {
            hit = default;
            if (t == null || !t.activeInHierarchy || (mask & (1 << t.layer)) == 0) return false;
            hit = new RaycastHit { go = t };
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        internal void Step(float dt)
        {
            if (isKinematic || destroyed || go == null || !go.activeInHierarchy) return;
            transform.position += velocity * dt;
            var w = angularVelocity;
            if (w.sqrMagnitude > 1e-12f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
        }
    }


    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    // A collision the host delivers (OnCollisionEnter(Collision)).
    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject => collider?.gameObject;
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public Vector3 relativeVelocity { get; set; }
    }
}
