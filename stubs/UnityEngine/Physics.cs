// Stand-in for Unity's UnityEngine.Physics, Ray, RaycastHit, Collider and BoxCollider: raycasts against active, enabled box colliders.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            dir = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction
        {
            get { return dir; }
            set { dir = value.normalized; }
        }

        public override string ToString() => "Origin: " + origin + ", Dir: " + dir;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // Slab test in the collider's local space; the ray's parameter is the same in both spaces,
        // so with a unit world direction it is the world distance. A ray starting inside misses, as in Unity.
        internal bool Hit(Vector3 origin, Vector3 direction, out float distance)
        {
            Vector3 o = transform.InverseTransformPoint(origin);
            Vector3 d = transform.InverseTransformPoint(origin + direction) - o;
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            bool hit = Slab(o.x, d.x, min.x, max.x, ref near, ref far) && Slab(o.y, d.y, min.y, max.y, ref near, ref far)
                && Slab(o.z, d.z, min.z, max.z, ref near, ref far) && near >= 0;
            distance = near;
            return hit;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Mathf.Abs(d) < 1e-8f)
            {
                return o >= Mathf.Min(min, max) && o <= Mathf.Max(min, max);
            }
            float a = (min - o) / d, b = (max - o) / d;
            near = Mathf.Max(near, Mathf.Min(a, b));
            far = Mathf.Min(far, Mathf.Max(a, b));
            return near <= far;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // The nearest enabled BoxCollider of an active object on a layer in the mask.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            Vector3 dir = direction.normalized;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (box.enabled && (layerMask & (1 << box.gameObject.layer)) != 0 && box.Hit(origin, dir, out float d)
                    && d <= maxDistance && (!found || d < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { collider = box, point = origin + dir * d, distance = d };
                }
            }
            return found;
        }
    }
}
