using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// This class will accurately represent an observing NPC and their perceived enemy in the scenario.
    /// </summary> 
    public class TargetSelector : MonoBehaviour
    {
        public BattleStrategizer Strategizer; //Automatically assigned if AI actor.
        public ActorStatistics Statistics; //Automatically assigned if AI actor.

        /// <summary>
        /// Caps how many times a new best candidate can be recorded, not how many colliders are
        /// visited.
        /// </summary>
        private int comparisonIterations = 3; //The number of actors around the AI to consider as targets.
        
        /// <summary>
        /// Automatically triggers if within a certain distance of an enemy. Scans for combat targets (perceived enemies)
        /// by scanning locally in a radius and compiling comparison threat values.
        /// </summary>
        public void FindCombatTarget()
        {
            //Check for enemies in the area around the AI.
            Collider[] enemiesInRange = Physics.OverlapSphere(gameObject.transform.position, Statistics.Awareness.MaxMediumDistance);
            // Only colliders of another actor are candidates. This is an index into enemiesInRange,
            // starting at the first candidate, which is picked when no candidate beats the threshold.
            int targetIndex = System.Array.FindIndex(enemiesInRange, candidate => candidate.transform.gameObject.GetComponent<ActorStatistics>() != null && candidate.transform.gameObject.GetComponent<ActorStatistics>() != Statistics);
            bool hasFoundValidTarget = targetIndex >= 0;
            int threatCheckCount = 0;
            // Holds the best ConfidenceScore seen so far. Starting at 0 means only positive scores
            // can win.
            int bestConfidenceScore = 0;
            
            //Loop through enemies and assess their threat level, choosing the most significant one.
            for (int i = 0; i < enemiesInRange.Length; i++)
            {
                //Get this ally's list of enemies from the Strategizer.
                ActorStatistics inRangeActor = enemiesInRange[i].transform.gameObject.GetComponent<ActorStatistics>();

                //Check the existing faction relationship between AIs.
                FactionRelationship relationship = Statistics.FactionManager.GetActorFactionRelationship(inRangeActor);
                BattleStrategizer inRangeActorStrategizer = inRangeActor != null ? inRangeActor.GetComponentInChildren<BattleStrategizer>() : null;

                // Only another actor with a strategizer is compared. Checks stop once
                // comparisonIterations improvements have been recorded. The confidence refresh at
                // the bottom of the loop still runs for every actor with a target.
                if (inRangeActor != null && inRangeActor != Statistics && inRangeActorStrategizer != null && threatCheckCount < comparisonIterations)
                {
                    switch (relationship)
                    {
                        case FactionRelationship.Peers:
                            if (inRangeActorStrategizer.TargetStats != null) //If this actor has sufficient data on their perceived enemies.
                            {
                                //Set this strategizer's target to the target of another similar ally (peer - squad).
                                
                                //Simple alliance calculation to give more weight to on-screen alliances in battle when calculating confidence.
                                Strategizer.TargetStats = inRangeActorStrategizer.TargetStats;
                                // This refresh runs after TargetStats is copied, so it uses the
                                // target this actor already had.
                                inRangeActorStrategizer.DetermineConfidenceLevel();
                                
                                // A strictly higher score is needed, so on a tie the earlier index
                                // is kept.
                                if (inRangeActorStrategizer.ConfidenceScore > bestConfidenceScore) //This threat is above all others.
                                {
                                    bestConfidenceScore = inRangeActorStrategizer.ConfidenceScore; //Update threat evaluation.
                                    targetIndex = i; //This is the new most "urgent" threat.
                                    threatCheckCount++;
                                }
                            }
                            break;

                        case FactionRelationship.Combatants:
                            //Set this strategizer's target to the enemy the combatant is fighting if in combat.
                            if (Statistics.InCombat)
                            {
                                Strategizer.TargetStats = inRangeActorStrategizer.TargetStats;
                                inRangeActorStrategizer.DetermineConfidenceLevel();

                                if (inRangeActorStrategizer.ConfidenceScore > bestConfidenceScore) //This threat is above all others.
                                {
                                    bestConfidenceScore = inRangeActorStrategizer.ConfidenceScore; //Update threat evaluation.
                                    targetIndex = i; //This is the new most "urgent" threat.
                                    threatCheckCount++;
                                }
                            }
                            break;
                    }             
                }
                
                //Set a statistics comparison for characters around this AI that have a target.
                if (inRangeActorStrategizer != null && inRangeActorStrategizer.TargetStats != null)
                {
                    inRangeActorStrategizer.DetermineConfidenceLevel();
                }
            }
            
            //Select the highest comparison actor.
            if (hasFoundValidTarget)
            {
                // Overwrites any TargetStats copied inside the loop: an ally that won the
                // comparison hands on its own target, else the first other actor is the target.
                ActorStatistics chosenActor = enemiesInRange[targetIndex].transform.gameObject.GetComponent<ActorStatistics>();
                Strategizer.TargetStats = bestConfidenceScore > 0 ? chosenActor.GetComponentInChildren<BattleStrategizer>().TargetStats : chosenActor;
            }
        }
        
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
