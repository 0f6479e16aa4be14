using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// Brain of location- and situation-sensitive combat decision making. Depends on access to an ActorStatistics Script.
    /// </summary>

    // STRATEGY FAMILIES

    // AGGRESSIVE
    // - Straight right for enemy melee attack
    // - Close then pull back for ranged attack

    // NON-AGGRESSIVE
    // - Lure slightly into counter attack
    // - Advance into melee still ready to counter
    // - Circle to change positioning

    // REACTIVE/OPPORTUNISTIC (CAN USE ONE OF THE RESPECTIVE STRATEGIES ABOVE, OR COULD USE THESE FOR CONFIDENCE)
    // - Furthen distance for healing
    // - Distance to use ranged
    // - Jump away if jumped

    // Uses comparison data between ally and perceived enemy statistics to determine whether or not ally AI will choose
    // an aggressive or defensive approach to a given fight. This confidence level is taken into account when directing allies
    // to target a particular perceived enemy.
    public class BattleStrategizer : MonoBehaviour
    {  
        /// <summary>
        /// Chosen by SelectStrategy from ConfidenceLevel and the flee flag.
        /// </summary>
        public AIBattleStrategy CurrentStrategy;
        public ActorStatistics ActorStats; //Stored for ease of parsing, but will never change.
        public ActorStatistics TargetStats; //A perceived target, and the person this AI is observing as their enemy.
        public AIConfidence ConfidenceLevel; //How confident the AI is compared to the perceived enemy.

        //Battlefield comparison values.
        public int MuchStrongerAlliesInFight;
        public int StrongerAlliesInFight;
        public int ComparableAlliesInFight;
        public int WeakerAlliesInFight;
        public int MuchWeakerAlliesInFight;

        public int MuchStrongerEnemiesInFight;
        public int StrongerEnemiesInFight;
        public int ComparableEnemiesInFight;
        public int WeakerEnemiesInFight;
        public int MuchWeakerEnemiesInFight;
        
        /// <summary>
        /// Holds the previous DetermineConfidenceLevel result, so the next call can compare against
        /// it for the flee check.
        /// </summary>
        public int ConfidenceScore; //Int to coordinate promotion/demotion of confidence levels (AIConfidence enums).
        
        /// <summary>
        /// The in-between weights come from integer division: (5 + 3) / 2 = 4 and (3 + 1) / 2 = 2.
        /// </summary>
        private int smallChange = 1; //How much small variables affect the confidence score (low).
        private int mediumChange = 3; //How much medium variables affect the confidence score (high).
        private int largeChange = 5; //How much large variables affect the confidence score (very high).
        
        /// <summary>
        /// A fresh score must pass 10 in either direction before the confidence level moves, and 25
        /// for a two-notch move.
        /// </summary>
        private int lowConfidenceThreshold = 10; //Above score for a weak influence on changing confidence score.
        private int highConfidenceThreshold = 25; // Above score for a strong influence on changing confidence score.
        
        /// <summary>
        /// The health checks stack, so lower health adds every band it falls under: health 20 gives
        /// -1 - 3 - 5 = -9 for this actor.
        /// </summary>
        private float lowHealthConfidenceThreshold = 25.0f; //Health level that triggers a heavy alteration to confidence score.
        private float mediumHealthConfidenceThreshold = 50.0f; //Health level that triggers a moderate alteration to confidence score.
        private float highHealthConfidenceThreshold = 75.0f; //Health level that triggers a small alteration to confidence score.
        
        //All AI actors have a set of thresholds for stamina, which determine abilities/decisions.
        private float staminaConfidenceThreshold = 30.0f;

        private bool shouldFlee;
        
        /// <summary>
        /// Directly modifies the ConfidenceScore variable depending on the ActorStatistics data of the actor and its,
        /// perceived enemy, comparison with other allies and enemies in the fight, and
        /// finally what AIBattleStrategy is currently selected.
        /// </summary>
        public void DetermineConfidenceLevel()
        {
            // Built from zero on every call, so nothing from earlier calls carries into it except
            // through the flee comparison.
            int confScore = 0; //Convert to ConfidenceScore variable if successful.
            
            //Measure change on confidence based on current health of the AI.
            if (ActorStats.Health < highHealthConfidenceThreshold)
            {
                confScore -= smallChange;
            }
            if (ActorStats.Health < mediumHealthConfidenceThreshold)
            {
                confScore -= mediumChange;
            }
            if (ActorStats.Health < lowHealthConfidenceThreshold)
            {
                confScore -= largeChange;
            }

            //Measure change on confidence based on current health of the perceived target enemy.
            if (TargetStats.Health < highHealthConfidenceThreshold)
            {
                confScore += smallChange;
            }
            if (TargetStats.Health < mediumHealthConfidenceThreshold)
            {
                confScore += mediumChange;
            }
            if (TargetStats.Health < lowHealthConfidenceThreshold)
            {
                confScore += largeChange;
            }
            
            //Measure changes in confidence based on special cases in enemy.
            if (TargetStats.Staggered)
            {
                confScore += mediumChange;
            }
            if (TargetStats.OffBalance)
            {
                confScore += largeChange;
            }
            
            //Measure changes in confidence based on special cases in this AI.
            if (ActorStats.Staggered)
            {
                confScore -= mediumChange;
            }
            if (ActorStats.OffBalance)
            {
                confScore -= largeChange;
            }
            
            //Measure change on confidence based on number of allies.
            confScore += (MuchStrongerAlliesInFight * largeChange);
            confScore += (StrongerAlliesInFight * ((largeChange + mediumChange) / 2));
            confScore += (ComparableAlliesInFight * mediumChange);
            confScore += (WeakerAlliesInFight * ((mediumChange + smallChange) / 2));
            confScore += (MuchWeakerAlliesInFight * smallChange);
            
            //Extra weight is placed in alliances.
            confScore += (MuchStrongerAlliesInFight * largeChange);
            confScore += (StrongerAlliesInFight * ((largeChange + mediumChange) / 2));
            confScore += (ComparableAlliesInFight * mediumChange);
            confScore += (WeakerAlliesInFight * ((mediumChange + smallChange) / 2));
            confScore += (MuchWeakerAlliesInFight * smallChange);
            
            //Measure change on confidence based on number of enemies.
            confScore -= (MuchStrongerEnemiesInFight * largeChange);
            confScore -= (StrongerEnemiesInFight * ((largeChange + mediumChange) / 2));
            confScore -= (ComparableEnemiesInFight * mediumChange);
            confScore -= (WeakerEnemiesInFight * ((mediumChange + smallChange) / 2));
            confScore -= (MuchWeakerEnemiesInFight * smallChange);
            
            //Do not change confidence status if score is not beyond a certain threshold.
            if (Mathf.Abs(confScore) > lowConfidenceThreshold)
            {
                ChangeConfidence((confScore > 0), (Mathf.Abs(confScore) > highConfidenceThreshold));
            }

            //Measure eligibility of AI to flee the current scenario.
            //Skipped the first time this function is run, or else the value is inflated (ConfidenceScore is 0 at default).
            //The AI should flee when its confidence falls sharply from the previous score.
            if (ConfidenceScore != 0 && ConfidenceScore - confScore > highHealthConfidenceThreshold)
            {
                shouldFlee = true;
            }
            else
            {
                shouldFlee = false;
            }

            // Stored after the flee check so that check still sees the previous score.
            ConfidenceScore = confScore;
        }
        
        /// <summary>
        /// Adjusts the ACTOR'S calculation of confidence when in battle.
        /// Based on: A newly gained confidence score
        /// </summary>
        /// <param name="positive">If confidence is going up.</param>
        /// <param name="largeChange">Amount to change (only large or single notch).</param>
        public void ChangeConfidence(bool positive = true, bool largeChange = false)
        {
            // The levels run Panicked, Nervous, Calm, Confident, Reckless. A large change jumps
            // two places, clamped at either end: Panicked never drops and Reckless never rises.
            switch (ConfidenceLevel)
            {
                case AIConfidence.Panicked:

                    if (positive) //Confidence is rising.
                    {
                        if (largeChange) //Confidence increase is large.
                        {
                            ConfidenceLevel = AIConfidence.Calm;
                        }
                        else
                        {
                            ConfidenceLevel = AIConfidence.Nervous;
                        }
                    }
                    break;
                
                case AIConfidence.Nervous:

                    if (positive) //Confidence is rising.
                    {
                        if (largeChange) //Confidence increase is large.
                        {
                            ConfidenceLevel = AIConfidence.Confident;
                        }
                        else
                        {
                            ConfidenceLevel = AIConfidence.Calm;
                        }
                    }
                    else //Confidence is dropping.
                    {
                        ConfidenceLevel = AIConfidence.Panicked;
                    }
                    break;
                    
                case AIConfidence.Calm:

                    if (positive) //Confidence is rising.
                    {
                        if (largeChange) //Confidence increase is large.
                        {
                            ConfidenceLevel = AIConfidence.Reckless;
                        }
                        else
                        {
                            ConfidenceLevel = AIConfidence.Confident;
                        }
                    }
                    else //Confidence is dropping.
                    {
                        if (largeChange) //Confidence decrease is large.
                        {
                            ConfidenceLevel = AIConfidence.Panicked;
                        }
                        else
                        {
                            ConfidenceLevel = AIConfidence.Nervous;
                        }
                    }
                    break;
                
                case AIConfidence.Confident:

                    // Any rise from Confident lands on Reckless, whatever its size.
                    if (positive) //Confidence is rising.
                    {
                        ConfidenceLevel = AIConfidence.Reckless;
                    }
                    else //Confidence is dropping.
                    {
                        if (largeChange) //Confidence decrease is large.
                        {
                            ConfidenceLevel = AIConfidence.Nervous;
                        }
                        else
                        {
                            ConfidenceLevel = AIConfidence.Calm;
                        }
                    }
                    break;
                
                case AIConfidence.Reckless:

                    if (!positive) //Confidence is dropping.
                    {
                        if (largeChange) //Confidence decrease is large.
                        {
                            ConfidenceLevel = AIConfidence.Calm;
                        }
                        else
                        {
                            ConfidenceLevel = AIConfidence.Confident;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Calculates an appropriate strategy (behaviour) based on the ActorStatistics data for both this ally,
        /// and the perceived target enemy.
        /// </summary>
        public void SelectStrategy()
        {
        //Compare AI Confidence level and select an appropriate response.
            switch (ConfidenceLevel)
            {
                // shouldFlee moves each level's choice one step more cautious. Panicked with
                // shouldFlee calls StartFleeingCombat and leaves CurrentStrategy unchanged.
                case AIConfidence.Panicked:
                    if (shouldFlee)
                    {
                        StartFleeingCombat();
                    }
                    else
                    {
                        CurrentStrategy = AIBattleStrategy.DistanceToRecoup;
                    }
                    break;
                
                case AIConfidence.Nervous:
                    if (shouldFlee)
                    {
                        CurrentStrategy = AIBattleStrategy.DistanceToRecoup;
                    }
                    else
                    {
                        CurrentStrategy = AIBattleStrategy.DistanceToRanged;
                    }
                    break;
                
                case AIConfidence.Calm:
                    if (shouldFlee)
                    {
                        CurrentStrategy = AIBattleStrategy.DistanceToRanged;
                    }
                    else
                    {
                        CurrentStrategy = AIBattleStrategy.LureIntoCounter;
                    }
                    break;
                
                case AIConfidence.Confident:
                    if (shouldFlee)
                    {
                        CurrentStrategy = AIBattleStrategy.LureIntoCounter;
                    }
                    else
                    {
                        CurrentStrategy = AIBattleStrategy.ChargeToAttack;
                    }
                    
                    break;
                
                // Reckless always charges, whatever shouldFlee says.
                case AIConfidence.Reckless:
                    CurrentStrategy = AIBattleStrategy.ChargeToAttack;
                    break;
            }
        }
        

        /// <summary>
        /// Allows for the introduction of a Flee change to behaviours and environment for the AI actor.
        /// </summary>
        public void StartFleeingCombat()
        {
        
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
