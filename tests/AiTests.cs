using BrireLor;
using UnityEngine;
using Xunit;

namespace BrireLor.Tests
{
    public class AiTests
    {
        [Fact]
        public void ConfidenceRisesPastTheThresholdAndPicksAStrategy()
        {
            EngineHost.Reset();
            GameObject ai = new GameObject("Guard");
            BattleStrategizer strategizer = ai.AddComponent<BattleStrategizer>();
            strategizer.ActorStats = ai.AddComponent<ActorStatistics>();
            strategizer.TargetStats = new GameObject("Foe").AddComponent<ActorStatistics>();
            strategizer.ConfidenceLevel = AIConfidence.Calm;
            strategizer.TargetStats.Health = 20;
            strategizer.TargetStats.OffBalance = true;

            // Target at health 20 gives 1 + 3 + 5, off balance 5 more: 14 passes 10 but not 25.
            strategizer.DetermineConfidenceLevel();
            strategizer.SelectStrategy();

            Assert.Equal(14, strategizer.ConfidenceScore);
            Assert.Equal(AIConfidence.Confident, strategizer.ConfidenceLevel);
            Assert.Equal(AIBattleStrategy.ChargeToAttack, strategizer.CurrentStrategy);
        }
    }
}
