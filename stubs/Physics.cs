// Stand-in for Unity, not Unity itself: axis-aligned box colliders, ray and sphere casts, layers,
// rigidbodies and a navigation agent that walks straight to its destination.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;

        internal abstract void Box(out Vector3 min, out Vector3 max);

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Physics.Cast(this, ray, 0, maxDistance, out hitInfo);

        internal bool Overlaps(Collider other)
        {
            Box(out var min, out var max);
            other.Box(out var otherMin, out var otherMax);
            for (int axis = 0; axis < 3; axis++)
                if (min[axis] >= otherMax[axis] || otherMin[axis] >= max[axis])
                    return false;
            return true;
        }
    }

    /// <summary>
    /// The box ignores the transform's rotation and scale, so it stays axis-aligned and sized by
    /// size alone, unlike Unity, where a BoxCollider turns and scales with its object.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Box(out Vector3 min, out Vector3 max)
        {
            min = transform.position + center - size / 2;
            max = transform.position + center + size / 2;
        }
    }

    /// <summary>
    /// An empty component in this stub, unlike Unity, where CharacterController is a Collider with
    /// Move and SimpleMove; here the casts never find it.
    /// </summary>
    public class CharacterController : Component { }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public struct LayerMask
    {
        int mask;

        // The layer names, read once from the project's ProjectSettings/TagManager.asset.
        static readonly List<string> layers = ReadLayers(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset")).Select(l => l.Trim()).ToList());

        static List<string> ReadLayers(List<string> lines) =>
            lines.Skip(lines.IndexOf("layers:") + 1).TakeWhile(l => l.StartsWith("-")).Select(l => l.Substring(1).Trim()).ToList();

        public static implicit operator int(LayerMask layerMask) => layerMask.mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { mask = mask };

        // -1 when no layer has that name.
        public static int NameToLayer(string layerName) => layers.IndexOf(layerName);
    }

    public static class Physics
    {
        internal static List<Collider> Colliders() => Object.FindObjectsOfType<Collider>().ToList();

        // The nearest solid collider on the ray within the layer mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default;
            bool found = false;
            // Triggers are always skipped and the default mask of -1 takes every layer, unlike
            // Unity, whose default mask leaves out Ignore Raycast and whose queries hit triggers
            // unless set otherwise.
            foreach (var collider in Colliders().Where(c => !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0))
                if (Cast(collider, ray, 0, maxDistance, out var hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            return found;
        }

        public static bool SphereCast(Ray ray, float radius, float maxDistance) =>
            Colliders().Any(c => !c.isTrigger && Cast(c, ray, radius, maxDistance, out _));

        // The box grown by the radius against the ray; a cast that starts inside it does not hit.
        internal static bool Cast(Collider collider, Ray ray, float radius, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            collider.Box(out var min, out var max);
            var grow = Vector3.one * radius;
            min -= grow;
            max += grow;
            float near = 0, far = maxDistance;
            bool inside = true;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = ray.origin[axis], d = ray.direction[axis];
                inside &= o > min[axis] && o < max[axis];
                if (MathF.Abs(d) < 1e-7f)
                {
                    if (o < min[axis] || o > max[axis])
                        return false;
                    continue;
                }
                float t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            if (inside || near > far)
                return false;
            hit = new RaycastHit { collider = collider, point = ray.origin + ray.direction * near, distance = near };
            return true;
        }
    }

    public enum ForceMode { Impulse }

    // Nothing is simulated: an impulse only changes the velocity.
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 velocity;
        Vector3 destination;
        bool moving;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            moving = true;
            return true;
        }

        internal void Move(float deltaTime)
        {
            if (!moving)
                return;
            var way = destination - transform.position;
            if (way.magnitude <= speed * deltaTime)
            {
                transform.position = destination;
                velocity = Vector3.zero;
                moving = false;
                return;
            }
            velocity = way.normalized * speed;
            transform.position += velocity * deltaTime;
        }
    }
}
