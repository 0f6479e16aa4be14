// Stand-in for FogVolumeData, an outside fog asset that can't be had here: holds the camera handed to it.
using UnityEngine;

public class FogVolumeData : MonoBehaviour
{
    public Camera GameCamera;
}
