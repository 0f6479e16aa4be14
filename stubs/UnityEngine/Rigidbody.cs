// Stand-in for UnityEngine.Rigidbody (Unity can't run here): keeps its settings and velocity; a force
// adds force over mass to the velocity, and nothing moves by itself.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        public RigidbodyConstraints constraints { get; set; }

        public Vector3 velocity { get; set; }

        public float mass { get; set; } = 1;

        public void AddForce(Vector3 force)
        {
            velocity = velocity + force / mass;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            AddForce(force);
        }
    }
}
