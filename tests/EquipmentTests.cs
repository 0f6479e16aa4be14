/*
 * Drives the player's equipment with bumper, trigger and button input, one frame at a time through
 * Game.Play. It then checks the HUD text, animator parameters and triggers, stamina, magic and hit
 * boxes that result. Each test begins with Game.Start, so nothing carries over between tests.
 * Within a test, every step builds on the slot and technique choices left by the steps before it.
 * The HUD is read only after empty frames have let the buttons go.
 */
using UnityEngine;
using Xunit;

namespace BrireLor.Tests
{
    public class EquipmentTests
    {
        /// <summary>
        /// Common prefix of the HUD texts; the names appended below are children of this equipment
        /// area.
        /// </summary>
        private const string Hud = "Vestax Ulix/PlayerAgent/HUD/EquipmentArea/";

        [Fact]
        public void BumpersSwitchAndTriggersUseEquipment()
        {
            Game.Start();
            ActorStatistics player = Game.Player;
            // CanHealS and CanHealM are cleared so nothing else moves the player's values between
            // the exact before-and-after comparisons below.
            player.CanHealS = false;
            player.CanHealM = false;
            Animator animator = player.GetComponent<Animator>();

            // A long press on the right bumper picks the next equipment, a short one the next technique.
            Game.Play("button:RightBumper", 30);
            // Two empty frames let go of the bumper; the HUD is checked only after such a release.
            Game.Play("", 2);
            Assert.Equal("Right Hand", Game.Text(Hud + "RightEquip"));
            Assert.Equal("Right Jab", Game.Text(Hud + "RightTechnique"));
            // A one-frame press is the short kind: Right Jab goes to Uppercut and then back to
            // Right Jab, so this equipment's technique list wraps after two entries.
            Game.Play("button:RightBumper");
            Game.Play("", 2);
            Assert.Equal("Uppercut", Game.Text(Hud + "RightTechnique"));
            Game.Play("button:RightBumper");
            Game.Play("", 2);
            Assert.Equal("Right Jab", Game.Text(Hud + "RightTechnique"));
            Assert.Equal(3, animator.Parameters["RightEquipment"]);
            // One more short press moves the technique from Right Jab to Uppercut, so the trigger
            // below uses Uppercut.
            Game.Play("button:RightBumper");
            Game.Play("", 2);

            // Sampled just before the pull; with healing off, the use must cost exactly 8.
            float stamina = player.Stamina;
            Game.Play("axis:RightTrigger=1");
            Game.Play("");
            Assert.Contains("UseRightEquipment", animator.Triggers);
            Assert.Equal(stamina - 8, player.Stamina);
            // The fist's hit box is still off on the frame after the use and on 20 frames later,
            // so it comes on some frames after the pull, not with it.
            HitBox fist = Game.Get<HitBox>("Vestax Ulix/RightFist");
            Assert.False(fist.Active);
            Game.Play("", 20);
            Assert.True(fist.Active);
            Assert.True(player.AudioSource.isPlaying);

            // Holding the right bumper routes the left bumper to the ability slot.
            Game.Play("button:RightBumper");
            Game.Play("button:RightBumper button:LeftBumper");
            Game.Play("button:RightBumper");
            Game.Play("", 2);
            Assert.Equal("Spark Charm", Game.Text(Hud + "AbilityEquip"));

            // The ability's magic cost is paid out of magic.
            stamina = player.Stamina;
            float magic = player.Magic;
            Game.Play("button:XButton");
            Game.Play("");
            Assert.Contains("UseAbilityEquipment", animator.Triggers);
            Assert.Equal(magic - 10, player.Magic);
            // An unchanged stamina shows that no part of the ability's cost falls on stamina.
            Assert.Equal(stamina, player.Stamina);

            // ToggleEnabled writes Stance at once, with no frame between: the sword gives 2.
            // Switching the Right Hand weapon off then gives 0, even though the sword was enabled
            // last.
            Game.Get<Equipable>("Vestax Ulix/Items/Iron Sword").ToggleEnabled(true);
            Assert.Equal(2f, animator.Parameters["Stance"]);
            Game.Get<Weapon>("Vestax Ulix/Equipment/Right Hand").ToggleEnabled(false);
            Assert.Equal(0f, animator.Parameters["Stance"]);
        }

        [Fact]
        public void ChordedHoldPicksTheNextAbilityTechniqueAndTheLeftBumperAloneTheLeftHand()
        {
            Game.Start();
            Game.Play("button:RightBumper");
            Game.Play("button:RightBumper button:LeftBumper");
            Game.Play("button:RightBumper");
            // Held for 30 frames, this second chord is a long one, so it moves the ability
            // technique to Flare rather than the ability equipment.
            Game.Play("button:RightBumper button:LeftBumper", 30);
            Game.Play("button:RightBumper");
            Game.Play("", 2);
            Assert.Equal("Spark Charm", Game.Text(Hud + "AbilityEquip"));
            Assert.Equal("Flare", Game.Text(Hud + "AbilityTechnique"));
            // Left Jab and Iron Sword are unchanged, so neither bumper made its own change while
            // it was part of a chord.
            Assert.Equal("Left Jab", Game.Text(Hud + "LeftTechnique"));
            Assert.Equal("Iron Sword", Game.Text(Hud + "RightEquip"));

            // The left bumper alone, pressed briefly, moves the left technique to Left Hook and
            // leaves the ability's Flare as it was.
            Game.Play("button:LeftBumper");
            Game.Play("", 2);
            Assert.Equal("Left Hook", Game.Text(Hud + "LeftTechnique"));
            Assert.Equal("Flare", Game.Text(Hud + "AbilityTechnique"));

            // In any order of pressing and letting go, only the chord's change is made.
            Game.Play("button:LeftBumper");
            // Here the left bumper goes down first and both are let go together. The chord still
            // moves the ability equipment on, from Spark Charm to No Equipment.
            Game.Play("button:LeftBumper button:RightBumper", 3);
            Game.Play("", 2);
            Assert.Equal("No Equipment", Game.Text(Hud + "AbilityEquip"));
            Assert.Equal("Left Hook", Game.Text(Hud + "LeftTechnique"));
            Game.Play("button:RightBumper");
            Game.Play("button:LeftBumper button:RightBumper", 3);
            // Now the right bumper is let go first and the left stays down for three more frames.
            // Again only the ability moves, back to Spark Charm, which shows the ability list
            // wrapping after two entries.
            Game.Play("button:LeftBumper", 3);
            Game.Play("", 2);
            Assert.Equal("Spark Charm", Game.Text(Hud + "AbilityEquip"));
            Assert.Equal("Left Hook", Game.Text(Hud + "LeftTechnique"));
            Assert.Equal("Iron Sword", Game.Text(Hud + "RightEquip"));
        }

        [Fact]
        public void UnequippingOneLeftHandItemLeavesTheOthers()
        {
            Game.Start();
            EquipmentManager equipment = Game.Player.GetComponent<EquipmentManager>();
            // Unity names the copy "Left Hand(Clone)", so the single remaining name "Left Hand"
            // shows that the copy, not the original, was removed.
            GameObject spare = Object.Instantiate(equipment.LeftHandEquipSlots[0]);
            // The copy gets its own ID, 9, so the two entries differ in ID as well as in object.
            spare.GetComponent<Equipable>().ID = 9;
            equipment.AddEquipmentToSlots(spare);
            Assert.Equal(2, equipment.LeftHandEquipSlots.Count);

            equipment.RemoveEquipmentFromSlots(spare);
            Assert.Equal("Left Hand", Assert.Single(equipment.LeftHandEquipSlots).name);
            // Taking away the chosen ability hands the animator the one left.
            equipment.ChangeEquip(EquipableArea.Ability);
            equipment.RemoveEquipmentFromSlots(equipment.AbilityEquipSlots[1]);
            Assert.Equal("No Equipment", Assert.Single(equipment.AbilityEquipSlots).name);
            Assert.Equal(5, Game.Player.GetComponent<Animator>().Parameters["AbilityEquipment"]);

            // An area left empty shows blank on the HUD, and using it does nothing.
            equipment.RemoveEquipmentFromSlots(equipment.LeftHandEquipSlots[0]);
            // UseLeft is called on the empty area before the frame runs. The checks after it are
            // that the list stays empty and that both left HUD texts are blank.
            equipment.UseLeft();
            Game.Play("");
            Assert.Empty(equipment.LeftHandEquipSlots);
            Assert.Equal("", Game.Text(Hud + "LeftEquip"));
            Assert.Equal("", Game.Text(Hud + "LeftTechnique"));
        }
    }
}
