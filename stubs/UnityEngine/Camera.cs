// Stand-in for UnityEngine.Camera (Unity can't run here): main is the first enabled camera on an active
// object tagged MainCamera; a screen point is cast from the camera through a 1920 x 1080 screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public const float ScreenWidth = 1920;
        public const float ScreenHeight = 1080;

        public float fieldOfView { get; set; } = 60;

        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in EngineHost.Objects)
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera != null && camera.enabled && gameObject.activeInHierarchy && gameObject.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float halfHeight = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float dx = (position.x - ScreenWidth / 2) / (ScreenHeight / 2) * halfHeight;
            float dy = (position.y - ScreenHeight / 2) / (ScreenHeight / 2) * halfHeight;
            return new Ray(transform.position, transform.rotation * new Vector3(dx, dy, 1));
        }
    }
}
