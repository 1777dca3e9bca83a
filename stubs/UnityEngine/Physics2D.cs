// Stand-in for Unity's 2D physics (not Unity's code): axis-aligned colliders in world space, bodies
// moved by their velocity, a target joint that steers like a spring, walls that stop a move, and
// OnTriggerEnter2D when a body starts to overlap a trigger. No gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal abstract Vector2 LocalSize { get; }

        public Bounds bounds
        {
            get
            {
                // As in Unity: empty when the collider is disabled or its object inactive.
                if (!enabled || !gameObject.activeInHierarchy) return new Bounds();
                Vector3 scale = transform.lossyScale;
                Vector3 center = transform.position + Vector3.Scale(scale, offset);
                Vector2 localSize = LocalSize;
                // The box stays axis-aligned and ignores rotation, unlike Unity, where colliders
                // turn with their transform.
                return new Bounds(center, new Vector3(Math.Abs(localSize.x * scale.x), Math.Abs(localSize.y * scale.y), 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 LocalSize { get { return size; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// A circle is treated as the square around it here, unlike Unity, which tests a real
        /// circle.
        /// </summary>
        internal override Vector2 LocalSize { get { return new Vector2(radius * 2, radius * 2); } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        [NonSerialized] internal readonly HashSet<Collider2D> touching = new HashSet<Collider2D>();
    }

    public class TargetJoint2D : Behaviour
    {
        public Vector2 target;
    }

    public static class Physics2D
    {
        /// <summary>How fast a target joint pulls its body: the share of the distance closed per second.</summary>
        const float Spring = 10f;
        const float MaxStep = 2f;

        internal static void Step()
        {
            List<Collider2D> colliders = Engine.All<Collider2D>().FindAll(c => c.enabled && c.gameObject.activeInHierarchy);
            foreach (Rigidbody2D body in Engine.All<Rigidbody2D>())
            {
                if (!body.gameObject.activeInHierarchy) continue;
                Collider2D own = body.GetComponent<Collider2D>();
                TargetJoint2D joint = body.GetComponent<TargetJoint2D>();
                if (joint != null && joint.enabled)
                    body.velocity = ((Vector2)joint.target - (Vector2)body.transform.position) * Spring;
                if (own != null) Move(body, own, colliders);
                else body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                if (own != null) Trigger(body, own, colliders);
            }
        }

        static void Move(Rigidbody2D body, Collider2D own, List<Collider2D> colliders)
        {
            Vector2 delta = body.velocity * Time.deltaTime;
            int steps = Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(delta.x), Math.Abs(delta.y)) / MaxStep));
            for (int i = 0; i < steps; i++)
            {
                if (delta.x != 0 && !TryMove(body, own, colliders, new Vector3(delta.x / steps, 0)))
                {
                    delta.x = 0;
                    body.velocity.x = 0;
                }
                if (delta.y != 0 && !TryMove(body, own, colliders, new Vector3(0, delta.y / steps)))
                {
                    delta.y = 0;
                    body.velocity.y = 0;
                }
            }
        }

        /// <summary>A move is stopped when it runs into a solid collider, or deeper into one it overlaps.</summary>
        static bool TryMove(Rigidbody2D body, Collider2D own, List<Collider2D> colliders, Vector3 move)
        {
            Bounds before = own.bounds;
            body.transform.position += move;
            Bounds after = own.bounds;
            foreach (Collider2D other in colliders)
            {
                if (other.isTrigger || own.isTrigger || other.gameObject == body.gameObject || !after.Overlaps(other.bounds)) continue;
                Vector3 center = other.bounds.center;
                bool deeper = !before.Overlaps(other.bounds)
                    || Math.Abs(after.center.x - center.x) + Math.Abs(after.center.y - center.y) < Math.Abs(before.center.x - center.x) + Math.Abs(before.center.y - center.y);
                if (!deeper) continue;
                body.transform.position -= move;
                return false;
            }
            return true;
        }

        static void Trigger(Rigidbody2D body, Collider2D own, List<Collider2D> colliders)
        {
            Bounds bounds = own.bounds;
            HashSet<Collider2D> now = new HashSet<Collider2D>();
            foreach (Collider2D other in colliders)
                if (other.gameObject != body.gameObject && (other.isTrigger || own.isTrigger) && bounds.Overlaps(other.bounds))
                    now.Add(other);
            foreach (Collider2D other in now)
            {
                if (body.touching.Contains(other)) continue;
                SendTrigger(other.gameObject, own);
                SendTrigger(body.gameObject, other);
            }
            body.touching.Clear();
            body.touching.UnionWith(now);
        }

        static void SendTrigger(GameObject target, Collider2D other)
        {
            foreach (Component c in target.components.ToArray())
                if (c is MonoBehaviour behaviour && behaviour.live) Engine.Send(behaviour, "OnTriggerEnter2D", other);
        }
    }
}
