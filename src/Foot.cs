/*
 * An empty MonoBehaviour subclass with no fields or methods of its own.
 */
using UnityEngine;

namespace BrireLor
{
    public class Foot : MonoBehaviour
    {
    }
}
