// Stand-in for Unity's 2D physics (UnityEngine): boxes only, no rotation, no layer matrix. One step a
// frame moves the bodies, pushes their solid boxes out of other solid boxes, and sends
// OnTriggerEnter2D / OnTriggerExit2D for the overlaps that involve a trigger.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;

        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime / mass;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public LayerMask excludeLayers;

        internal abstract Vector2 Size { get; }

        internal (Vector2 center, Vector2 half) Box
        {
            get
            {
                Vector2 lossy = transform.lossyScale;
                return ((Vector2)transform.position + offset * lossy, new Vector2(MathF.Abs(Size.x * lossy.x), MathF.Abs(Size.y * lossy.y)) / 2);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size => size;
    }

    static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new();

        /// <summary>
        /// Solid overlaps are only pushed apart; unlike Unity, no OnCollisionEnter2D or other
        /// collision message is sent.
        /// </summary>
        internal static void Step()
        {
            var active = Engine.Objects;
            var colliders = active.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var bodies = colliders.ToDictionary(c => c, c => c.GetComponentInParent<Rigidbody2D>());
            foreach (var body in active.SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                body.velocity += Vector2.down * (9.81f * body.gravityScale * Time.deltaTime);
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                foreach (var own in colliders.Where(c => !c.isTrigger && bodies[c] == body))
                    foreach (var other in colliders.Where(c => !c.isTrigger && bodies[c] != body))
                        PushOut(body, own, other);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // A pair with no Rigidbody2D on either collider counts here too, whereas Unity
                    // sends trigger messages only when at least one collider has a body; colliders
                    // of the same body never pair, as in Unity.
                    if ((a.isTrigger || b.isTrigger) && (bodies[a] == null || bodies[a] != bodies[b]) && Overlap(a, b) != Vector2.zero)
                        now.Add((a, b));
                }
            var ended = contacts.Where(p => !now.Contains(p)).ToList();
            var begun = now.Where(p => !contacts.Contains(p)).ToList();
            contacts = now;
            ended.ForEach(p => Tell(p, "OnTriggerExit2D"));
            begun.ForEach(p => Tell(p, "OnTriggerEnter2D"));
        }

        /// <summary>
        /// How deep two boxes overlap on each axis, or zero where they don't, or where either
        /// excludes the other's layer.
        /// </summary>
        static Vector2 Overlap(Collider2D a, Collider2D b)
        {
            if ((a.excludeLayers.value & 1 << b.gameObject.layer) != 0 || (b.excludeLayers.value & 1 << a.gameObject.layer) != 0)
                return Vector2.zero;
            var (ca, ha) = a.Box;
            var (cb, hb) = b.Box;
            var depth = ha + hb - new Vector2(MathF.Abs(ca.x - cb.x), MathF.Abs(ca.y - cb.y));
            return depth.x > 0.0001f && depth.y > 0.0001f ? depth : Vector2.zero;
        }

        // Along the shallower axis; the velocity towards the other box is zeroed.
        static void PushOut(Rigidbody2D body, Collider2D own, Collider2D other)
        {
            var depth = Overlap(own, other);
            if (depth == Vector2.zero)
                return;
            var away = own.Box.center - other.Box.center;
            if (depth.x < depth.y)
            {
                body.transform.position += new Vector3(MathF.Sign(away.x) * depth.x, 0);
                if (body.velocity.x * away.x < 0)
                    body.velocity.x = 0;
            }
            else
            {
                body.transform.position += new Vector3(0, MathF.Sign(away.y) * depth.y);
                if (body.velocity.y * away.y < 0)
                    body.velocity.y = 0;
            }
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (var (side, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                foreach (var behaviour in side.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    Engine.Call(behaviour, message, other);
        }
    }
}
