/*
 * An empty MonoBehaviour that adds no fields, methods or messages.
 */
using UnityEngine;

namespace BrireLor
{
    public class Ramp : MonoBehaviour
    {
    }
}
