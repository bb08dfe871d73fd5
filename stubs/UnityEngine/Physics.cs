// Stands in for the Unity engine, which is not on these machines: bodies and colliders, with no physics solver.
// A body moves by its velocity each frame; gravity and collisions are left to the engine's part (example/).
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public RigidbodyConstraints2D constraints { get; set; }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.deltaTime;
        }

        internal void Move(float deltaTime)
        {
            Vector3 position = transform.position;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) == 0)
            {
                position.x += velocity.x * deltaTime;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) == 0)
            {
                position.y += velocity.y * deltaTime;
            }
            transform.position = position;
        }
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;

        public Collision2D(GameObject other)
        {
            gameObject = other;
        }
    }

    public struct LayerMask
    {
        public int value { get; set; }
    }
}
