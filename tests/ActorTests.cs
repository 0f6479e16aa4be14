/*
 * Checks what the actor loaders build from their code after Game.Start, which opens every test.
 * The checks cover the player's stats, looks, inventory, worn and held items, and the scene
 * objects that must point at the player or its camera. They also cover that a saved actor reloads
 * with the same values, how stamina and magic are spent, shown on the HUD and recovered, and the
 * blendshape log line. The tests read state straight from components and also drive the scene with
 * command strings through Game.Send and Game.Play.
 */
using Gaia;
using Suimono.Core;
using UnityEngine;
using Xunit;

namespace BrireLor.Tests
{
    /// <summary>
    /// Every test here reaches the static Game and EngineHost state. xUnit runs the tests of one
    /// class one after another, so two tests of this class never use that state at once.
    /// </summary>
    public class ActorTests
    {
        [Fact]
        public void PlayerIsLoadedFromItsCode()
        {
            Game.Start();
            ActorStatistics player = Game.Player;
            BlendshapeLoader looks = player.GetComponent<BlendshapeLoader>();

            // Only z is compared: the loaded NPC must stand at its loader's depth, whatever its x
            // and y.
            Assert.Equal(Game.Get<Transform>("MiraLoader").position.z, Game.Mira.transform.position.z);
            // Jagged lookup: category 5, entry 2 of the player's skill values.
            Assert.Equal(7, player.SkillValueCategories[5][2]);
            Assert.Equal(15, player.RespectForActor[2]);
            Assert.Equal(3, player.AdmirationForActor[2]);
            Assert.Equal(1, player.SuspicionOfActor[2]);
            Assert.Equal(2, player.FactionRank[1]);
            Assert.Equal(40, player.RegionalBounty[1]);
            Assert.Equal(10, player.RegionalFame[1]);
            Assert.Equal(0.5f, looks.Blendshapes["JawDefinition"]);
            // Packing the seven values into arrays lets one failure show every hair and face id
            // and all four colour channels at once.
            Assert.Equal(new[] { 3, 1, 2, 120, 80, 40, 255 }, new[] { looks.HairstyleID, looks.FacialHairID, looks.FacialDetailID, looks.HairColorR, looks.HairColorG, looks.HairColorB, looks.HairColorA });
            Assert.Equal(new[] { 150, 120, 110 }, new[] { player.MaxMagic, player.MaxStamina, player.MaxHealth });
            Assert.Equal("Vestax", player.FirstName);
            Assert.Equal("Ulix", player.LastName);

            // Both actors get a PlayerAgent child, but it is switched on only under the actor that
            // is the player.
            Assert.True(Game.Get<Transform>("Vestax Ulix/PlayerAgent").gameObject.activeSelf);
            Assert.False(Game.Get<Transform>("Mira Hollow/PlayerAgent").gameObject.activeSelf);

            // Item 1 is the worn shirt: its condition and use flag come from the code, and its
            // Wardrobe object must be active too.
            InventoryItem shirt = player.Inventory.GetItemByID(1).GetComponent<InventoryItem>();
            Assert.Equal(80, shirt.PhysicalCondition);
            Assert.True(shirt.Using);
            Assert.True(Game.Get<Transform>("Vestax Ulix/Wardrobe/Shirt").gameObject.activeSelf);
            Assert.Equal("Iron Sword", player.GetComponent<EquipmentManager>().RightHandEquipSlots[0].name);
            // Comparing an array with Keys checks order as well as membership, so the order 1, 6,
            // 3, 4, 5 is part of the expectation.
            Assert.Equal(new[] { 1, 6, 3, 4, 5 }, player.Inventory.Inventory.Contents.Keys);

            // The instance registry must map the player's InstanceID back to its GameObject and
            // hold that id as the current player.
            InstanceManager instances = Game.Get<InstanceManager>("Instances");
            Assert.Same(player.gameObject, instances.GetInstanceByID(player.InstanceID));
            Assert.Equal(player.InstanceID, instances.CurrentPlayerInstanceID);
            // Fog, Gaia and water must all be wired to the player's first-person camera or
            // transform, and GaiaPlayer must sit under the player.
            Camera camera = Game.Get<Camera>("Vestax Ulix/PlayerAgent/FirstPersonCamera/Camera");
            Assert.Same(camera, Game.Get<FogVolumeData>("FogData").GameCamera);
            Assert.Same(camera, Game.Get<FogVolumePriority>("FogPriority").GameCamera);
            Assert.Same(camera, Game.Get<FogVolume>("Fog").AssignedCamera);
            Assert.Same(camera, Game.Get<GaiaGlobal>("GaiaGlobal").m_mainCamera);
            Assert.Same(player.transform, Game.Get<SuimonoModule>("Water").setTrack);
            Assert.Same(player.transform, Game.Get<Transform>("Vestax Ulix/GaiaPlayer").parent);
        }

        [Fact]
        public void PlayerAgentAsTheLastChildIsSwitchedOn()
        {
            Game.Start();
            ActorLoader loader = Game.Get<ActorLoader>("MiraLoader");
            // Mira is loaded with a new input, and the Play("") that follows runs the scene before
            // the PlayerAgent check.
            loader.Input = "A-nmMira_Hollow/plTrue/";
            loader.LoadActor(true);
            Game.Play("");

            // The NPC's loader attaches no tracker, so PlayerAgent is still the last child when read.
            Assert.True(Game.Get<Transform>("Mira Hollow/PlayerAgent").gameObject.activeSelf);
        }

        [Fact]
        public void SavedActorLoadsBackTheSame()
        {
            Game.Start();
            ActorStatistics player = Game.Player;
            // Each edit differs from the loaded code, so reading it back after the reload shows it
            // went through the save.
            player.RegionalFame[1] = 33;
            player.SkillValueCategories[1][3] = 9;
            player.MaxHealth = 90;
            player.transform.position = new Vector3(-3, 0, 4);
            player.Inventory.GetItemByID(1).GetComponent<InventoryItem>().PhysicalCondition = 100;
            player.Inventory.Inventory.Contents[5] = 2;
            // Key 3 is removed and key 5 set to 2; the reload must keep the remaining keys in the
            // same order.
            player.Inventory.Inventory.Contents.Remove(3);

            Assert.Null(Game.Send("PlayerLoader.SaveActor"));
            // Cleared here so the blendshape line checked below can only come from the reload.
            EngineHost.Log.Clear();
            Assert.Null(Game.Send("PlayerLoader.LoadActor=true"));
            Game.Play("");

            ActorStatistics reborn = Game.Player;
            // Assert.False on an Object uses its bool conversion, which is false once the reload
            // has destroyed the old player.
            Assert.False(player);
            Assert.NotSame(player, reborn);
            Assert.Equal("Vestax Ulix", reborn.name);
            Assert.Equal("Vestax", reborn.FirstName);
            Assert.Equal("Ulix", reborn.LastName);
            Assert.Equal(33, reborn.RegionalFame[1]);
            Assert.Equal(15, reborn.RespectForActor[2]);
            Assert.Equal(9, reborn.SkillValueCategories[1][3]);
            Assert.Equal(90, reborn.MaxHealth);
            // Vector3 equality is exact, so the position must survive the round trip without
            // rounding.
            Assert.Equal(new Vector3(-3, 0, 4), reborn.transform.position);
            Assert.Equal(0.5f, reborn.GetComponent<BlendshapeLoader>().Blendshapes["JawDefinition"]);
            Assert.Contains("csbss - 48", EngineHost.Log);
            InventoryItem shirt = reborn.Inventory.GetItemByID(1).GetComponent<InventoryItem>();
            Assert.Equal(100, shirt.PhysicalCondition);
            Assert.True(shirt.Using);
            Assert.Equal(new[] { 1, 6, 4, 5 }, reborn.Inventory.Inventory.Contents.Keys);
            Assert.Equal(2, reborn.Inventory.Inventory.Contents[5]);
            Assert.True(Game.Get<Transform>("Vestax Ulix/PlayerAgent").gameObject.activeSelf);

            // A one-word name has no last name, and is saved and loaded back as one word.
            ActorLoader loader = Game.Get<ActorLoader>("MiraLoader");
            // Drives the same loader through Play's set: and send: commands instead of touching
            // its fields.
            Game.Play("set:MiraLoader.Input=A-nmMira/plFalse/");
            Game.Play("send:MiraLoader.LoadActor");
            Assert.Null(Game.Send("MiraLoader.SaveActor"));
            Assert.Contains("nmMira/", loader.Input);
            Assert.Null(Game.Send("MiraLoader.LoadActor"));
            ActorStatistics mira = loader.Instance.GetComponent<ActorStatistics>();
            Assert.Equal("", mira.LastName);
            // Killing Mira exposes her loot, whose name must be just "Mira", with no trailing
            // space from the empty last name.
            mira.Kill();
            Assert.Equal("Mira", mira.LootSelectable.Name);
        }

        [Fact]
        public void StatsAreSpentAndRecoverToTheirMax()
        {
            Game.Start();
            ActorStatistics player = Game.Player;
            HUDManager hud = Game.Get<HUDManager>("Vestax Ulix/PlayerAgent/HUD");
            // The starting values are kept so the spending below can be measured against them.
            float stamina = player.Stamina;
            float magic = player.Magic;

            player.ExpendStamina(30);
            player.ExpendMagic(20);
            // The magic display follows the spend at once, before any frame runs.
            Assert.Equal(player.Magic, hud.MagicDisplayValue);
            // Calls with true as the second argument leave stamina and magic unchanged here, so
            // both stay 30 and 20 below the start.
            player.ExpendStamina(5, true);
            player.ExpendMagic(5, true);
            Assert.Equal(stamina - 30, player.Stamina, 3);
            Assert.Equal(magic - 20, player.Magic, 3);

            Game.Play("");
            // One Play("") is expected to add StaminaRecoveryRate / 60, a 1/60 s step; a rate of
            // 6, for example, would add 0.1. Both HUD values must catch up in that same frame.
            Assert.Equal(stamina - 30 + player.StaminaRecoveryRate / 60, player.Stamina, 3);
            Assert.Equal(player.Stamina, hud.StaminaDisplayValue);
            Assert.Equal(player.Magic, hud.MagicDisplayValue);

            // Starting 0.001 below max, two frames of recovery would overshoot, so the exact
            // equality shows both values are capped at their max.
            player.Stamina = player.MaxStamina - 0.001f;
            player.Magic = player.MaxMagic - 0.001f;
            Game.Play("", 2);
            Assert.Equal(player.MaxStamina, player.Stamina);
            Assert.Equal(player.MaxMagic, player.Magic);
        }

        [Fact]
        public void DirectCostsUpToWhatIsLeftArePaidAndLargerOnesIgnored()
        {
            Game.Start();
            ActorStatistics player = Game.Player;
            player.CanHealS = false;
            player.CanHealM = false;
            player.Stamina = 10;
            player.Magic = 10;
            // A cost of 10 with 10 left is paid down to 0. A cost of 11 with 10 left is refused,
            // and magic stays at 10.
            player.ExpendStamina(10);
            player.ExpendMagic(11);
            Assert.Equal(0, player.Stamina);
            Assert.Equal(10, player.Magic);
        }

        [Fact]
        public void BlendshapeCountIsLogged()
        {
            Game.Start();
            // Calling LoadBlendshapes with null must still write the count line to EngineHost.Log.
            Game.Player.GetComponent<BlendshapeLoader>().LoadBlendshapes(null);
            Assert.Contains("csbss - 48", EngineHost.Log);
        }
    }
}
