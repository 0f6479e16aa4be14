using UnityEngine;
using UnityEngine.Events;

namespace BrireLor
{
    /// <summary>
    /// Holds the settings and events for a mountable spot; nothing here changes them.
    /// </summary>
    public class Station : MonoBehaviour
    {
        public UnityEvent StartMounting;
        public UnityEvent EndMounting;
        public Transform MountingAnchor;
        public int MountingAnimationID;
        public int CameraX;
        public int CameraY;

        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
