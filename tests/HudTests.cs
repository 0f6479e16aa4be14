/*
 * Checks the player's HUD against the game state: stat sliders, equipment text, canvas groups that
 * fade after being shown, area-entry and big notifications, and a load score that switches a
 * scene's object groups. Each test begins with Game.Start and advances time with empty Game.Play
 * frames. The fade checks therefore count frames, not seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BrireLor.Tests
{
    public class HudTests
    {
        private const string Hud = "Vestax Ulix/PlayerAgent/HUD/";

        [Fact]
        public void BarsFollowTheStatsAndAShownGroupFades()
        {
            Game.Start();
            // With healing off, Health stays at the 42 written here; both sliders show it after
            // one frame.
            Game.Player.CanHealH = false;
            Game.Player.Health = 42;
            Game.Player.ExpendStamina(0);
            Game.Play("");
            Assert.Equal(42, Game.Get<Slider>(Hud + "StatBars/HealthLR").value);
            Assert.Equal(42, Game.Get<Slider>(Hud + "StatBars/HealthRL").value);
            Assert.Equal("Iron Sword", Game.Text(Hud + "EquipmentArea/RightEquip"));

            HUDManager hud = Game.Get<HUDManager>(Hud.TrimEnd('/'));
            CanvasGroup selector = hud.SelectorAreaUIGroup;
            selector.alpha = 0;
            // Shown with 0.1, the group is opaque at once and still opaque after 6 frames. It is
            // fading by frame 8 and reaches 0 by frame 33, when its timer is also off.
            hud.DisplayUIGroup(HUDGroup.SelectorArea, 0.1f);
            Assert.Equal(1, selector.alpha);
            Game.Play("", 6);
            Assert.Equal(1, selector.alpha);
            Game.Play("", 2);
            Assert.True(selector.alpha < 1);
            Game.Play("", 25);
            Assert.Equal(0, selector.alpha);
            Assert.False(hud.SelectorAreaUIGroupTimerActive);

            // Full stats leave the bars alone, so their group fades too.
            Game.Player.Stamina = Game.Player.MaxStamina;
            Game.Player.Magic = Game.Player.MaxMagic;
            // With stamina and magic at their maximums, 150 frames are enough for the stat bar
            // group to reach 0.
            Game.Play("", 150);
            Assert.Equal(0, hud.StatBarUIGroup.alpha);
        }

        [Fact]
        public void EnteringAPlateAnnouncesItAndABigNotificationShowsThenFades()
        {
            Game.Start();
            Assert.Equal("Now Entering Brire Meadow", Game.Text(Hud + "NotificationArea/Text"));
            // Moving the player to z = 8 puts it on the Old Road plate. Two frames later, the
            // notification text and the loading scorer's CurrentArea both name that area.
            Game.Player.transform.position = new Vector3(0, 0, 8);
            Game.Play("", 2);
            Assert.Equal("Now Entering Old Road", Game.Text(Hud + "NotificationArea/Text"));
            Assert.Equal("Old Road", Game.Get<PlayerLoadingScorer>("Vestax Ulix/PlayerAgent").CurrentArea);

            CanvasGroup big = Game.Get<CanvasGroup>(Hud + "BigNotification");
            // With true as the third argument, the title and subtitle land in the BigNotification
            // texts. The group is opaque after one frame and back to 0 within 150.
            Game.Get<NotificationManager>("Vestax Ulix/PlayerAgent").Notify("Rain Falls", "The river rises", true);
            Game.Play("");
            Assert.Equal("Rain Falls", Game.Text(Hud + "BigNotification/Title"));
            Assert.Equal("The river rises", Game.Text(Hud + "BigNotification/Subtitle"));
            Assert.Equal(1, big.alpha);
            Game.Play("", 150);
            Assert.Equal(0, big.alpha);
        }

        [Fact]
        public void LoadScoreSwitchesEachGroupAboveItsThreshold()
        {
            Game.Start();
            // A score of 70 turns Trees and Rocks on but not Furniture, while 15 turns both off.
            // Each group therefore switches at its own threshold, and those of Trees and Rocks lie
            // between the two scores.
            Assert.Null(Game.Send("Meadow.ReceiveUpdatedLoadScore=70"));
            Assert.True(Game.Get<Transform>("Meadow/Trees").gameObject.activeSelf);
            Assert.True(Game.Get<Transform>("Meadow/Rocks").gameObject.activeSelf);
            Assert.False(Game.Get<Transform>("Meadow/Furniture").gameObject.activeSelf);

            Assert.Null(Game.Send("Meadow.ReceiveUpdatedLoadScore=15"));
            Assert.False(Game.Get<Transform>("Meadow/Rocks").gameObject.activeSelf);
            Assert.False(Game.Get<Transform>("Meadow/Trees").gameObject.activeSelf);
        }
    }
}
