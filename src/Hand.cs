/*
 * A MonoBehaviour subclass that declares no fields, methods or messages.
 */
using UnityEngine;

namespace BrireLor
{
    public class Hand : MonoBehaviour
    {
    }
}
