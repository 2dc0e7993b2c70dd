// Stands in for Unity's 2D physics: Rigidbody2D integrated on each fixed step (forces, gravity), circle colliders for point tests.
// Not Unity's physics: there are no collisions.
using System.Linq;

namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
        public float friction;
    }

    public class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial;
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

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        public static Collider2D OverlapPoint(Vector2 point) =>
            Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>())
                .FirstOrDefault(c => c.enabled && c.OverlapPoint(point));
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
        }
    }
}
