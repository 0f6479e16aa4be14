/*
 * Tests damage, armour wear, staggering, death and pushes on the actor Mira, with the player's
 * right fist as the striking hitbox. Each test calls Game.Start to set up the shared scene afresh.
 * It then either plays frames through Game.Play so that the fist meets Mira's body, or sends a hit
 * straight to her through Game.Send via Hit. StillMira pins her health at 100 with healing off, so
 * each health value asserted afterwards comes only from the hits made since. The asserts cover
 * health, armour condition and breakage, the stagger, fall and loot state, god mode, and the
 * ragdoll and ramp physics.
 */
using UnityEngine;
using Xunit;

namespace BrireLor.Tests
{
    public class CombatTests
    {
        /// <summary>
        /// A hit on Mira's body, as a weapon's hitbox hands it on: base 10, momentum 20.
        /// </summary>
        private static void Hit(int weight, int type, int baseDamage = 10)
        {
            // A null answer from Game.Send is taken as a delivered message, so a malformed message
            // fails the test instead of passing as a hit that did nothing.
            Assert.Null(Game.Send("Mira_Hollow.ApplyHit=" + baseDamage + ",20,0," + type + "," + weight + ",5"));
        }

        /// <summary>
        /// Healing is switched off before health is set, so no recovery between frames can hide a
        /// loss; tests set Health again whenever they need a fresh 100.
        /// </summary>
        private static ActorStatistics StillMira()
        {
            ActorStatistics mira = Game.Mira;
            mira.CanHealH = false;
            mira.Health = 100;
            return mira;
        }

        [Fact]
        public void ActiveHitboxHitsAnotherActorThroughItsArmour()
        {
            Game.Start();
            ActorStatistics mira = StillMira();
            InventoryItem shirt = mira.Inventory.GetItemByID(1).GetComponent<InventoryItem>();
            HitBox fist = Game.Get<HitBox>("Vestax Ulix/RightFist");

            // The trigger starts the swing, and after the 20 frames that follow the fist's hitbox
            // is expected to be live.
            Game.Play("axis:RightTrigger=1");
            Game.Play("", 20);
            Assert.True(fist.Active);

            // Mira steps into the swing at 5 units a second: partial armour gives 0.5 * (10 + 5 * 0.2).
            mira.transform.position = new Vector3(0.3f, 0, 1);
            mira.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -5);
            // A single frame with Mira moving into the live fist is enough for the hit to land.
            Game.Play("");
            Assert.Equal(95, mira.Health);
            Assert.Equal(80, shirt.PhysicalCondition);
            Assert.True(mira.AudioSource.isPlaying);
            Assert.True(Game.Player.Recoil);
            Assert.Contains("10 Damage Taken.", EngineHost.Log);

            // Twenty more idle frames end the swing and switch the hitbox off again.
            Game.Play("", 20);
            Assert.False(fist.Active);
        }

        [Fact]
        public void SlowOrOwnHitsDoNoDamage()
        {
            Game.Start();
            ActorStatistics mira = StillMira();
            HitBox fist = Game.Get<HitBox>("Vestax Ulix/RightFist");
            // The hitbox is switched on directly, without a swing, so only contact speed and
            // ownership decide the outcome.
            fist.Active = true;
            mira.transform.position = new Vector3(0.3f, 0, 1);
            // At 1 unit a second the contact is too slow to hurt, unlike the 5 used in the first
            // test.
            mira.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -1);
            Game.Play("");
            Assert.Equal(100, mira.Health);

            // Mira leaves the fist for one frame, so the overlap that follows starts anew.
            mira.transform.position = new Vector3(5, 0, 5);
            Game.Play("");
            // Giving Mira the player's ID makes her count as the fist's own side, so even a 5-unit
            // contact does nothing.
            mira.ID = Game.Player.ID;
            mira.transform.position = new Vector3(0.3f, 0, 1);
            mira.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -5);
            Game.Play("");
            Assert.Equal(100, mira.Health);
        }

        [Fact]
        public void ArmourListsSetTheProtectionLevel()
        {
            Game.Start();
            ActorStatistics mira = StillMira();
            Hit(1, 1);
            Assert.Equal(100 - 10, mira.Health);
            mira.Health = 100;
            // Worn, the shirt cuts this weight 0, type 0 hit to 7; once the shirt is taken off
            // below, the same hit takes 40.
            Hit(0, 0);
            Assert.Equal(100 - 7, mira.Health);
            mira.Health = 100;
            Hit(0, 1);
            Assert.Equal(100 - 40, mira.Health);

            // Full protection never lets one hit take the last of the health, even where the
            // armour lists partial protection too.
            mira.Health = 10;
            Hit(1, 1);
            Assert.Equal(1, mira.Health);
            Assert.True(mira.Alive);
            InventoryItem shirt = mira.Inventory.GetItemByID(1).GetComponent<InventoryItem>();
            // Partial protection is added for the same pair, and full protection still wins: the
            // hit again leaves exactly 1 health.
            shirt.PartialProtection[(DamageWeight)1] = new System.Collections.Generic.Dictionary<DamageType, bool> { { (DamageType)1, true } };
            mira.Health = 5;
            Hit(1, 1);
            Assert.Equal(1, mira.Health);
            Assert.True(mira.Alive);

            // Armour taken off neither protects nor wears.
            shirt.Activate(mira.GetComponent<ApparrelManager>());
            float condition = shirt.PhysicalCondition;
            mira.Health = 100;
            Hit(0, 0);
            Assert.Equal(100 - 40, mira.Health);
            Assert.Equal(condition, shirt.PhysicalCondition);
        }

        [Fact]
        public void WornArmourStopsAtZeroAndBreaks()
        {
            Game.Start();
            StillMira();
            InventoryItem shirt = Game.Mira.Inventory.GetItemByID(1).GetComponent<InventoryItem>();
            // Each 40-damage hit wears the shirt. After two hits its condition is 10, and the
            // third hit takes more than is left, yet the condition stops at 0 and the shirt counts
            // as broken.
            Hit(1, 1, 40);
            Hit(1, 1, 40);
            Assert.Equal(10, shirt.PhysicalCondition);
            Assert.False(shirt.Broken);
            Hit(1, 1, 40);
            Assert.Equal(0, shirt.PhysicalCondition);
            Assert.True(shirt.Broken);
        }

        [Fact]
        public void HitsKillStaggerAndFellUnlessGodMode()
        {
            Game.Start();
            ActorStatistics mira = StillMira();
            // With no stamina, a hit staggers her but does not put her off balance.
            mira.Stamina = 0;
            Hit(0, 1);
            Assert.True(mira.Staggered);
            Assert.False(mira.OffBalance);

            // Once she is off balance, the next hit fells and kills her, and her body turns into
            // loot that can be selected under her display name.
            mira.OffBalance = true;
            Hit(0, 1);
            Assert.True(mira.Fallen);
            Assert.False(mira.Alive);
            Assert.True(mira.LootSelectable.enabled);
            Assert.Equal("Mira Hollow", mira.LootSelectable.Name);

            // Typing tgm with her lowercased instance ID in the open console makes her invincible,
            // so a further hit no longer fells her.
            mira.Fallen = false;
            Game.Get<CommandConsole>("Console").CommandConsoleOpen = true;
            Game.Type("tgm " + mira.InstanceID.ToLower());
            Game.Play("return");
            Hit(0, 1);
            Assert.False(mira.Fallen);
        }

        [Fact]
        public void PushesStaggerAndRagdollAndRampsLift()
        {
            Game.Start();
            ActorStatistics mira = Game.Mira;
            ActorPhysicsManager physics = mira.GetComponent<ActorPhysicsManager>();
            // A push of 15 staggers her without handing her body to physics; the next frame fires
            // the Stagger trigger and clears the flag.
            physics.GetPushed(Vector3.zero, Vector3.forward, 15);
            Assert.True(mira.Staggered);
            Assert.False(physics.PhysicsEnabled);
            Game.Play("");
            Assert.Contains("Stagger", mira.GetComponent<Animator>().Triggers);
            Assert.False(mira.Staggered);

            // A strong pull is given at once, whatever the frame time.
            physics.GetPulled(Vector3.zero, Vector3.forward, 35);
            Assert.True(physics.PhysicsEnabled);
            // The expected speed is the pull's 35 divided by the body's mass, along negative z.
            Assert.Equal(-35 / physics.RigidBody.mass, physics.RigidBody.velocity.z, 3);

            // StartFalling(true) hands her to the ragdoll: the bones turn non-kinematic with
            // colliders on, while the main rigidbody turns kinematic with no constraints.
            physics.StartFalling(true);
            Game.Play("");
            Assert.True(physics.Falling && physics.Ragdolling);
            Assert.All(physics.ragdollBodies, bone => Assert.False(bone.isKinematic));
            Assert.All(physics.ragdollColliders, bone => Assert.True(bone.enabled));
            Assert.All(physics.ragdollJoints, bone => Assert.Equal(1, bone.massScale));
            Assert.True(physics.RigidBody.isKinematic);
            Assert.Equal(RigidbodyConstraints.None, physics.RigidBody.constraints);

            ActorMotor motor = mira.GetComponent<ActorMotor>();
            // At (-4, 0, 8) her body touches a ramp; the following frame takes physics off and
            // lifts her to a height of 1/60.
            mira.transform.position = new Vector3(-4, 0, 8);
            Game.Play("");
            Assert.True(motor.BodyCollidingWithRamp);
            Game.Play("");
            Assert.False(physics.PhysicsEnabled);
            Assert.Equal(1f / 60, mira.transform.position.y, 4);
        }
    }
}
