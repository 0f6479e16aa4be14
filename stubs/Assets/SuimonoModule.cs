// Stand-in for Suimono.Core.SuimonoModule, an outside water asset that can't be had here: holds the
// transforms handed to it.
using UnityEngine;

namespace Suimono.Core
{
    public class SuimonoModule : MonoBehaviour
    {
        public Transform setTrack;
        public Transform setCamera;
        public Transform mainCamera;
        public Transform manualCamera;
    }
}
