/*
 * Drives the inventory, read, transfer and loot screens with controller buttons, d-pad axis frames
 * and named calls sent through Game.Send. It checks the rows each screen builds, the selection
 * index, item contents and which wardrobe children are shown. Rows gathers a screen's rows in
 * child order, and Press gives a one-frame button press and then two empty frames. Each test
 * starts with Game.Start, and within a test every step builds on the selection and contents left
 * by the steps before it.
 */
using System.Collections.Generic;
using BrireLor.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BrireLor.Tests
{
    public class InventoryTests
    {
        private const string Screen = "Vestax Ulix/PlayerAgent/Menu/InventoryScreen/";

        /// <summary>
        /// Lists the direct children of the object at the path in sibling order, so index 0 is the
        /// first row; Game.Get fails the test if the path has no object.
        /// </summary>
        private static List<Transform> Rows(string area)
        {
            List<Transform> rows = new List<Transform>();
            foreach (Transform row in Game.Get<Transform>(area))
            {
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// One frame with the button down, then two with nothing held, before the caller's checks
        /// run.
        /// </summary>
        private static void Press(string button)
        {
            Game.Play("button:" + button);
            Game.Play("", 2);
        }

        [Fact]
        public void InventoryScreenListsRowsAndWrapsTheSelection()
        {
            Game.Start();
            // The Select button opens the inventory screen and hides the HUD.
            Game.Play("button:SelectButton");
            Game.Play("");
            Assert.True(Game.Get<Transform>(Screen.TrimEnd('/')).gameObject.activeInHierarchy);
            Assert.False(Game.Get<Transform>("Vestax Ulix/PlayerAgent/HUD").gameObject.activeSelf);

            List<Transform> rows = Rows(Screen + "Rows");
            Assert.Equal(new[] { "Linen Shirt", "Iron Sword", "Lay of Brire", "Red Draught", "Torch" }, rows.ConvertAll(row => row.Find("name").GetComponent<Text>().text));
            Assert.Equal("1", rows[0].Find("quantity").GetComponent<Text>().text);
            Assert.Equal("1", rows[0].Find("weight").GetComponent<Text>().text);
            Assert.Equal("5", rows[0].Find("value").GetComponent<Text>().text);
            Assert.Equal("80/100", rows[0].Find("condition").GetComponent<Text>().text);
            Assert.True(rows[0].Find("icon").GetComponent<Image>().enabled);
            // The third row, Lay of Brire, has its icon image turned off, unlike the shirt's.
            Assert.False(rows[2].Find("icon").GetComponent<Image>().enabled);
            // Only the selected row, index 0, shows its highlight bar.
            Assert.True(rows[0].Find("highlight/bar").GetComponent<Image>().enabled);
            Assert.False(rows[1].Find("highlight/bar").GetComponent<Image>().enabled);
            Assert.Equal("A plain shirt of undyed linen.", Game.Text(Screen + "Description"));
            Assert.Equal("110", Game.Text(Screen + "MaxHealth"));
            Assert.Equal("5", Game.Text(Screen + "Weight"));

            // Pushing the axis to 1 from row 0 wraps back to the last row, the Torch. Pushing it
            // to -1 then returns to 0, and three more steps of -1 reach row 3, the Red Draught.
            Game.Play("axis:DPadVerticalAxis=1");
            Game.Play("");
            Assert.Equal("Pitch-soaked and ready to light.", Game.Text(Screen + "Description"));
            Assert.True(rows[4].Find("highlight/bar").GetComponent<Image>().enabled);
            Game.Play("axis:DPadVerticalAxis=-1");
            Game.Play("");
            Assert.Equal(0, Game.Player.Inventory.SelectedItemIndex);
            for (int i = 0; i < 3; i++)
            {
                Game.Play("axis:DPadVerticalAxis=-1");
                Game.Play("");
            }
            Assert.Equal("Restores health", Game.Text(Screen + "Effects"));

            // B closes the screen and brings the HUD back.
            Press("BButton");
            Assert.False(Game.Get<Transform>(Screen.TrimEnd('/')).gameObject.activeInHierarchy);
            Assert.True(Game.Get<Transform>("Vestax Ulix/PlayerAgent/HUD").gameObject.activeSelf);
        }

        [Fact]
        public void ActivatingItemsWearsReadsAndUsesThemUp()
        {
            Game.Start();
            ActorStatistics player = Game.Player;
            Game.Play("button:SelectButton");
            Game.Play("");

            const string firstRow = "Vestax_Ulix/PlayerAgent/Menu/InventoryScreen/Rows/Row(Clone).Activate";
            // Activating the first row, the Linen Shirt with ID 1, takes it off: its Using flag is
            // false, and the wardrobe shows Underpants instead of Shirt.
            Assert.Null(Game.Send(firstRow));
            Assert.False(player.Inventory.GetItemByID(1).GetComponent<InventoryItem>().Using);
            Assert.False(Game.Get<Transform>("Vestax Ulix/Wardrobe/Shirt").gameObject.activeSelf);
            Assert.True(Game.Get<Transform>("Vestax Ulix/Wardrobe/Underpants").gameObject.activeSelf);

            // Two steps down from row 0 reach row 2, Lay of Brire, which A opens on the read page.
            Game.Play("axis:DPadVerticalAxis=-1");
            Game.Play("");
            Game.Play("axis:DPadVerticalAxis=-1");
            Game.Play("");
            Press("AButton");
            Assert.True(Game.Get<Transform>("Vestax Ulix/PlayerAgent/ReadMenu/Page").gameObject.activeSelf);
            Assert.Equal("Where the river bends, the old kings sleep.", Game.Text("Vestax Ulix/PlayerAgent/ReadMenu/Page/Text"));

            // One more step reaches row 3, the Red Draught with ID 4. A uses it up, leaving 4 of
            // the 5 rows active.
            Game.Play("axis:DPadVerticalAxis=-1");
            Game.Play("");
            Press("AButton");
            Assert.False(player.Inventory.Inventory.Contents.ContainsKey(4));
            Assert.Equal(4, Rows(Screen + "Rows").FindAll(row => row.gameObject.activeSelf).Count);

            // A click on the torch's row lights it, a second puts it out.
            InventoryRow torchRow = Rows(Screen + "Rows").Find(row => row.GetComponent<InventoryRow>().ItemID == 5).GetComponent<InventoryRow>();
            InventoryItem torch = player.Inventory.GetItemByID(5).GetComponent<InventoryItem>();
            torchRow.Activate();
            Assert.True(torch.Using);
            torchRow.Activate();
            Assert.False(torch.Using);

            // With the draught gone, index 3 now holds the Torch. X drops it: ID 5 leaves the
            // contents, and a dropped copy appears at the DropPoint.
            Press("XButton");
            Assert.False(player.Inventory.Inventory.Contents.ContainsKey(5));
            GameObject dropped = ScenePath.Find("Torch (dropped)(Clone)");
            Assert.Equal(Game.Get<Transform>("Vestax Ulix/DropPoint").position, dropped.transform.position);

            // A dropped worn shirt is taken off.
            Assert.Null(Game.Send(firstRow));
            Assert.True(Game.Get<Transform>("Vestax Ulix/Wardrobe/Shirt").gameObject.activeSelf);
            player.Inventory.SelectedItemIndex = 0;
            Press("XButton");
            Assert.False(player.Inventory.Inventory.Contents.ContainsKey(1));
            Assert.False(Game.Get<Transform>("Vestax Ulix/Wardrobe/Shirt").gameObject.activeSelf);
        }

        [Fact]
        public void BareActorShowsItsUnderpantsAndABeltHidesThem()
        {
            Game.Start();
            InventoryManager inventory = Game.Mira.Inventory;
            Transform underpants = Game.Get<Transform>("Mira Hollow/Wardrobe/Underpants");
            Assert.True(underpants.gameObject.activeSelf);

            // Mira starts with her underpants shown. Activating ID 2 with amount 1 puts on the
            // belt and hides them.
            inventory.SelectedAmount = 1;
            inventory.SelectedItemID = 2;
            inventory.ActivateItem();
            Assert.False(underpants.gameObject.activeSelf);
            Assert.True(Game.Get<Transform>("Mira Hollow/Wardrobe/Belt").gameObject.activeSelf);

            // A second activation of ID 2 takes the belt off, and activating ID 1 then leaves no
            // active IDs. The Shirt is hidden and the underpants show again.
            inventory.ActivateItem();
            inventory.SelectedItemID = 1;
            inventory.ActivateItem();
            Assert.Empty(Game.Mira.GetComponent<ApparrelManager>().CurrentlyActiveIDs);
            Assert.False(Game.Get<Transform>("Mira Hollow/Wardrobe/Shirt").gameObject.activeSelf);
            Assert.True(underpants.gameObject.activeSelf);

            // A key that no wardrobe child has leaves the wardrobe as it is.
            ApparrelManager apparel = Game.Mira.GetComponent<ApparrelManager>();
            // No wardrobe child is named Loincloth, and after UpdateApparrel the wardrobe object
            // is still active.
            apparel.UnderpantsKey = "Loincloth";
            apparel.UpdateApparrel();
            Assert.True(apparel.Wardrobe.activeSelf);
        }

        [Fact]
        public void TransferScreenMovesItemsBothWays()
        {
            Game.Start();
            ActorStatistics player = Game.Player;
            Container chest = Game.Get<Container>("Chest");
            const string transfer = "Vestax Ulix/PlayerAgent/Menu/TransferScreen/";
            // Turned to 90 degrees, the player is facing the chest after one frame, and A opens
            // the transfer screen on it.
            player.transform.eulerAngles = new Vector3(0, 90, 0);
            Game.Play("");
            Press("AButton");
            Assert.Equal("Old Chest", Game.Text(transfer + "Other"));
            Assert.Equal(new[] { "Leather Belt", "Red Draught" }, Rows(transfer + "Rows").ConvertAll(row => row.Find("name").GetComponent<Text>().text));

            // The arrow calls wrap within the chest's two rows, as the d-pad does.
            for (int i = 0; i < 3; i++)
            {
                // The chest has two rows, so three NextIndex calls from 0 go 0, 1, 0, 1. Two
                // PreviousIndex calls then go 1, 0, 1. The last NextIndex leaves index 0 for the
                // take below.
                Assert.Null(Game.Send("Vestax_Ulix.NextIndex"));
            }
            Assert.Equal(1, player.Inventory.SelectedItemIndex);
            Game.Send("Vestax_Ulix.PreviousIndex");
            Game.Send("Vestax_Ulix.PreviousIndex");
            Assert.Equal(1, player.Inventory.SelectedItemIndex);
            Game.Send("Vestax_Ulix.NextIndex");

            // A takes row 0, the Leather Belt with ID 2: the chest loses that key and the player
            // holds 1 of it.
            Press("AButton");
            Assert.False(chest.Contents.ContainsKey(2));
            Assert.Equal(1, player.Inventory.Inventory.Contents[2]);

            // X turns the transfer toward the chest, showing the player's six rows: the five
            // original items plus the belt.
            Press("XButton");
            Assert.True(player.Inventory.TransferTargetSelf);
            Assert.Equal(6, Rows(transfer + "Rows").FindAll(row => row.gameObject.activeSelf).Count);
            Assert.Equal(Color.white, Game.Get<Text>(transfer + "Self").color);

            // What is given is taken off and out of the equipment slots.
            Press("AButton");
            Assert.Equal(1, chest.Contents[1]);
            Assert.False(player.Inventory.Inventory.Contents.ContainsKey(1));
            Assert.False(Game.Get<Transform>("Vestax Ulix/Wardrobe/Shirt").gameObject.activeSelf);
            Press("AButton");
            Assert.Equal(1, chest.Contents[6]);
            Assert.DoesNotContain(player.Inventory.GetItemByID(6), player.GetComponent<EquipmentManager>().RightHandEquipSlots);
            Assert.Equal("Right Hand", Game.Get<HUDManager>("Vestax Ulix/PlayerAgent/HUD").RightHandEquipDisplayValue);

            // Nothing is taken from an emptied chest.
            Press("XButton");
            chest.Contents.Clear();
            // The log is cleared first, so any line written by this press fails the empty check
            // below.
            EngineHost.Log.Clear();
            Press("AButton");
            Assert.False(player.Inventory.Inventory.Contents.ContainsKey(-1));
            Assert.Empty(EngineHost.Log);
        }

        [Fact]
        public void KilledActorsBodyIsLootedAndWhatLeavesIsUnworn()
        {
            Game.Start();
            ActorStatistics mira = Game.Mira;
            mira.Kill();
            // This position puts the player within reach of Mira's body, and the selector offers
            // to loot it.
            Game.Player.transform.position = new Vector3(1.5f, 0, 3.2f);
            Game.Play("");
            Assert.Equal("Loot Mira Hollow", Game.Get<Selector>("Vestax Ulix/PlayerAgent").TightSelectorText.text);

            Press("AButton");
            Assert.Same(mira.GetComponent<Container>(), Game.Player.Inventory.TransferOther);
            // The second A takes Mira's row 0, ID 1, which she was wearing. It leaves her active
            // IDs and wardrobe, and the player now holds 2 of ID 1.
            Press("AButton");
            Assert.False(mira.Inventory.Inventory.Contents.ContainsKey(1));
            Assert.DoesNotContain(1, mira.GetComponent<ApparrelManager>().CurrentlyActiveIDs);
            Assert.False(Game.Get<Transform>("Mira Hollow/Wardrobe/Shirt").gameObject.activeSelf);
            Assert.Equal(2, Game.Player.Inventory.Inventory.Contents[1]);
        }
    }
}
