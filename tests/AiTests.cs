/*
 * Covers the actors' AI: the confidence score and the strategy it picks, and choosing a combat
 * target. It also covers hearing loud actors and turning to investigate, and the navigator's
 * speeds, obstacle turns, waypoint hand-over and arrival events. The first test builds bare
 * GameObjects after EngineHost.Reset. The others start the game scene with Game.Start and run
 * frames with Game.Play, some calling methods or setting fields on Mira_Hollow through command
 * strings.
 */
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
            // Only EngineHost.Reset runs here, without Game.Start, so the two actors exist only as
            // the new GameObjects made below.
            EngineHost.Reset();
            GameObject ai = new GameObject("Guard");
            BattleStrategizer strategizer = ai.AddComponent<BattleStrategizer>();
            strategizer.ActorStats = ai.AddComponent<ActorStatistics>();
            strategizer.TargetStats = new GameObject("Foe").AddComponent<ActorStatistics>();
            // Starting at Calm makes the rise to Confident visible.
            strategizer.ConfidenceLevel = AIConfidence.Calm;
            strategizer.TargetStats.Health = 20;
            strategizer.TargetStats.OffBalance = true;

            // Target at health 20 gives 1 + 3 + 5, off balance 5 more: 14 passes 10 but not 25.
            strategizer.DetermineConfidenceLevel();
            strategizer.SelectStrategy();

            Assert.Equal(14, strategizer.ConfidenceScore);
            Assert.Equal(AIConfidence.Confident, strategizer.ConfidenceLevel);
            Assert.Equal(AIBattleStrategy.ChargeToAttack, strategizer.CurrentStrategy);

            // A sharp fall from the last score makes the choice one step more cautious.
            strategizer.ConfidenceScore = 90;
            strategizer.TargetStats.Health = 100;
            strategizer.TargetStats.OffBalance = false;
            strategizer.DetermineConfidenceLevel();
            strategizer.SelectStrategy();
            // The level stays Confident while the strategy moves from ChargeToAttack to
            // LureIntoCounter, so the drop changes the choice but not the level.
            Assert.Equal(AIConfidence.Confident, strategizer.ConfidenceLevel);
            Assert.Equal(AIBattleStrategy.LureIntoCounter, strategizer.CurrentStrategy);
        }

        [Fact]
        public void ActorTargetsTheActorInRange()
        {
            Game.Start();
            BattleStrategizer strategizer = Game.Mira.GetComponent<BattleStrategizer>();
            // Command strings address Mira by her object name, and this first search must settle
            // on the player.
            Assert.Null(Game.Send("Mira_Hollow.FindCombatTarget"));
            Assert.Same(Game.Player, strategizer.TargetStats);
            Assert.Null(Game.Send("Mira_Hollow.DetermineConfidenceLevel"));

            // An ally whose own target wins the comparison hands that target on, and an actor
            // without a strategizer is passed over.
            ActorStatistics foe = new GameObject("Foe").AddComponent<ActorStatistics>();
            foe.Health = 20;
            // Making the foe the player's own target is what lets Mira take it over from her ally.
            Game.Player.GetComponent<BattleStrategizer>().TargetStats = foe;
            GameObject bystander = new GameObject("Bystander");
            bystander.AddComponent<ActorStatistics>();
            // The bystander stands 1 m to Mira's side with stats and a collider but no
            // BattleStrategizer.
            bystander.AddComponent<BoxCollider>();
            bystander.transform.position = Game.Mira.transform.position + Vector3.right;
            Assert.Null(Game.Send("Mira_Hollow.FindCombatTarget"));
            Assert.Same(foe, strategizer.TargetStats);

            // With no other actor in range the target stays.
            Object.Destroy(bystander);
            Game.Player.transform.position = new Vector3(0, 0, -40);
            Game.Play("");
            Assert.Null(Game.Send("Mira_Hollow.FindCombatTarget"));
            Assert.Same(foe, strategizer.TargetStats);
        }

        [Fact]
        public void LoudActorIsInvestigatedAndQuietOneIsNot()
        {
            Game.Start();
            ActorStatistics mira = Game.Mira;
            Navigator navigator = mira.GetComponent<Navigator>();
            mira.transform.position = new Vector3(0, 0, 15.3f);
            ThreatAwareness awareness = mira.GetComponent<ThreatAwareness>();

            // At the player's starting noise nothing is heard, so the waypoint stays at zero.
            awareness.CheckForLoudActors();
            Assert.Equal(Vector3.zero, navigator.CurrentWayPointPosition);

            // Noise 80 from z = 0.1 is heard: the waypoint becomes the player's spot, she walks
            // with InputVertical 0.5, and she stays non-hostile.
            Game.Player.NoiseBeingProduced = 80;
            Game.Player.transform.position = new Vector3(0, 0, 0.1f);
            awareness.CheckForLoudActors();
            Assert.Equal(0.1f, navigator.CurrentWayPointPosition.z, 3);
            Assert.Equal(0.5f, mira.GetComponent<Animator>().Parameters["InputVertical"]);
            Assert.Equal(AIHostility.GuardingNonHostile, awareness.HostilityLevel);

            // Investigating turns Mira toward the threat behind her.
            for (int i = 0; i < 30; i++)
            {
                Game.Play("");
                awareness.InvestigateThreat(Game.Player);
            }
            // After 30 frames her yaw must lie strictly between 1 and 179 degrees: turned, but not
            // all the way round.
            Assert.InRange(mira.transform.eulerAngles.y, 1, 179);

            // The louder listener does not hear itself: she turns toward the player only.
            mira.transform.position = new Vector3(1.5f, 0, 5);
            mira.transform.eulerAngles = Vector3.zero;
            awareness.HostilityLevel = AIHostility.GuardingNonHostile;
            Game.Player.NoiseBeingProduced = 50;
            mira.NoiseBeingProduced = 90;
            // From (1.5, 0, 5) the player at (0, 0, 0.1) lies at dx = -1.5 and dz = -4.9. That is
            // a yaw of atan2(-1.5, -4.9), about 197 degrees, inside the 190 to 205 range asserted
            // below. The waypoint must stay on the player, not on her own louder noise.
            for (int i = 0; i < 200; i++)
            {
                Game.Play("send:Mira_Hollow.CheckForLoudActors");
            }
            Assert.Equal(0.1f, navigator.CurrentWayPointPosition.z, 3);
            Assert.InRange(mira.transform.eulerAngles.y, 190, 205);
        }

        [Fact]
        public void NavigatorWalksRunsAvoidsAdvancesAndArrives()
        {
            Game.Start();
            ActorStatistics mira = Game.Mira;
            Navigator navigator = mira.GetComponent<Navigator>();
            Animator animator = mira.GetComponent<Animator>();
            mira.transform.position = new Vector3(0, 0, -3);
            // Mira starts at z = -3 with the waypoint 43 m ahead along +z.
            navigator.CurrentWayPointPosition = new Vector3(0, 0, 40);

            // Each added flag raises InputVertical by 0.5: from 0.5 to 1, then to 1.5.
            navigator.MoveToWayPoint();
            Assert.Equal(0.5f, animator.Parameters["InputVertical"]);
            navigator.MoveToWayPoint(true);
            Assert.Equal(1f, animator.Parameters["InputVertical"]);
            navigator.MoveToWayPoint(true, true);
            Assert.Equal(1.5f, animator.Parameters["InputVertical"]);

            // The player stands in the way within near distance, so Mira turns aside.
            for (int i = 0; i < 10; i++)
            {
                Game.Play("");
                navigator.MoveToWayPoint();
            }
            Assert.NotEqual(0, mira.transform.eulerAngles.y);

            int arrivals = 0;
            navigator.OnDestinationReached.AddListener(() => arrivals++);
            // Standing on the current waypoint with a next one queued moves on to it and clears
            // the queue without an arrival event. With nothing queued, the same step fires
            // OnDestinationReached once.
            navigator.CurrentWayPointPosition = mira.transform.position;
            navigator.NextWayPointPosition = new Vector3(1, 2, 3);
            navigator.MoveToWayPoint();
            Assert.Equal(new Vector3(1, 2, 3), navigator.CurrentWayPointPosition);
            Assert.Null(navigator.NextWayPointPosition);
            Assert.Equal(0, arrivals);
            navigator.CurrentWayPointPosition = mira.transform.position;
            navigator.MoveToWayPoint();
            Assert.Equal(1, arrivals);

            // On a clear way a waypoint 10 m to the side is turned to and walked to.
            mira.transform.position = new Vector3(3, 0, -2);
            mira.transform.eulerAngles = new Vector3(0, 180, 0);
            navigator.CurrentWayPointPosition = new Vector3(-7, 0, -2);
            // She starts 10 m from the waypoint along -x while facing -z. The loop ends at the
            // first arrival, so the asserted end distance of 4.9 to 5 m puts arrival at about 5 m
            // from the waypoint.
            for (int i = 0; i < 3000 && arrivals == 1; i++)
            {
                Game.Play("");
                navigator.MoveToWayPoint();
            }
            Assert.Equal(2, arrivals);
            Assert.InRange(Vector3.Distance(mira.transform.position, navigator.CurrentWayPointPosition), 4.9f, 5);

            // The obstacle turn is taken from her own heading: facing the player along -x, she turns
            // to her left.
            mira.transform.position = new Vector3(3, 0, 0);
            // Commands are separated by spaces and vector parts by semicolons. Yaw 270 faces -x,
            // so a result between 250 and 269.9 means the yaw fell below 270, a counter-clockwise
            // turn seen from above.
            Game.Play("send:Mira_Hollow.RotateToDirection=0;270;0 set:Mira_Hollow.CurrentWayPointPosition=-40;0;0");
            for (int i = 0; i < 5; i++)
            {
                Game.Play("send:Mira_Hollow.MoveToWayPoint");
            }
            Assert.InRange(mira.transform.eulerAngles.y, 250, 269.9f);

            // Walking at the player, she turns aside and passes beside him, then stops at each
            // waypoint in turn.
            mira.transform.position = new Vector3(1.5f, 0, 5);
            Game.Play("send:Mira_Hollow.RotateToDirection=0;196.7;0 set:Mira_Hollow.CurrentWayPointPosition=-4.5;0;-15 set:Mira_Hollow.NextWayPointPosition=12;0;-30");
            // The first waypoint hands over to the queued next one with no arrival event. The only
            // arrival counted is therefore the one about 5 m from (12, 0, -30).
            float closest = float.MaxValue;
            for (int i = 0; i < 5000 && arrivals == 2; i++)
            {
                Game.Play("send:Mira_Hollow.MoveToWayPoint");
                // closest keeps her nearest approach to the player over every frame of the walk.
                closest = System.Math.Min(closest, Vector3.Distance(mira.transform.position, Game.Player.transform.position));
            }
            Assert.Equal(3, arrivals);
            Assert.True(closest > 0.5f, "passed within " + closest);
            Assert.InRange(Vector3.Distance(mira.transform.position, new Vector3(12, 0, -30)), 4.9f, 5);
            // InputMagnitude 0 shows she has stopped after arriving.
            Assert.Equal(0f, animator.Parameters["InputMagnitude"]);

            // Searching as a hostile, she also asks for a new destination when she arrives.
            int requests = 0;
            navigator.RequestNewDestination.AddListener(() => requests++);
            mira.GetComponent<ThreatAwareness>().HostilityLevel = AIHostility.SearchingHostile;
            // She is still within arrival range, so this one call counts an arrival and, as
            // SearchingHostile, also raises RequestNewDestination once.
            navigator.MoveToWayPoint();
            Assert.Equal(4, arrivals);
            Assert.Equal(1, requests);
        }
    }
}
