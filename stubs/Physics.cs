// A stand-in for the Unity engine, which these machines lack: 2D bodies and boxes. The engine's
// step moves the bodies and raises the triggers (Engine.cs).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        internal Vector2 force;

        // Added to the velocity as force / mass over one step, at the next step.
        public void AddForce(Vector2 force)
        {
            this.force += force;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    // An axis-aligned box around the object.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 Center => transform.position;

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector2 d = Center - other.Center;
            return System.Math.Abs(d.x) < (size.x + other.size.x) / 2 && System.Math.Abs(d.y) < (size.y + other.size.y) / 2;
        }
    }
}
