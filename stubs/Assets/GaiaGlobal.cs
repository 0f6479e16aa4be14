// Stand-in for Gaia.GaiaGlobal, an outside scenery asset that can't be had here: holds the camera
// handed to it.
using UnityEngine;

namespace Gaia
{
    public class GaiaGlobal : MonoBehaviour
    {
        public Camera m_mainCamera;
    }
}
