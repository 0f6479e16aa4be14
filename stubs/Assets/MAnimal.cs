// Stand-in for MalbersAnimations.Controller.MAnimal, an outside animal-controller asset that can't be
// had here: an external force sets the velocity of the animal's Rigidbody, which moves it each frame
// until the force is removed.
using UnityEngine;

namespace MalbersAnimations.Controller
{
    public class MAnimal : MonoBehaviour
    {
        private bool forced;

        public void Force_Add(Vector3 direction, float force, float acceleration, bool resetGravity, bool forceAirControl)
        {
            GetComponent<Rigidbody>().velocity = direction.normalized * force;
            forced = true;
        }

        public void Force_Remove(float deceleration)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            forced = false;
        }

        void Update()
        {
            if (forced)
            {
                transform.position = transform.position + GetComponent<Rigidbody>().velocity * Time.deltaTime;
            }
        }
    }
}
