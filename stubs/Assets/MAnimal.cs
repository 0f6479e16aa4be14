// Stand-in for MalbersAnimations.Controller.MAnimal, an outside animal-controller asset that can't be
// had here: an external force moves the animal each frame until it is removed.
using UnityEngine;

namespace MalbersAnimations.Controller
{
    public class MAnimal : MonoBehaviour
    {
        private Vector3 externalForce;

        public void Force_Add(Vector3 direction, float force, float acceleration, bool resetGravity, bool forceAirControl)
        {
            externalForce = direction.normalized * force;
        }

        public void Force_Remove(float deceleration)
        {
            externalForce = Vector3.zero;
        }

        void Update()
        {
            transform.position = transform.position + externalForce * Time.deltaTime;
        }
    }
}
