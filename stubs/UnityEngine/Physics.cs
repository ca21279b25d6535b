// Stand-in for the engine's colliders, raycasts and cameras (perspective projection, y up from the
// bottom of the screen).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.one);

        /// <summary>World box around the collider's corners.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds b = LocalBounds;
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 c = m.MultiplyPoint(new Vector3((i & 1) == 0 ? b.min.x : b.max.x, (i & 2) == 0 ? b.min.y : b.max.y, (i & 4) == 0 ? b.min.z : b.max.z));
                    lo = new Vector3(Math.Min(lo.x, c.x), Math.Min(lo.y, c.y), Math.Min(lo.z, c.z));
                    hi = new Vector3(Math.Max(hi.x, c.x), Math.Max(hi.y, c.y), Math.Max(hi.z, c.z));
                }
                return new Bounds((lo + hi) / 2, hi - lo);
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            // Hits are tested against the world-aligned box around the collider, so a rotated
            // BoxCollider is hit over a larger area than in Unity, which tests the collider's own
            // shape.
            float d = bounds.Hit(ray);
            hit = d >= 0 && d <= maxDistance ? new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) } : default;
            return hit.collider != null;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBounds => new Bounds(center, size);
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            foreach (var c in Engine.components.OfType<Collider>().Where(c => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy))
                if (c.Raycast(ray, out var h, float.PositiveInfinity) && (hit.collider == null || h.distance < hit.distance)) hit = h;
            return hit.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;

        public static Camera main => Engine.components.OfType<Camera>()
            .FirstOrDefault(c => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy && c.tag == "MainCamera");

        float Tan => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / (l.z * Tan * Aspect) + 1) * Screen.width / 2, (l.y / (l.z * Tan) + 1) * Screen.height / 2, l.z);
        }

        Vector3 Local(Vector3 s, float z) =>
            new Vector3((s.x / (Screen.width / 2f) - 1) * z * Tan * Aspect, (s.y / (Screen.height / 2f) - 1) * z * Tan, z);

        public Vector3 ScreenToWorldPoint(Vector3 s) => transform.position + transform.rotation * Local(s, s.z);
        public Ray ScreenPointToRay(Vector3 s) => new Ray(transform.position, transform.rotation * Local(s, 1));
    }
}
