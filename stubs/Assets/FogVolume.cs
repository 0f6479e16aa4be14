// Stand-in for FogVolume, an outside fog asset that can't be had here: AssignCamera takes Camera.main.
using UnityEngine;

public class FogVolume : MonoBehaviour
{
    public Camera AssignedCamera;

    public void AssignCamera()
    {
        AssignedCamera = Camera.main;
    }
}
