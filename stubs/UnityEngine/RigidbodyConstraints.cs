// Stand-in for UnityEngine.RigidbodyConstraints (Unity can't run here).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's enum, lacks the FreezePosition and FreezeAll members.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112
    }
}
