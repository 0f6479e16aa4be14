// Stand-in for FogVolumePriority, an outside fog asset that can't be had here: holds the camera handed
// to it.
using UnityEngine;

public class FogVolumePriority : MonoBehaviour
{
    public Camera GameCamera;
}
