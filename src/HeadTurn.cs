/*
 * Turns a character's head bone while the character stands still. In LateUpdate it builds world
 * Euler angles either from the active camera's rotation or, when LookTarget is set, from the
 * direction from the head to that target. It then adds per-axis offsets and multiplies by per-axis
 * modifiers. The resulting yaw, less RotationYOffset, is checked against RotationYMin and
 * RotationYMax, and that check decides whether the angles are written to the bone or the method
 * returns early.
 */
using UnityEngine;

namespace BrireLor
{
    public class HeadTurn : MonoBehaviour
    {
        public Transform HeadBone;
        public Transform RibcageBone;
        public Transform LookTarget;
        public PlayerCameraManager CameraManager;
        public ActorMotor Motor;

        public float RotationXMin = 350;
        public float RotationXMax = 350;
        public float RotationYMin = -60;
        public float RotationYMax = 80;
        public float RotationYOffset = 180;
        public float RotationXOffset = 0;
        public float RotationXModifier = 1;
        public float RotationYModifier = 1;
        public float RotationZModifier = 1;

        private float previousX, previousY, previousZ;

        void Start()
        {

        }

        /// <summary>
        /// LateUpdate runs after animation has been applied, so a rotation set here takes effect
        /// over the animated pose for that frame.
        /// </summary>
        private void LateUpdate()
        {
            if (Motor.Moving == false)
            {
                Vector3 newRotation;

                if (LookTarget == null)//it not looking at a thing, look to where the camera is looking
                    newRotation = new Vector3((CameraManager.ActiveCamera.transform.rotation.eulerAngles.x + RotationXOffset) * RotationXModifier, (CameraManager.ActiveCamera.transform.rotation.eulerAngles.y + RotationYOffset) * RotationYModifier, (-CameraManager.ActiveCamera.transform.rotation.eulerAngles.z) * RotationZModifier);

                else//it is looking at a thing: the angles that look from the head to it, offset and scaled alike
                {
                    Vector3 lookAngles = Quaternion.LookRotation(LookTarget.position - HeadBone.position).eulerAngles;
                    newRotation = new Vector3((lookAngles.x + RotationXOffset) * RotationXModifier, (lookAngles.y + RotationYOffset) * RotationYModifier, (-lookAngles.z) * RotationZModifier);
                }

                bool restrictedRotation = true;

                // With an offset of 180 and modifiers of 1, a camera yaw of 90 gives a y of 270,
                // and 270 - 180 = 90 is the value compared with the bounds -60 and 80.
                if (newRotation.y - RotationYOffset > RotationYMax)
                {
                    previousY = newRotation.y;
                    restrictedRotation = false;
                }
                if (newRotation.y - RotationYOffset < RotationYMin)
                {
                    previousY = newRotation.y;
                    restrictedRotation = false;
                }

                if (restrictedRotation)
                {
                    newRotation.y = previousY;
                    return;
                }

                // eulerAngles is in world space, so the head's angles do not depend on the body's
                // rotation.
                HeadBone.eulerAngles = newRotation;
            }
        }
    }
}
