/*
 * Builds a whole demo scene in code with blank art: shared managers, a console, an inactive human
 * template, ground plates, a cliff, a ramp, a torch, a chest, a bench and two actor loaders. Build
 * is the single entry point. It fills the static sounds array first, then builds the human, whose
 * inventory the torch and chest read, and ends with loaders that each receive the template as
 * Species along with a text code. Small helpers such as Child, Box, Label, Item, Gear and Move do
 * the repeated creation and wiring.
 */
using System.Collections.Generic;
using Gaia;
using MalbersAnimations.Controller;
using Suimono.Core;
using UnityEngine;
using UnityEngine.UI;

namespace BrireLor.Example
{
    /// <summary>
    /// The "New Game Demo Scene", built in code: one of each thing the game's jobs need, with the
    /// scripts' defaults left alone. All art is blank.
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// Handed to PlayerLoader as its Input; nothing in this class reads its contents.
        /// </summary>
        public const string PlayerCode = "A-sc05_02_07/ra2_15/aa2_3/sa2_1/fr1_2/rb1_40/rf1_10/bsJawDefinition_0.5/plTrue/hs03/fh01/fd02/hr120/hg080/hb040/ha255/mm150/ms120/mh110/nmVestax_Ulix/iid01-iusTrue-icn80-/iid06-iusTrue-icn95-/iid03-/iid04-/iid05-/";
        /// <summary>
        /// Handed the same way to MiraLoader, which is not the player.
        /// </summary>
        public const string NpcCode = "A-nmMira_Hollow/plFalse/mh120/iid01-iusTrue-icn90-/";

        /// <summary>
        /// One blank clip, set at the start of Build and used as every sound list here. BuildHuman
        /// and Move store this array and are reached only from Build after it is set.
        /// </summary>
        private static AudioClip[] sounds;

        public static void Build()
        {
            sounds = new[] { new AudioClip { name = "Blank" } };

            // Created first because the console, the human's statistics and the loaders are all
            // given these managers.
            FactionManager factions = new GameObject("Factions").AddComponent<FactionManager>();
            InstanceManager instances = new GameObject("Instances").AddComponent<InstanceManager>();

            // The fog data object is passed on as a GameObject, the other environment pieces as
            // their components. All of them end up on PlayerReferencePopulator.
            GameObject fogData = new GameObject("FogData");
            fogData.AddComponent<FogVolumeData>();
            FogVolumePriority fogPriority = new GameObject("FogPriority").AddComponent<FogVolumePriority>();
            FogVolume fog = new GameObject("Fog").AddComponent<FogVolume>();
            GaiaScenePlayer gaiaPlayer = new GameObject("GaiaPlayer").AddComponent<GaiaScenePlayer>();
            GaiaGlobal gaiaGlobal = new GameObject("GaiaGlobal").AddComponent<GaiaGlobal>();
            SuimonoModule water = new GameObject("Water").AddComponent<SuimonoModule>();

            CommandConsole console = new GameObject("Console").AddComponent<CommandConsole>();
            console.InstanceManager = instances;
            // The window is a child of the console object and starts off. The console text sits
            // inside it, so the text is active only when the window is turned on.
            console.ConsoleWrapper = Child("Window", console.gameObject);
            console.ConsoleWrapper.SetActive(false);
            console.ConsoleText = Label("Text", console.ConsoleWrapper);

            // One tracker object at height 1, shared by both loaders and the player's loading
            // scorer.
            GameObject tracker = Child("PlayerTracker", null, 0, 1, 0);

            // Built before the torch and the chest, which look up items in the human's inventory.
            GameObject human = BuildHuman(factions, console, tracker, fogData, fogPriority, fog, gaiaPlayer, gaiaGlobal, water);

            // Each plate is a 10-by-10 box one unit thick, centred at y -0.5, so its top is at y
            // 0. With centres at z 0 and z 10, the plates span z -5 to 5 and z 5 to 15 with no
            // gap.
            Plate("Meadow", 0, "Brire Meadow");
            Plate("OldRoad", 10, "Old Road");
            // Centred at y 5 with a height of 10, the cliff rises from the ground to y 10. It
            // stands at z 20, five units past the road's far edge.
            Box(Child("Cliff", null, 0, 5, 20), new Vector3(20, 10, 1));
            // A centre at y 0.5 with a height of 1 puts the ramp's base on the ground.
            GameObject ramp = Child("Ramp", null, -4, 0.5f, 8);
            Box(ramp, new Vector3(2, 1, 4));
            ramp.AddComponent<Ramp>();

            // Asks the template's inventory for item 5, the Torch made in BuildHuman, and copies
            // that item's dropped-form prefab, so the ground torch is a separate object.
            GameObject torch = human.GetComponent<InventoryManager>().GetItemByID(5).GetComponent<InventoryItem>().DroppableItem;
            GameObject groundTorch = Object.Instantiate(torch);
            groundTorch.name = "Torch";
            groundTorch.transform.position = new Vector3(0, 1.5f, 1.2f);
            // Only this copy is marked Danger; the prefab the inventory drops keeps its own
            // setting.
            groundTorch.GetComponent<Selectable>().Danger = true;

            GameObject chest = Child("Chest", null, 2, 1.2f, 0.2f);
            Box(chest, Vector3.one);
            Container chestContents = chest.AddComponent<Container>();
            chestContents.Name = "Old Chest";
            // Points at the template's InventoryManager, the same one the starting items are
            // looked up in: item 2, the belt, and item 4, the draught.
            chestContents.InventoryManager = human.GetComponent<InventoryManager>();
            chestContents.StartingItems = new[] { ItemObject(human, 2), ItemObject(human, 4) };
            Selectable chestSelectable = chest.AddComponent<Selectable>();
            chestSelectable.Name = "Old Chest";
            chestSelectable.Interaction = "Open";
            chestSelectable.Container = chestContents;
            chestSelectable.Icon = new Sprite { name = "Chest" };

            GameObject bench = Child("Bench", null, -3, 0.5f, 0);
            Box(bench, new Vector3(2, 1, 1));
            Station station = bench.AddComponent<Station>();
            // The seat anchor sits 0.5 above the bench's centre. A bench at y 0.5 gives a seat at
            // y 1, the top of its one-unit box.
            station.MountingAnchor = Child("Seat", bench, 0, 0.5f, 0).transform;
            station.MountingAnimationID = 2;
            station.CameraX = 15;
            station.CameraY = -10;
            // Sitting down and standing up each produce only a Debug.Log line.
            station.StartMounting.AddListener(() => Debug.Log("Bench: sat down"));
            station.EndMounting.AddListener(() => Debug.Log("Bench: stood up"));

            // The player loader stands at the origin with ID 1. Mira's loader, at (1.5, 0, 5) with
            // ID 2, is not the player. Both get the same template, instance manager and tracker.
            Loader("PlayerLoader", 0, 0, PlayerCode, true, 1, human, instances, tracker);
            Loader("MiraLoader", 1.5f, 5, NpcCode, false, 2, human, instances, tracker);
        }

        /// <summary>
        /// The inactive human template both loaders copy. Its root holds what ActorLoader reads; its
        /// last child, PlayerAgent, holds the player-only parts and is off until a code says player.
        /// </summary>
        private static GameObject BuildHuman(FactionManager factions, CommandConsole console, GameObject tracker, GameObject fogData, FogVolumePriority fogPriority, FogVolume fog, GaiaScenePlayer gaiaPlayer, GaiaGlobal gaiaGlobal, SuimonoModule water)
        {
            GameObject human = new GameObject("Human");
            // Switched off before any component is added, so the whole template is assembled while
            // inactive.
            human.SetActive(false);

            ActorStatistics stats = human.AddComponent<ActorStatistics>();
            BlendshapeLoader looks = human.AddComponent<BlendshapeLoader>();
            InventoryManager inventory = human.AddComponent<InventoryManager>();
            Container backpack = human.AddComponent<Container>();
            ApparrelManager apparel = human.AddComponent<ApparrelManager>();
            EquipmentManager equipment = human.AddComponent<EquipmentManager>();
            Animator animator = human.AddComponent<Animator>();
            Rigidbody body = human.AddComponent<Rigidbody>();
            CapsuleCollider capsule = human.AddComponent<CapsuleCollider>();
            capsule.center = new Vector3(0, 1, 0);
            ActorPhysicsManager physics = human.AddComponent<ActorPhysicsManager>();
            ActorMotor motor = human.AddComponent<ActorMotor>();
            HitReceiver receiver = human.AddComponent<HitReceiver>();
            // No reference is kept; BuildPlayerAgent finds MAnimal again with GetComponent for the
            // grapple.
            human.AddComponent<MAnimal>();
            ThreatAwareness awareness = human.AddComponent<ThreatAwareness>();
            Navigator navigator = human.AddComponent<Navigator>();
            BattleStrategizer strategizer = human.AddComponent<BattleStrategizer>();
            TargetSelector targetSelector = human.AddComponent<TargetSelector>();
            Selectable loot = human.AddComponent<Selectable>();

            looks.MeshRenderer = Child("Body", human).AddComponent<SkinnedMeshRenderer>();
            // A blank mesh named HumanFace, with 48 blend shapes, fills the renderer that
            // BlendshapeLoader is given.
            looks.MeshRenderer.sharedMesh = new Mesh { name = "HumanFace", blendShapeCount = 48 };
            // Head and ribcage are only positioned markers. HeadTurn in the player agent receives
            // them as its bones.
            GameObject head = Child("Head", human, 0, 1.7f, 0);
            GameObject ribcage = Child("Ribcage", human, 0, 1.3f, 0);

            GameObject wardrobe = Child("Wardrobe", human);
            // Each piece starts off. The names are the keys used by UnderpantsKey here and by
            // WardrobeKey on the shirt and the belt.
            foreach (string piece in new[] { "Underpants", "Shirt", "Belt" })
            {
                Child(piece, wardrobe).SetActive(false);
            }
            apparel.Wardrobe = wardrobe;
            apparel.UnderpantsKey = "Underpants";
            apparel.InventoryManager = inventory;

            // Created here without a parent so ReadMenu can be built under it for the readable
            // item. It is parented only after every other child of the human exists, which leaves
            // it last in the child order.
            GameObject agent = new GameObject("PlayerAgent");
            GameObject readMenu = Child("ReadMenu", agent);
            GameObject items = Child("Items", human);
            inventory.ItemDictionary = items;
            // Items get IDs 1 to 6. Those IDs are what ItemObject, the chest contents and the
            // pick-up selectables refer to.
            InventoryItem shirt = Item(items, 1, "Linen Shirt", ItemType.Equipable, "A plain shirt of undyed linen.", human);
            shirt.WardrobeKey = "Shirt";
            // Condition starts full: the current and maximum values are both 100.
            shirt.PhysicalCondition = shirt.MaxPhysicalCondition = 100;
            shirt.FullProtectedDamageTypes = new[] { (DamageType)1 };
            shirt.FullyProtectedDamageWeights = new[] { (DamageWeight)1 };
            shirt.PartiallyProtectedDamageTypes = new[] { (DamageType)0 };
            shirt.PartiallyProtectedDamageWeights = new[] { (DamageWeight)0 };
            InventoryItem belt = Item(items, 2, "Leather Belt", ItemType.Equipable, "Holds up what needs holding.", human);
            belt.WardrobeKey = "Belt";
            // The belt overrides the default slot that Item gives every item.
            belt.AparrelSlot = AparrelSlot.Belt;
            // The readable item points at the ReadMenu object under the player agent, which gets a
            // ReadMenuManager in BuildPlayerAgent.
            Item(items, 3, "Lay of Brire", ItemType.Readable, "Where the river bends, the old kings sleep.", human).ReadMenuManager = readMenu;
            Item(items, 4, "Red Draught", ItemType.Consumable, "A bitter tonic.", human).Effects = new[] { "Restores health" };
            Item(items, 5, "Torch", ItemType.Useable, "Pitch-soaked and ready to light.", human);
            InventoryItem sword = Item(items, 6, "Iron Sword", ItemType.Equipable, "Notched, but sharp.", human);
            sword.EquipableType = (EquipableType)1;

            // A single 0.25-unit fist box at chest height in front of the body. Every technique
            // below shares this one-element hitBoxes array.
            GameObject fist = Child("RightFist", human, 0.3f, 1.3f, 0.5f);
            Box(fist, new Vector3(0.25f, 0.25f, 0.25f));
            HitBox hitBox = fist.AddComponent<HitBox>();
            hitBox.ActorStats = stats;
            hitBox.BaseDamage = 10;
            HitBox[] hitBoxes = { hitBox };

            GameObject gear = Child("Equipment", human);
            // Gear IDs 11 to 14 are the hand and ability entries. Technique IDs 1 to 8 are spread
            // across them, with 7 going to the sword's Slash further down.
            Equipable leftHand = Gear(gear, 11, "Left Hand", EquipableArea.Left, equipment, stats);
            Move(leftHand, 1, "Left Jab", EquipableArea.Left, 5, 0, hitBoxes);
            // Each Move appends to the gear's Techniques in call order, so Left Jab comes before
            // Left Hook.
            Move(leftHand, 2, "Left Hook", EquipableArea.Left, 8, 0, hitBoxes);
            Equipable rightHand = Gear(gear, 12, "Right Hand", EquipableArea.Right, equipment, stats);
            Move(rightHand, 3, "Right Jab", EquipableArea.Right, 5, 0, hitBoxes);
            Move(rightHand, 4, "Uppercut", EquipableArea.Right, 8, 0, hitBoxes);
            Equipable noEquipment = Gear(gear, 13, "No Equipment", EquipableArea.Ability, equipment, stats);
            Move(noEquipment, 5, "High Kick", EquipableArea.Ability, 10, 0, hitBoxes);
            Equipable charm = Gear(gear, 14, "Spark Charm", EquipableArea.Ability, equipment, stats);
            // The charm's techniques cost magic instead of stamina: 10 for Spark and 20 for Flare.
            Move(charm, 6, "Spark", EquipableArea.Ability, 0, 10, hitBoxes);
            Move(charm, 8, "Flare", EquipableArea.Ability, 0, 20, hitBoxes);
            // The sword's Equipable goes on the sword item's own object and shares its ID, 6. It
            // is not placed in any of the slot lists below.
            Equipable swordGear = sword.gameObject.AddComponent<Equipable>();
            Setup(swordGear, 6, "Iron Sword", EquipableArea.Right, equipment, stats);
            swordGear.StanceID = 2;
            // The Weapon part goes on the right-hand gear with stance 1, beside the sword's stance
            // 2.
            Weapon fists = rightHand.gameObject.AddComponent<Weapon>();
            fists.EquipmentManager = equipment;
            fists.ActorStats = stats;
            fists.StanceID = 1;
            Move(swordGear, 7, "Slash", EquipableArea.Right, 10, 0, hitBoxes);
            // Set after rightHand exists, so the shared hit box is tied to the right hand for
            // every technique that uses it.
            hitBox.Weapon = rightHand;
            // The left and right hands get one slot each; the ability list holds No Equipment
            // first, then the charm.
            equipment.LeftHandEquipSlots = new List<GameObject> { leftHand.gameObject };
            equipment.RightHandEquipSlots = new List<GameObject> { rightHand.gameObject };
            equipment.AbilityEquipSlots = new List<GameObject> { noEquipment.gameObject, charm.gameObject };
            equipment.CharacterAnimator = animator;

            GameObject bones = Child("BoneRoot", human);
            // Writes indices 0 to 12, so the ragdoll arrays on ActorPhysicsManager must already
            // hold at least 13 entries. Bones stack 0.1 apart, putting Bone12 at 1.2, and their
            // box colliders start disabled.
            for (int i = 0; i < 13; i++)
            {
                GameObject bone = Child("Bone" + i, bones, 0, 0.1f * i, 0);
                physics.ragdollBodies[i] = bone.AddComponent<Rigidbody>();
                physics.ragdollColliders[i] = Box(bone, new Vector3(0.2f, 0.2f, 0.2f));
                physics.ragdollColliders[i].enabled = false;
                physics.ragdollJoints[i] = bone.AddComponent<CharacterJoint>();
            }
            physics.ActorMotor = motor;
            physics.RigidBody = body;
            physics.Collider = capsule;

            stats.Inventory = inventory;
            stats.LootSelectable = loot;
            stats.AudioSource = human.AddComponent<AudioSource>();
            stats.Awareness = awareness;
            stats.FactionManager = factions;
            // The loot selectable starts disabled and is tied to the backpack container.
            loot.enabled = false;
            loot.Interaction = "Loot";
            loot.Container = backpack;

            backpack.Name = "Backpack";
            // An empty array rather than null: the backpack starts with no items.
            backpack.StartingItems = new GameObject[0];

            motor.Animator = animator;
            motor.PhysicsManager = physics;
            motor.EquipmentManager = equipment;
            motor.Stats = stats;
            motor.RampMagnitude = 1;

            receiver.ActorStats = stats;
            // Only the shirt is listed as armour for this receiver.
            receiver.ArmorOnSlot = new[] { shirt };
            receiver.Slot = (AparrelSlot)1;
            receiver.HitSounds = sounds;

            // Awareness and navigator reference each other, and both share the motor.
            awareness.Statistics = stats;
            awareness.Motor = motor;
            awareness.Navigator = navigator;
            navigator.Motor = motor;
            navigator.Awareness = awareness;
            strategizer.ActorStats = stats;
            targetSelector.Strategizer = strategizer;
            targetSelector.Statistics = stats;

            inventory.EquipmentManager = equipment;
            inventory.ApparrelManager = apparel;
            inventory.ActorStats = stats;
            inventory.Inventory = backpack;
            inventory.OpenMenuSounds = sounds;
            inventory.MenuClickSounds = sounds;
            inventory.MenuActivateSounds = sounds;
            inventory.enabledTextColor = Color.white;
            // Disabled menu text is mid grey at full alpha.
            inventory.disabledTextColor = new Color(0.5f, 0.5f, 0.5f, 1);
            inventory.DroppedItemStartPosition = Child("DropPoint", human, 0, 0.5f, 1).transform;
            // The two row prefabs have different columns: inventory rows add quantity and
            // condition, while transfer rows keep only name, weight and value.
            inventory.InventoryRowPrefab = RowPrefab("Row", new[] { "name", "quantity", "weight", "value", "condition" });
            inventory.TransferRowPrefab = RowPrefab("TransferRow", new[] { "name", "weight", "value" });

            agent.transform.parent = human.transform;
            // Switched off after parenting, so the player-only parts stay off even when the human
            // root is on.
            agent.SetActive(false);
            BuildPlayerAgent(agent, human, console, tracker, head, ribcage, readMenu);
            // BuildPlayerAgent is what adds PlayerReferencePopulator, so this lookup must follow
            // that call. The populator receives the template and every environment piece.
            PlayerReferencePopulator populator = agent.GetComponent<PlayerReferencePopulator>();
            populator.Instance = human;
            populator.FogDataObject = fogData;
            populator.FogPriority = fogPriority;
            populator.FogVolume = fog;
            populator.GaiaPlayer = gaiaPlayer;
            populator.GaiaGlobalSettings = gaiaGlobal;
            populator.WaterModule = water;
            return human;
        }

        private static void BuildPlayerAgent(GameObject agent, GameObject human, CommandConsole console, GameObject tracker, GameObject head, GameObject ribcage, GameObject readMenu)
        {
            // Reads components BuildHuman has already added to the root, so this must run after
            // they exist.
            InventoryManager inventory = human.GetComponent<InventoryManager>();
            ActorMotor motor = human.GetComponent<ActorMotor>();
            PlayerInputManager input = agent.AddComponent<PlayerInputManager>();
            Selector selector = agent.AddComponent<Selector>();
            PlayerCameraManager cameras = agent.AddComponent<PlayerCameraManager>();
            HeadTurn headTurn = agent.AddComponent<HeadTurn>();
            PlayerReferencePopulator populator = agent.AddComponent<PlayerReferencePopulator>();
            Grapple grapple = agent.AddComponent<Grapple>();
            NotificationManager notifications = agent.AddComponent<NotificationManager>();
            PlayerLoadingScorer scorer = agent.AddComponent<PlayerLoadingScorer>();

            input.ActorMotor = motor;
            input.CameraManager = cameras;
            input.InventoryManager = inventory;
            input.Selector = selector;
            input.CommandConsole = console;

            cameras.ReferencePopulator = populator;
            cameras.ActorMotor = motor;
            cameras.CameraTarget = Child("CameraTarget", agent, 0, 1.6f, 0).transform;
            // Four rigs, each with a child lens tagged MainCamera. Only the first-person rig stays
            // on, and it is set as the active camera.
            cameras.FirstPersonCamera = CameraRig("FirstPersonCamera", agent, 0, 1.6f, 0.2f);
            cameras.CenterCamera = CameraRig("CenterCamera", agent, 0, 2, -3);
            cameras.RightCamera = CameraRig("RightCamera", agent, 0.8f, 1.8f, -2.5f);
            cameras.LeftCamera = CameraRig("LeftCamera", agent, -0.8f, 1.8f, -2.5f);
            cameras.CenterCamera.SetActive(false);
            cameras.RightCamera.SetActive(false);
            cameras.LeftCamera.SetActive(false);
            cameras.ActiveCamera = cameras.FirstPersonCamera;
            cameras.FirstPersonActive = true;

            headTurn.HeadBone = head.transform;
            headTurn.RibcageBone = ribcage.transform;
            headTurn.CameraManager = cameras;
            headTurn.Motor = motor;

            grapple.Player = human.GetComponent<MAnimal>();
            // Takes child 0 of the first-person rig, which is the lens that CameraRig creates
            // first.
            grapple.Camera = cameras.FirstPersonCamera.transform.GetChild(0).gameObject;
            GameObject hook = new GameObject("Hook");
            hook.AddComponent<Rigidbody>();
            Box(hook, new Vector3(0.1f, 0.1f, 0.1f));
            hook.AddComponent<GrappleAttachment>();
            // The hook is built outside the hierarchy and made a prefab, then given to the grapple
            // as its attachment.
            EngineHost.MakePrefab(hook);
            grapple.AttachmentPrefab = hook;

            GameObject hud = Child("HUD", agent);
            HUDManager hudManager = hud.AddComponent<HUDManager>();
            // Six sliders, for health, stamina and magic in both directions, sit under one
            // stat-bar canvas group.
            GameObject bars = Child("StatBars", hud);
            hudManager.StatBarUIGroup = bars.AddComponent<CanvasGroup>();
            hudManager.HealthBarLR = Child("HealthLR", bars).AddComponent<Slider>();
            hudManager.HealthBarRL = Child("HealthRL", bars).AddComponent<Slider>();
            hudManager.StaminaBarLR = Child("StaminaLR", bars).AddComponent<Slider>();
            hudManager.StaminaBarRL = Child("StaminaRL", bars).AddComponent<Slider>();
            hudManager.MagicBarLR = Child("MagicLR", bars).AddComponent<Slider>();
            hudManager.MagicBarRL = Child("MagicRL", bars).AddComponent<Slider>();
            GameObject gear = Child("EquipmentArea", hud);
            hudManager.EquipmentAreaUIGroup = gear.AddComponent<CanvasGroup>();
            hudManager.LeftHandTechniqueHUD = Label("LeftTechnique", gear);
            hudManager.LeftHandEquipHUD = Label("LeftEquip", gear);
            hudManager.AbilityTechniqueHUD = Label("AbilityTechnique", gear);
            hudManager.AbilityEquipHUD = Label("AbilityEquip", gear);
            hudManager.RightHandTechniqueHUD = Label("RightTechnique", gear);
            hudManager.RightHandEquipHUD = Label("RightEquip", gear);
            GameObject selectorArea = Child("SelectorArea", hud);
            hudManager.SelectorAreaUIGroup = selectorArea.AddComponent<CanvasGroup>();
            // The tight prompt and icon sit directly in the selector area; the loose ones sit
            // under the Loose child.
            selector.TightSelectorText = Label("Prompt", selectorArea);
            selector.TightSelectorIcon = Child("Icon", selectorArea).AddComponent<Image>();
            selector.LooseSelector = Child("Loose", selectorArea);
            selector.LooseSelectorText = Label("LoosePrompt", selector.LooseSelector);
            selector.LooseSelectorIcon = Child("LooseIcon", selector.LooseSelector).AddComponent<Image>();
            selector.DefaultIcon = new Sprite { name = "Hand" };
            selector.CameraManager = cameras;
            selector.Inventory = inventory;
            GameObject notification = Child("NotificationArea", hud);
            hudManager.NotificationAreaUIGroup = notification.AddComponent<CanvasGroup>();
            // Starts invisible; the big notification group below does too.
            hudManager.NotificationAreaUIGroup.alpha = 0;
            hudManager.NotificationHUD = Label("Text", notification);
            hudManager.LeftDirectionalUIGroup = Child("LeftDirectional", hud).AddComponent<CanvasGroup>();
            hudManager.RightDirectionalUIGroup = Child("RightDirectional", hud).AddComponent<CanvasGroup>();
            GameObject big = Child("BigNotification", hud);
            hudManager.BigNotificationUIGroup = big.AddComponent<CanvasGroup>();
            hudManager.BigNotificationUIGroup.alpha = 0;
            hudManager.BigNotificationHeaderHUD = Label("Title", big);
            hudManager.BigNotificationSubheaderHUD = Label("Subtitle", big);
            // The root's statistics and equipment manager get this HUD, which lives under the
            // player agent and so is off along with it.
            human.GetComponent<ActorStatistics>().hudManager = hudManager;
            human.GetComponent<EquipmentManager>().hudManager = hudManager;
            notifications.hudManager = hudManager;
            scorer.NotificationManager = notifications;
            scorer.PlayerTracker = tracker.transform;

            GameObject menu = Child("Menu", agent);
            // The menu and both screens inside it start off. The HUD is handed over alongside them
            // as WorldHudWrapper.
            menu.SetActive(false);
            inventory.MenuWrapper = menu;
            inventory.WorldHudWrapper = hud;
            GameObject screen = Child("InventoryScreen", menu);
            screen.SetActive(false);
            inventory.InventoryScreen = screen;
            inventory.DescriptionLabel = Label("Description", screen);
            inventory.EffectsLabel = Label("Effects", screen);
            inventory.CurrentHealthLabel = Label("Health", screen);
            inventory.MaxHealthLabel = Label("MaxHealth", screen);
            inventory.HealthSlider = Child("HealthBar", screen).AddComponent<Slider>();
            inventory.CurrentStaminaLabel = Label("Stamina", screen);
            inventory.MaxStaminaLabel = Label("MaxStamina", screen);
            inventory.StaminaSlider = Child("StaminaBar", screen).AddComponent<Slider>();
            inventory.CurrentMagicLabel = Label("Magic", screen);
            inventory.MaxMagicLabel = Label("MaxMagic", screen);
            inventory.MagicSlider = Child("MagicBar", screen).AddComponent<Slider>();
            inventory.CurrentCarryWeightLabel = Label("Weight", screen);
            inventory.MaxCarryWeightLabel = Label("MaxWeight", screen);
            inventory.CurrentGoldLabel = Label("Gold", screen);
            inventory.InventoryRowArea = Child("Rows", screen);
            GameObject transfer = Child("TransferScreen", menu);
            transfer.SetActive(false);
            inventory.TransferScreen = transfer;
            inventory.TransferSelfLabel = Label("Self", transfer);
            inventory.TransferOtherLabel = Label("Other", transfer);
            inventory.TransferSelfPointer = Child("SelfPointer", transfer);
            inventory.TransferOtherPointer = Child("OtherPointer", transfer);
            inventory.TransferRowArea = Child("Rows", transfer);

            // ReadMenuManager goes on the ReadMenu object made in BuildHuman. Its page starts off
            // and holds the book text label.
            ReadMenuManager reader = readMenu.AddComponent<ReadMenuManager>();
            reader.ReadMenu = Child("Page", readMenu);
            reader.ReadMenu.SetActive(false);
            reader.BookText = Label("Text", reader.ReadMenu);
            reader.InventoryManager = inventory;
        }

        private static void Loader(string name, float x, float z, string code, bool isPlayer, int actorID, GameObject human, InstanceManager instances, GameObject tracker)
        {
            ActorLoader loader = Child(name, null, x, 0, z).AddComponent<ActorLoader>();
            loader.Input = code;
            loader.Species = human;
            loader.InstanceManager = instances;
            // The start location is the loader's own transform, placed at (x, 0, z) by Child.
            loader.StartLocation = loader.transform;
            loader.PlayerTracker = tracker;
            loader.IsPlayer = isPlayer;
            loader.ActorID = actorID;
        }

        private static InventoryItem Item(GameObject items, int id, string name, ItemType type, string description, GameObject owner)
        {
            InventoryItem item = Child(name, items).AddComponent<InventoryItem>();
            item.ID = id;
            item.FriendlyName = name;
            item.Type = type;
            item.Description = description;
            item.InventoryManager = owner;
            // Every item gets the same default slot; callers override it where needed, as with the
            // belt.
            item.AparrelSlot = (AparrelSlot)1;
            item.PhysicalWeight = 1;
            // Value scales with ID: the Torch, ID 5, is worth 25, and the Iron Sword, ID 6, is
            // worth 30.
            item.MonetaryValue = 5 * id;

            // Each item gets its own dropped form, which is turned into a prefab. It is an
            // unparented 0.3 box with a "Pick up" selectable naming this item's ID and an amount
            // of 1.
            GameObject dropped = new GameObject(name + " (dropped)");
            Box(dropped, new Vector3(0.3f, 0.3f, 0.3f));
            Selectable pickUp = dropped.AddComponent<Selectable>();
            pickUp.Name = name;
            pickUp.Interaction = "Pick up";
            pickUp.ItemID = id;
            pickUp.ItemAmount = 1;
            EngineHost.MakePrefab(dropped);
            item.DroppableItem = dropped;
            return item;
        }

        private static GameObject ItemObject(GameObject human, int id)
        {
            // Returns the item's GameObject from the template's inventory; used for the chest's
            // starting items.
            return human.GetComponent<InventoryManager>().GetItemByID(id);
        }

        private static Equipable Gear(GameObject parent, int id, string name, EquipableArea area, EquipmentManager equipment, ActorStatistics stats)
        {
            Equipable gear = Child(name, parent).AddComponent<Equipable>();
            Setup(gear, id, name, area, equipment, stats);
            return gear;
        }

        /// <summary>
        /// Shared by Gear and by the sword, which gets its Equipable on an object that already
        /// exists.
        /// </summary>
        private static void Setup(Equipable gear, int id, string name, EquipableArea area, EquipmentManager equipment, ActorStatistics stats)
        {
            gear.ID = id;
            gear.FriendlyName = name;
            gear.EquipableArea = area;
            gear.EquipmentManager = equipment;
            gear.ActorStats = stats;
        }

        private static void Move(Equipable gear, int id, string name, EquipableArea area, int stamina, int magic, HitBox[] hitBoxes)
        {
            Technique technique = Child(name, gear.gameObject).AddComponent<Technique>();
            technique.ID = id;
            technique.FriendlyName = name;
            technique.Weapon = gear;
            technique.EquipSlots = area;
            technique.StaminaCost = stamina;
            technique.MagicCost = magic;
            technique.HitBoxes = hitBoxes;
            technique.UseSounds = sounds;
            // Appends by copying into an array one element longer, so Techniques must not be null.
            // A gear with two moves ends up with them in call order.
            GameObject[] techniques = new GameObject[gear.Techniques.Length + 1];
            gear.Techniques.CopyTo(techniques, 0);
            techniques[techniques.Length - 1] = technique.gameObject;
            gear.Techniques = techniques;
        }

        private static GameObject RowPrefab(string name, string[] labels)
        {
            GameObject row = new GameObject(name);
            row.AddComponent<RectTransform>();
            row.AddComponent<InventoryRow>();
            Child("icon", row).AddComponent<Image>();
            GameObject highlight = Child("highlight", row);
            // Only the inventory row, named Row, gets a bar image under its highlight; the
            // transfer row does not.
            if (name == "Row")
            {
                Child("bar", highlight).AddComponent<Image>();
            }
            // Labels are added after the icon and highlight, in the order given.
            foreach (string label in labels)
            {
                Label(label, row);
            }
            EngineHost.MakePrefab(row);
            return row;
        }

        private static GameObject CameraRig(string name, GameObject agent, float x, float y, float z)
        {
            GameObject rig = Child(name, agent, x, y, z);
            GameObject lens = Child("Camera", rig);
            lens.tag = "MainCamera";
            lens.AddComponent<Camera>();
            // Returns the rig, not the lens; callers reach the lens as the rig's first child.
            return rig;
        }

        private static void Plate(string name, float z, string location)
        {
            GameObject ground = Child(name, null, 0, -0.5f, z);
            Box(ground, new Vector3(10, 1, 10));
            LoadingPlate plate = ground.AddComponent<LoadingPlate>();
            plate.LocationName = location;
            plate.LoadClass = LoadZoneClassification.Area;
            // Each plate gets one empty child for each of its three object groups.
            plate.InteriorObjects = new[] { Child("Furniture", ground) };
            plate.StaticObjects = new[] { Child("Trees", ground) };
            plate.FoundationalArchitecture = new[] { Child("Rocks", ground) };
        }

        private static GameObject Child(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
        {
            GameObject child = new GameObject(name);
            if (parent != null)
            {
                child.transform.parent = parent.transform;
            }
            // The position is set after parenting, so it is local. Seat at (0, 0.5, 0) under the
            // bench at (-3, 0.5, 0) ends at (-3, 1, 0). With no parent, it is a world position.
            child.transform.localPosition = new Vector3(x, y, z);
            return child;
        }

        private static Text Label(string name, GameObject parent)
        {
            return Child(name, parent).AddComponent<Text>();
        }

        private static BoxCollider Box(GameObject target, Vector3 size)
        {
            // Adds a collider of the given size, centred on the object.
            BoxCollider box = target.AddComponent<BoxCollider>();
            box.size = size;
            return box;
        }
    }
}
