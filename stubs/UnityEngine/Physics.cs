// Stand-in for Unity's physics: colliders as the box of their transform, the nearest-hit raycast,
// a CharacterController that stops on a collider below, and a Rigidbody whose forces change its
// velocity and move it each fixed step. Nothing else is simulated.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body && body) return body;
                return null;
            }
        }

        // The unit cube of the transform: the world bounds of its rotated, scaled corners.
        internal bool Hit(Ray ray, out float distance)
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 c = transform.TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
                min = new Vector3(Math.Min(min.x, c.x), Math.Min(min.y, c.y), Math.Min(min.z, c.z));
                max = new Vector3(Math.Max(max.x, c.x), Math.Max(max.y, c.y), Math.Max(max.z, c.z));
            }
            float near = 0, far = float.MaxValue;
            distance = 0;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            bool inside = true;
            for (int a = 0; a < 3; a++)
            {
                if (o[a] < lo[a] || o[a] > hi[a]) inside = false;
                if (Math.Abs(d[a]) < 1e-8f)
                {
                    if (o[a] < lo[a] || o[a] > hi[a]) return false;
                    continue;
                }
                float t1 = (lo[a] - o[a]) / d[a], t2 = (hi[a] - o[a]) / d[a];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return !inside && near <= far;
        }
    }

    public class BoxCollider : Collider { }

    /// <summary>
    /// No mesh is read: a MeshCollider is hit as the box of its transform, like every collider in
    /// this stub, while Unity tests the mesh itself.
    /// </summary>
    public class MeshCollider : Collider { }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.attachedRigidbody is Rigidbody body ? body.transform : collider.transform;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, ~(1 << 2));

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            // Layer 2 is skipped even when the mask includes it, while Unity hits any layer the
            // mask names.
            foreach (Collider c in Engine.objects.Where(g => g.activeInHierarchy && g.layer != 2 && (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components).OfType<Collider>())
            {
                if (c.enabled && !c.destroyed && c.Hit(ray, out float d) && d <= maxDistance && d < hitInfo.distance)
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * d, distance = d, collider = c };
            }
            return hitInfo.collider != null;
        }
    }

    public class CharacterController : Collider
    {
        public float height = 2;
        public float radius = 0.5f;
        public bool isGrounded;

        /// <summary>
        /// Only ground below stops the motion: sideways and upward moves pass through colliders,
        /// unlike Unity's Move, which collides on every side and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            isGrounded = false;
            if (motion.y <= 0 && Physics.Raycast(new Ray(transform.position, Vector3.down), out RaycastHit below, height / 2 - motion.y))
            {
                motion.y = below.point.y + height / 2 - transform.position.y;
                isGrounded = true;
            }
            transform.position += motion;
        }
    }

    public enum ForceMode { Force, Acceleration, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Force) velocity += force / mass * Time.deltaTime;
            else if (mode == ForceMode.Acceleration) velocity += force * Time.deltaTime;
            else velocity += force;
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.TransformDirection(force), mode);

        internal void Simulate()
        {
            if (isKinematic) return;
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
            // The body moves through colliders here, unlike a Unity Rigidbody, which collides.
            transform.position += velocity * Time.deltaTime;
        }
    }
}
