using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// BattleStrategizer is intended to be the brain behind combat actions for AI. The behaviour picker
    /// is steered by information handed off to a purely functional script, BattleStrategizer, so
    /// this class is intended to ACT on information, while the former class is intended to SOURCE information.
    /// </summary>
    public class BehaviorPicker : MonoBehaviour
    {
        /// <summary>
        /// HostilityLevel is read on every frame.
        /// </summary>
        public ThreatAwareness Awareness;

        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            switch (Awareness.HostilityLevel)
            {
            }
        }
    }
}
