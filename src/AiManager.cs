using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

namespace BrireLor
{
    /// <summary>
    /// Empty MonoBehaviour.
    /// </summary>
    public class AiManager : MonoBehaviour
    {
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
