using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// Orbits the active camera around CameraTarget, applies zoom, and steps through the center,
    /// right, left and first-person views.
    /// </summary>
    public class PlayerCameraManager : MonoBehaviour
    {
        public PlayerReferencePopulator ReferencePopulator;
        public ActorMotor ActorMotor;

        public GameObject ActiveCamera;
        private int activeCameraIndex = 0;

        public float CameraSpeedX = 200;
        public float CameraSpeedY = 100;
        public float CameraMinX = -90;
        public float CameraMaxX = 90;
        public float CameraMinY = -70;
        public float CameraMaxY = 90;
        public float FirstPersonMinY = -170;
        public float FirstPersonMaxY = 130;
        public float CameraZoomSpeed = .1f;
        public float CameraZoom = 2;
        public float CameraRequestedZoom = 2;
        public float CameraMinZoom = -.2f;
        public float CameraMaxZoom = .5f;
        public bool FirstPersonActive;

        public float RotationSpeedBrakeSpeed = 2;
        public float RotationSpeedStopThreshold = .1f;

        public Transform CameraTarget;

        public GameObject LeftCamera, CenterCamera, RightCamera, FirstPersonCamera;
        private float cameraZoomStep = .1f;
        public bool CanZoomToRequested = true;
        public bool CameraZooming;
        public bool CameraZoomCollision;

        /// <summary>
        /// Total degrees the camera has been turned by input from its rest pose, kept so the turn
        /// can be undone or braked.
        /// </summary>
        public float cameraX;
        public float cameraY;
        /// <summary>
        /// Distance the zoom steps have moved the lens along its view axis from where it started.
        /// </summary>
        private float cameraZoomTotal;


        void Start()
        {

        }

        void Update()
        {
            // A station holds the camera at its offsets while it is in use: the camera is turned by
            // whatever separates it from them, so the offsets and the camera agree.
            if (ActorMotor.UsingStation)
            {
                ActiveCamera.transform.RotateAround(CameraTarget.position, Vector3.up, ActorMotor.TargetStation.CameraX - cameraX);
                ActiveCamera.transform.RotateAround(CameraTarget.position, ActiveCamera.transform.TransformDirection(-Vector3.right), ActorMotor.TargetStation.CameraY - cameraY);
                cameraX = ActorMotor.TargetStation.CameraX;
                cameraY = ActorMotor.TargetStation.CameraY;
            }

            if (!CameraZoomCollision)
            {
                for (int i = 0; i < ActiveCamera.transform.childCount; i++)
                {
                    Transform child = ActiveCamera.transform.GetChild(i);
                    if (child.gameObject.CompareTag("MainCamera"))
                    {
                        if (FirstPersonActive == false)
                        {
                            // The pending zoom moves the lens once along its own view axis and is
                            // then cleared, so CameraZoom holds a per-frame change, not an absolute
                            // distance.
                            child.Translate(new Vector3(0, 0, CameraZoom));
                            CameraZoom = 0;
                        }
                    }
                }
            }
        }

        public void SwitchActiveCamera(Camera targetCamera)
        {

        }

        public void ZoomIn()
        {
            if (!FirstPersonActive)
            {
                // The lens's zoom from where it started is clamped at CameraMinZoom. From 0 with a
                // step of 0.1 it goes to -0.1, then -0.2, and then stays at -0.2.
                if (cameraZoomTotal - cameraZoomStep > CameraMinZoom)
                {
                    CameraZoom -= cameraZoomStep;
                    cameraZoomTotal -= cameraZoomStep;
                }
                else
                {
                    CameraZoom += CameraMinZoom - cameraZoomTotal;
                    cameraZoomTotal = CameraMinZoom;
                }
            }
        }

        public void ZoomOut(bool request = true)
        {

            if (!FirstPersonActive)
            {
                if (cameraZoomTotal + cameraZoomStep < CameraMaxZoom)
                {
                    CameraZoom += cameraZoomStep;
                    cameraZoomTotal += cameraZoomStep;
                }
                else
                {
                    CameraZoom += CameraMaxZoom - cameraZoomTotal;
                    cameraZoomTotal = CameraMaxZoom;
                }
            }
        }

        public void RealignCamera(bool rotateBody = false)
        {

            if (rotateBody == false)
            {


                // Outside the threshold the offset is divided each call, so 8 with a brake of 2
                // goes to 4, 2, 1, 0.5, 0.25, 0.125 and then snaps to 0. The camera turns back by
                // what the offset loses.
                if (cameraX < RotationSpeedStopThreshold && cameraX > -RotationSpeedStopThreshold)
                {
                    ActiveCamera.transform.RotateAround(CameraTarget.position, Vector3.up, -cameraX);
                    cameraX = 0;
                }
                else
                {
                    ActiveCamera.transform.RotateAround(CameraTarget.position, Vector3.up, cameraX / RotationSpeedBrakeSpeed - cameraX);
                    cameraX = cameraX / RotationSpeedBrakeSpeed;
                }
            }
            else
            {

                //ensure the agent is facing the new forward
                ActorMotor.RotateToDirection(ActiveCamera.transform.eulerAngles, true);
                //send visuals back forward
                ActiveCamera.transform.RotateAround(CameraTarget.position, Vector3.up, -cameraX);

                cameraX = 0;
            }

        }

        public void RotateHorizontal(float amount)
        {
            float intendedRotation = amount * CameraSpeedX * Time.deltaTime;

            cameraX += intendedRotation;
            ActiveCamera.transform.RotateAround(CameraTarget.position, Vector3.up, intendedRotation);
        }

        public void RotateVertical(float amount)
        {
            float intendedRotation = amount * CameraSpeedY * Time.deltaTime;

            // The pitch step is applied only if the total stays within the limits for the current
            // mode. A step that would overshoot is dropped whole, not clamped.
            if (intendedRotation > 0 && !(cameraY + intendedRotation > (FirstPersonActive ? FirstPersonMaxY : CameraMaxY)) || intendedRotation < 0 && !(cameraY + intendedRotation < (FirstPersonActive ? FirstPersonMinY : CameraMinY)))
            {
                cameraY += intendedRotation;
                ActiveCamera.transform.RotateAround(CameraTarget.position, ActiveCamera.transform.TransformDirection(-Vector3.right), intendedRotation);
            }
        }

        public void SwitchCamera()
        {

            // The pitch, turn and zoom are undone before switching so the next camera starts at
            // rest, and the tracked offsets are reset to match.
            ActiveCamera.transform.RotateAround(CameraTarget.position, ActiveCamera.transform.TransformDirection(-Vector3.right), -cameraY);
            cameraY = 0;
            ActiveCamera.transform.RotateAround(CameraTarget.position, Vector3.up, -cameraX);
            cameraX = 0;
            foreach (Transform child in ActiveCamera.transform)
            {
                if (child.gameObject.CompareTag("MainCamera"))
                {
                    child.Translate(new Vector3(0, 0, -cameraZoomTotal));
                }
            }
            cameraZoomTotal = 0;

            // The cycle runs first person, then center, right, left, and back to first person.
            // Case 0 turns center on, case 1 turns center off and right on, and so on.
            switch (activeCameraIndex)
            {
                case 0:
                    FirstPersonActive = false;
                    FirstPersonCamera.active = false;
                    CenterCamera.active = true;
                    ActiveCamera = CenterCamera;
                    activeCameraIndex++;
                    break;
                case 1:
                    CenterCamera.active = false;
                    RightCamera.active = true;
                    ActiveCamera = RightCamera;
                    activeCameraIndex++;
                    break;
                case 2:
                    RightCamera.active = false;
                    LeftCamera.active = true;
                    ActiveCamera = LeftCamera;
                    activeCameraIndex++;
                    break;
                case 3:
                default:
                    LeftCamera.active = false;
                    FirstPersonActive = true;
                    FirstPersonCamera.active = true;
                    ActiveCamera = FirstPersonCamera;
                    activeCameraIndex = 0;
                    break;
            }

            // Runs after every switch, so anything fetched by PopulateReferences reflects the new
            // ActiveCamera.
            ReferencePopulator.PopulateReferences();
        }

    }

}
