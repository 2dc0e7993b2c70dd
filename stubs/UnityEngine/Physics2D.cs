// Stands in for Unity's 2D physics: Rigidbody2D integrated on each fixed step (forces, gravity), circle colliders for point tests.
// Not Unity's physics: the only collision is a body's circle landing on a static box (a box with no Rigidbody2D).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
        /// <summary>
        /// Nothing in this stub reads friction, and the landing code uses only bounciness, while
        /// Unity's contacts apply both.
        /// </summary>
        public float friction;
    }

    public class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial;
        /// <summary>
        /// A collider that does not override this, as BoxCollider2D here does not, never contains
        /// any point, whereas Unity tests a box collider's area.
        /// </summary>
        public virtual bool OverlapPoint(Vector2 point) => false;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Vector2 offset;

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            return ((Vector2)transform.TransformPoint(offset) - point).magnitude <= r;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        /// <summary>A contact slower than this along its normal does not bounce.</summary>
        public static float bounceThreshold = 1;

        internal static IEnumerable<T> Colliders<T>() where T : Collider2D =>
            Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).Where(c => c.enabled);

        public static Collider2D OverlapPoint(Vector2 point) => Colliders<Collider2D>().FirstOrDefault(c => c.OverlapPoint(point));
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        public float drag;
        public bool freezeRotation;
        [System.NonSerialized] Vector2 force;
        [System.NonSerialized] Vector2? moveTo;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 f) => force += f;
        public void MovePosition(Vector2 p) => moveTo = p;

        internal void Step(float dt)
        {
            if (moveTo.HasValue)
            {
                position = moveTo.Value;
                moveTo = null;
            }
            else
            {
                velocity += (force / mass + Physics2D.gravity * gravityScale) * dt;
                velocity *= 1f / (1f + dt * drag);
                position += velocity * dt;
            }
            force = Vector2.zero;
            Land();
        }

        /// <summary>A circle overlapping a static box is pushed out of it and bounces back by its material's bounciness.</summary>
        void Land()
        {
            var circle = GetComponent<CircleCollider2D>();
            if (circle == null || !circle.enabled) return;
            float r = circle.radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
            foreach (BoxCollider2D box in Physics2D.Colliders<BoxCollider2D>().Where(b => b.GetComponent<Rigidbody2D>() == null))
            {
                Vector2 half = box.size * 0.5f, d = position - (Vector2)box.transform.position;
                Vector2 n = d - new Vector2(Mathf.Clamp(d.x, -half.x, half.x), Mathf.Clamp(d.y, -half.y, half.y));
                float distance = n.magnitude;
                if (distance >= r || distance == 0) continue;
                n /= distance;
                position += n * (r - distance);
                float approach = -Vector2.Dot(velocity, n);
                if (approach <= 0) continue;
                float bounce = approach < Physics2D.bounceThreshold ? 0 : circle.sharedMaterial?.bounciness ?? 0;
                velocity += n * approach * (1 + bounce);
            }
        }
    }
}
