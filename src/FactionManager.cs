using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// Resolves how one actor relates to another for TargetSelector and ThreatAwareness.
    /// </summary>
    public class FactionManager : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        /// <summary>
        /// Allows for development of complicated character identification checks (is this actor an ally? Enemy?).
        /// </summary>
        /// <param name="actor">The ally examining another actor.</param>
        /// <returns>The guess of this character's faction relationship to the examiner.</returns>
        public FactionRelationship GetActorFactionRelationship(ActorStatistics actor)
        {
            // Every actor, null included, is reported as Peers.
            return FactionRelationship.Peers;
        }
    }
}
