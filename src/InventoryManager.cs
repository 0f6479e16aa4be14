/*
 * Runs the player's inventory screen and the screen for moving items to and from another
 * container, driven by input flags that this class only reads. Update turns those flags into one
 * action per press: up and down move SelectedItemIndex with wraparound, releasing activate uses or
 * transfers the selected item, and releasing drop either drops it or switches which container the
 * transfer screen browses. After a change to items or selection, the open screens are rebuilt by
 * UpdateInventoryScreen and UpdateTransferScreen. Both screens map an owned index to an item ID
 * and look that ID up among ItemDictionary's children. SelectedItemID and SelectedAmount are
 * shared state that AddItem, RemoveItem, DropItem and ActivateItem read, so callers set them
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

namespace BrireLor
{
    public class InventoryManager : MonoBehaviour
    {
        public EquipmentManager EquipmentManager;
        public ApparrelManager ApparrelManager;
        public AudioClip[] OpenMenuSounds;
        public AudioClip[] MenuClickSounds;
        public AudioClip[] MenuActivateSounds;
        public GameObject MenuWrapper;
        public GameObject WorldHudWrapper;

        /// <summary>
        /// Which screens are open and what the inputs are doing this frame; Update reads the
        /// NewState flags, and nothing in this class writes them.
        /// </summary>
        public bool InventoryScreenOpen;
        public bool OpenInputNewState;
        public bool UpArrowInputNewState;
        public bool DownArrowInputNewState;
        public bool ActivateInputNewState;
        public bool DropInputNewState;
        public GameObject CameraObject;

        public GameObject TransferScreen;
        public GameObject InventoryScreen;
        public Text DescriptionLabel;
        public Text EffectsLabel;
        public Text CurrentHealthLabel;
        public Text MaxHealthLabel;
        public Slider HealthSlider;
        public Text CurrentStaminaLabel;
        public Text MaxStaminaLabel;
        public Slider StaminaSlider;
        public Text CurrentMagicLabel;
        public Text MaxMagicLabel;
        public Slider MagicSlider;
        public Text CurrentCarryWeightLabel;
        public Text MaxCarryWeightLabel;
        public Text CurrentGoldLabel;

        public ActorStatistics ActorStats;
        public Container Inventory;
        public bool TransferScreenOpen;
        public bool TransferTargetSelf;
        public Text TransferSelfLabel;
        public Text TransferOtherLabel;
        public GameObject TransferOtherPointer;
        public GameObject TransferSelfPointer;
        public Container TransferOther;
        /// <summary>
        /// Rows of the transfer screen, destroyed and rebuilt on every UpdateTransferScreen call.
        /// </summary>
        List<GameObject> TransferRows;
        public float TransferRowHeight = 24.0f;
        public GameObject TransferRowArea;
        public GameObject TransferRowPrefab;

        public GameObject ItemDictionary;
        /// <summary>
        /// The item and count the item actions work on. Update sets them from SelectedItemIndex
        /// while activate or drop is held, and Selectable and InventoryRow set them before calling
        /// in.
        /// </summary>
        public int SelectedItemID;
        public int SelectedAmount;
        /// <summary>
        /// Inventory rows are cached by item ID in rows, with the same objects listed in
        /// InventoryRows. They are reused on each refresh rather than rebuilt.
        /// </summary>
        List<GameObject> InventoryRows;
        Dictionary<int, GameObject> rows;
        public GameObject InventoryRowArea;
        public GameObject InventoryRowPrefab;
        public float InventoryRowHeight = 24.0f;
        public float InputAxisThreshhold = 0.1f;

        /// <summary>
        /// Position in the owned order of whichever list is being browsed. OpenTransferMenu and the
        /// transfer-side switch reset it to 0, and OpenInventoryScreen keeps the last value.
        /// </summary>
        public int SelectedItemIndex;
        /// <summary>
        /// Each flag records the button state from earlier frames so that Update acts on a single
        /// edge rather than on every frame the button is held.
        /// </summary>
        bool downArrowInputOldState;
        bool upArrowInputOldState;
        bool openInputOldState;
        bool activateInputOldState;
        bool dropInputOldState;

        public float RowsXOffset;
        public float RowsYOffset;
        /// <summary>
        /// Text colours for the transfer labels: the side being browsed uses enabledTextColor and
        /// the other uses disabledTextColor.
        /// </summary>
        public Color enabledTextColor;
        public Color disabledTextColor;

        /// <summary>
        /// Handed to each dropped item as its start point in DropItem.
        /// </summary>
        public Transform DroppedItemStartPosition;

        void Start()
        {
            // The row cache has to exist before the first UpdateInventoryScreen, which walks it
            // without a null check.
            rows = new Dictionary<int, GameObject>();
            InventoryRows = new List<GameObject>();

            // Gives the container a link back to this manager.
            Inventory.InventoryManager = this;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("Clicked: " + eventData.pointerCurrentRaycast.gameObject.name);
        }

        void Update()
        {
            // Nothing below runs while both screens are closed, so menu input is ignored outside
            // the menus.
            if (InventoryRows == null)
            {
                InventoryRows = new List<GameObject>();
            }
            if (TransferScreenOpen || InventoryScreenOpen)
            {
                if (!upArrowInputOldState && UpArrowInputNewState)
                {
                    // The int overload of Random.Range excludes its upper bound, so the index runs
                    // from 0 to Length - 1.
                    int MenuClickSoundIndex = Random.Range(0, MenuClickSounds.Length);
                    ActorStats.AudioSource.clip = MenuClickSounds[MenuClickSoundIndex];
                    ActorStats.AudioSource.Play();
                    // Wraps to the last row of whichever list is being browsed. With 5 items,
                    // pressing up at 0 selects 4.
                    PreviousIndex();
                }
                // This fires only on the frame the flag turns on. For example, if down is held for
                // 30 frames, NextIndex runs once.
                if (!downArrowInputOldState && DownArrowInputNewState)
                {
                    int MenuClickSoundIndex = Random.Range(0, MenuClickSounds.Length);
                    ActorStats.AudioSource.clip = MenuClickSounds[MenuClickSoundIndex];
                    ActorStats.AudioSource.Play();
                    NextIndex();
                }
                // We are a bit hacky, we don't want to perform actions more than once when the input axes are floats.
                // This code here works all the same for keyboard buttons, but frustratingly enough when the player is both
                // pressing backward and down simultaneously, our ability to tell when the input has stopped is impaired,
                // requiring us to use old-and-new-state input variables.
                if (UpArrowInputNewState)
                {
                    // The latches switch on while their direction is held. They clear only when up
                    // and down are both released. So after down then up, releasing only up leaves
                    // both latched until down is released too.
                    upArrowInputOldState = true;
                }
                if (DownArrowInputNewState)
                {
                    downArrowInputOldState = true;
                }
                if (!DownArrowInputNewState && !UpArrowInputNewState)
                {
                    upArrowInputOldState = false;
                    downArrowInputOldState = false;
                }
                // other button handling
                if (!OpenInputNewState)
                {

                    // While activate or drop is held, the selected ID is re-read each frame from
                    // the browsed container and the amount is fixed at 1. The action itself waits
                    // for the release below.
                    if (ActivateInputNewState || DropInputNewState)
                    {
                        // The player's own inventory is read on the inventory screen or when the
                        // transfer screen targets self. If both screens are open and the transfer
                        // targets the other container, the second read wins.
                        if (InventoryScreenOpen || (TransferScreenOpen && TransferTargetSelf))
                        {
                            SelectedItemID = Inventory.GetIDByOwnedIndex(SelectedItemIndex);
                        }
                        if (TransferScreenOpen && !TransferTargetSelf)
                        {
                            SelectedItemID = TransferOther.GetIDByOwnedIndex(SelectedItemIndex);
                        }
                        SelectedAmount = 1;
                        if (DropInputNewState)
                        {
                            dropInputOldState = true;
                        }
                        if (ActivateInputNewState)
                        {
                            activateInputOldState = true;
                        }
                    }
                    // Activation fires on the release frame. The latch is cleared later in this
                    // same frame, so each press gives one action.
                    if (activateInputOldState && !ActivateInputNewState)
                    {
                        // When both screens are open, the transfer screen takes precedence and the
                        // item is moved rather than used.
                        if (TransferScreenOpen)
                        {
                            // ID 0 means nothing was selected and -1 no row at the index, so
                            // only a real ID is transferred.
                            if (SelectedItemID > 0)
                            {
                                int MenuActivateSoundIndex = Random.Range(0, MenuActivateSounds.Length);
                                ActorStats.AudioSource.clip = MenuActivateSounds[MenuActivateSoundIndex];
                                ActorStats.AudioSource.Play();
                                // TransferTargetSelf means the player's list is being browsed, so
                                // one unit moves from the player to the other container.
                                if (TransferTargetSelf)
                                {
                                    TransferOther.AddItem(SelectedItemID, SelectedAmount);
                                    Inventory.RemoveItem(SelectedItemID, SelectedAmount);
                                    if (InventoryScreenOpen)
                                    {
                                        UpdateInventoryScreen();
                                    }

                                    if (TransferScreenOpen)
                                    {
                                        UpdateTransferScreen();
                                    }
                                }
                                else
                                {
                                    // One unit leaves the other container. AddItem then adds
                                    // SelectedItemID and SelectedAmount, captured while the button
                                    // was held, straight into the player's contents.
                                    TransferOther.RemoveItem(SelectedItemID, SelectedAmount);
                                    AddItem();
                                    if (InventoryScreenOpen)
                                    {
                                        UpdateInventoryScreen();
                                    }

                                    if (TransferScreenOpen)
                                    {
                                        UpdateTransferScreen();
                                    }
                                }
                            }
                        }
                        else if (InventoryScreenOpen)
                        {
                            // Only reached with the inventory screen alone, so activating uses the
                            // item rather than moving it.
                            int MenuActivateSoundIndex = Random.Range(0, MenuActivateSounds.Length);
                            ActorStats.AudioSource.clip = MenuActivateSounds[MenuActivateSoundIndex];
                            ActorStats.AudioSource.Play();
                            ActivateItem();
                            if (InventoryScreenOpen)
                            {
                                UpdateInventoryScreen();
                            }

                            if (TransferScreenOpen)
                            {
                                UpdateTransferScreen();
                            }
                        }
                    }
                }
                // This check sits outside the open-input guard, but its latch is set only inside
                // it. It acts on the release of a drop press captured above.
                if (dropInputOldState && !DropInputNewState)
                {
                    if (TransferScreenOpen)
                    {
                        // The index resets to 0 so that it falls within the newly browsed list,
                        // which may be shorter.
                        SelectedItemIndex = 0;
                        TransferTargetSelf = !TransferTargetSelf;
                        UpdateTransferScreen();
                    }
                    else if (InventoryScreenOpen)
                    {
                        // Drops SelectedItemID as last captured while drop was held, one unit at a
                        // time.
                        DropItem();
                        if (InventoryScreenOpen)
                        {
                            UpdateInventoryScreen();
                        }

                        if (TransferScreenOpen)
                        {
                            UpdateTransferScreen();
                        }
                    }
                }
                // The latches are cleared only after the release checks above have used them in
                // this frame.
                if (!ActivateInputNewState)
                {
                    activateInputOldState = false;
                }
                if(!DropInputNewState)
                {
                    dropInputOldState = false;
                }
            }
        }

        /// <summary>
        /// Wraps within the list being browsed: the other container when the transfer screen
        /// targets it, otherwise the player's inventory. The d-pad steps through these too.
        /// </summary>
        public void NextIndex()
        {
            // The bound is the last index of the browsed list. With 3 items the index goes 0, 1,
            // 2, 0. With no items the bound is -1, so the index stays at 0.
            if (SelectedItemIndex < (TransferScreenOpen && !TransferTargetSelf ? TransferOther.Contents.Count - 1 : Inventory.Contents.Count - 1))
            {
                SelectedItemIndex++;
            }
            else
            {
                SelectedItemIndex = 0;
            }

            if (InventoryScreenOpen)
            {
                UpdateInventoryScreen();
            }

            if (TransferScreenOpen)
            {
                UpdateTransferScreen();
            }
        }

        public void PreviousIndex()
        {
            // At 0 the index wraps to the last row. With an empty list that gives -1.
            if (SelectedItemIndex > 0)
            {
                SelectedItemIndex--;
            }
            else
            {
                SelectedItemIndex = TransferScreenOpen && !TransferTargetSelf ? TransferOther.Contents.Count - 1 : Inventory.Contents.Count - 1;
            }

            if (InventoryScreenOpen)
            {
                UpdateInventoryScreen();
            }

            if (TransferScreenOpen)
            {
                UpdateTransferScreen();
            }
        }

        /// <summary>
        /// Rebuilds the transfer screen from scratch: labels and pointers show which side is
        /// browsed, then one row is made for each entry of that side.
        /// </summary>
        public void UpdateTransferScreen()
        {
            TransferSelfLabel.color = TransferTargetSelf ? enabledTextColor : disabledTextColor;
            TransferSelfLabel.text = ActorStats.FirstName;
            
            TransferOtherLabel.color = TransferTargetSelf ? disabledTextColor : enabledTextColor;
            TransferOtherLabel.text = TransferOther.Name;

            // The pointers are switched opposite to the highlighted label: TransferOtherPointer
            // shows while the player's own list is browsed.
            TransferOtherPointer.active = TransferTargetSelf;
            TransferSelfPointer.active = !TransferTargetSelf;

            // Object.Destroy takes effect at the end of the frame, so the rows are deactivated
            // first to keep them from showing next to the new ones.
            if(TransferRows != null)
            {
                foreach(GameObject go in TransferRows)
                {
                    go.active = false;
                    GameObject.Destroy(go);
                }
            }

            // Children of the row area are cleared as well. Because destruction is deferred,
            // childCount does not shrink during the loop, so every child is visited.
            for (int i = 0; i < TransferRowArea.transform.childCount; i++)
            {
                Transform child = TransferRowArea.transform.GetChild(i);
                child.gameObject.active = false;
                GameObject.Destroy(child.gameObject);
            }

            TransferRows = new List<GameObject>();

            // The row count comes from the player's inventory when targeting self or when there is
            // no other container. Otherwise it is the other container's entry count, or 0 if its
            // Contents is null.
            int TransferRowMaxSlot = TransferTargetSelf || TransferOther == null ? Inventory.Contents.Count : (TransferOther.Contents == null ? 0 : TransferOther.Contents.Count);
            for (int i = 0; i < TransferRowMaxSlot; i++)
            {
                GameObject row = Instantiate(TransferRowPrefab);
                InventoryRow IRow = row.GetComponent<InventoryRow>();
                IRow.InventoryManager = this;
                // Row i shows the item at owned index i of the browsed container.
                int ID = TransferTargetSelf ? Inventory.GetIDByOwnedIndex(i) : TransferOther.GetIDByOwnedIndex(i);
                GameObject targetItem = GetItemByID(ID);
                // Only IDs found in ItemDictionary keep their row, which leaves a gap in row
                // positions for any unknown ID.
                if (targetItem != null && targetItem.GetComponent<InventoryItem>() != null)
                {
                    IRow.ItemID = targetItem.GetComponent<InventoryItem>().ID;
                    RectTransform rect = row.GetComponent<RectTransform>();
                    // Reparenting keeps the world scale, so localScale is reset to one to stop the
                    // parent canvas scaling the row.
                    row.transform.parent = TransferRowArea.transform;
                    row.transform.localScale = Vector3.one;
                    // Row i spans from -(i+1) to -i row heights under the area's top. With a
                    // height of 24 and i = 2, offsetMin.y is -72 and offsetMax.y is -48.
                    rect.position = new Vector2(0.0f, TransferRowHeight * -(i + 1));
                    rect.offsetMin = new Vector2(0.0f, TransferRowHeight * -(i + 1));
                    rect.offsetMax = new Vector2(0.0f, TransferRowHeight * -i);
                    rect.sizeDelta = new Vector2(0.0f, TransferRowHeight);
                    // Prefab children are matched by exact name. Children with any other name keep
                    // their prefab state.
                    foreach (Transform childTransform in row.transform)
                    {
                        GameObject childObject = childTransform.gameObject;
                        if (childObject.name == "icon")
                        {
                            childObject.GetComponent<Image>().enabled = GetItemByID(TransferTargetSelf ? Inventory.GetIDByOwnedIndex(i) : TransferOther.GetIDByOwnedIndex(i)).GetComponent<InventoryItem>().Using;
                        }
                        if (childObject.name == "highlight")
                        {
                            // Here the highlight object itself is toggled, whereas the inventory
                            // screen toggles the Images beneath it.
                            childObject.active = SelectedItemIndex == i;
                        }
                        if (childObject.name == "name")
                        {
                            childObject.GetComponent<Text>().text = GetItemByID(TransferTargetSelf ? Inventory.GetIDByOwnedIndex(i) : TransferOther.GetIDByOwnedIndex(i)).GetComponent<InventoryItem>().FriendlyName;
                        }
                        if (childObject.name == "weight")
                        {
                            childObject.GetComponent<Text>().text = GetItemByID(TransferTargetSelf ? Inventory.GetIDByOwnedIndex(i) : TransferOther.GetIDByOwnedIndex(i)).GetComponent<InventoryItem>().PhysicalWeight.ToString();
                        }
                        if (childObject.name == "value")
                        {
                            childObject.GetComponent<Text>().text = GetItemByID(TransferTargetSelf ? Inventory.GetIDByOwnedIndex(i) : TransferOther.GetIDByOwnedIndex(i)).GetComponent<InventoryItem>().MonetaryValue.ToString();
                        }
                    }
                    TransferRows.Add(row);
                }
                else
                {
                    // No item to show, so the row made for it goes again.
                    GameObject.Destroy(row);
                }
            }
        }

        /// <summary>
        /// SelectedItemIndex is not reset here, so the inventory screen opens on the last
        /// selection.
        /// </summary>
        public void OpenInventoryScreen()
        {
            int OpenMenuSoundIndex = Random.Range(0, OpenMenuSounds.Length);
            ActorStats.AudioSource.clip = OpenMenuSounds[OpenMenuSoundIndex];
            ActorStats.AudioSource.Play();
            WorldHudWrapper.active = false;
            MenuWrapper.active = true;
            InventoryScreenOpen = true;
            InventoryScreen.active = true;
            UpdateInventoryScreen();
        }

        /// <summary>
        /// The index resets because the other container's list may be shorter than the last one
        /// browsed.
        /// </summary>
        public void OpenTransferMenu(Container transferOther)
        {
            int OpenMenuSoundIndex = Random.Range(0, OpenMenuSounds.Length);
            ActorStats.AudioSource.clip = OpenMenuSounds[OpenMenuSoundIndex];
            ActorStats.AudioSource.Play();
            WorldHudWrapper.active = false;
            MenuWrapper.active = true;
            SelectedItemIndex = 0;
            TransferOther = transferOther;
            TransferScreenOpen = true;
            TransferScreen.active = true;
            // The activate latch starts from the button's present state rather than a value left
            // over from an earlier menu.
            activateInputOldState = ActivateInputNewState;
            UpdateTransferScreen();
        }

        public void CloseInventoryScreen()
        {
            // Closing plays one of the OpenMenuSounds too. TransferOther and SelectedItemIndex are
            // left unchanged.
            int OpenMenuSoundIndex = Random.Range(0, OpenMenuSounds.Length);
            ActorStats.AudioSource.clip = OpenMenuSounds[OpenMenuSoundIndex];
            ActorStats.AudioSource.Play();
            WorldHudWrapper.active = true;
            MenuWrapper.active = false;
            InventoryScreenOpen = false;
            InventoryScreen.active = false;
        }

        public void CloseTransferScreen()
        {
            int OpenMenuSoundIndex = Random.Range(0, OpenMenuSounds.Length);
            ActorStats.AudioSource.clip = OpenMenuSounds[OpenMenuSoundIndex];
            ActorStats.AudioSource.Play();
            WorldHudWrapper.active = true;
            MenuWrapper.active = false;
            TransferScreenOpen = false;
            TransferScreen.active = false;
        }

        /// <summary>
        /// Refreshes the stat readouts, then lays out a cached or new row for each held entry in
        /// owned order.
        /// </summary>
        public void UpdateInventoryScreen()
        {
            CurrentHealthLabel.text = ActorStats.Health.ToString();
            MaxHealthLabel.text = ActorStats.MaxHealth.ToString();
            // Only slider values are set here, so each slider's range must already match the
            // stat's maximum.
            HealthSlider.value = ActorStats.Health;
            CurrentStaminaLabel.text = ActorStats.Stamina.ToString();
            MaxStaminaLabel.text = ActorStats.MaxStamina.ToString();
            StaminaSlider.value = ActorStats.Stamina;
            CurrentMagicLabel.text = ActorStats.Magic.ToString();
            MaxMagicLabel.text = ActorStats.MaxMagic.ToString();
            MagicSlider.value = ActorStats.Magic;
            // Carry weight is the sum of weight times count over held entries, with IDs missing
            // from ItemDictionary counting 0, cast to int. For example, 2 items of weight 5 and 3
            // of weight 2 give 16.
            ActorStats.CarryWeight = (int)Inventory.Contents.Sum(held => GetItemByID(held.Key) == null ? 0 : GetItemByID(held.Key).GetComponent<InventoryItem>().PhysicalWeight * held.Value);
            CurrentCarryWeightLabel.text = ActorStats.CarryWeight.ToString();
            MaxCarryWeightLabel.text = ActorStats.MaxCarryWeight.ToString();
            CurrentGoldLabel.text = ActorStats.Gold.ToString();
            // A cached row shows only while its item is held.
            foreach (KeyValuePair<int, GameObject> cached in rows)
            {
                cached.Value.active = Inventory.Contents.ContainsKey(cached.Key);
            }
            for (int i = 0; i < Inventory.Contents.Count; i++)
            {

                // A row is reused when the cache already holds one for this item ID. Otherwise a
                // new one is instantiated from InventoryRowPrefab.
                GameObject row = rows != null && rows.ContainsKey(Inventory.GetIDByOwnedIndex(i)) ? rows[Inventory.GetIDByOwnedIndex(i)] : Instantiate(InventoryRowPrefab);
                InventoryRow IRow = row.GetComponent<InventoryRow>();
                IRow.InventoryManager = this;
                // The ID is rebound on every refresh, because a reused row's slot can change as
                // other items come and go.
                IRow.ItemID = Inventory.GetIDByOwnedIndex(i);
                RectTransform rect = row.GetComponent<RectTransform>();
                row.transform.parent = InventoryRowArea.transform;
                row.transform.localScale = Vector3.one;
                // Positions follow the same scheme as the transfer rows. With a height of 24, row
                // 0 spans from -24 to 0.
                rect.position = new Vector2(0.0f, InventoryRowHeight * -(i + 1));
                rect.offsetMin = new Vector2(0.0f, InventoryRowHeight * -(i + 1));
                rect.offsetMax = new Vector2(0.0f, InventoryRowHeight * -i);
                rect.sizeDelta = new Vector2(0.0f, InventoryRowHeight);
                // A selected ID with no item in the dictionary leaves the description as it was.
                if (SelectedItemIndex == i && GetItemByID(IRow.ItemID) != null)
                {
                    DescriptionLabel.text = GetItemByID(Inventory.GetIDByOwnedIndex(i)).GetComponent<InventoryItem>().Description;
                    EffectsLabel.text = string.Join("\n", GetItemByID(Inventory.GetIDByOwnedIndex(i)).GetComponent<InventoryItem>().Effects);
                }
                GameObject targetItem = GetItemByID(IRow.ItemID);
                // Only rows for IDs found in ItemDictionary get their fields filled and enter the
                // cache.
                if (Inventory != null && Inventory.Contents != null && Inventory.Contents.Count > 0 && InventoryRows != null && targetItem != null && targetItem.GetComponent<InventoryItem>() != null)
                {
                    foreach (Transform child in row.transform)
                    {
                        GameObject childObject = child.gameObject;
                        if (childObject.name == "icon")
                        {
                            childObject.GetComponent<Image>().enabled = GetItemByID(Inventory.GetIDByOwnedIndex(i)).GetComponent<InventoryItem>().Using;
                        }
                        if (childObject.name == "highlight")
                        {
                            // The highlight is shown by enabling the Image on each of the
                            // highlight's children, only on the selected index.
                            foreach (Transform innerChild in child)
                            {
                                GameObject innerChildObject = innerChild.gameObject;
                                innerChildObject.GetComponent<Image>().enabled = SelectedItemIndex == i;
                            }
                        }
                        if (childObject.name == "name")
                        {
                            childObject.GetComponent<Text>().text = GetItemByID(Inventory.GetIDByOwnedIndex(i)).GetComponent<InventoryItem>().FriendlyName;
                        }
                        if (childObject.name == "quantity")
                        {
                            // Shows the held count, for example 3 for three arrows, with "1" if
                            // the ID is somehow absent.
                            childObject.GetComponent<Text>().text = Inventory.Contents.ContainsKey(Inventory.GetIDByOwnedIndex(i)) ? Inventory.Contents[Inventory.GetIDByOwnedIndex(i)].ToString() : "1";
                        }
                        if (childObject.name == "weight")
                        {
                            childObject.GetComponent<Text>().text = GetItemByID(Inventory.GetIDByOwnedIndex(i)).GetComponent<InventoryItem>().PhysicalWeight.ToString();
                        }
                        if (childObject.name == "value")
                        {
                            childObject.GetComponent<Text>().text = GetItemByID(Inventory.GetIDByOwnedIndex(i)).GetComponent<InventoryItem>().MonetaryValue.ToString();
                        }
                        if (childObject.name == "condition")
                        {
                            InventoryItem CurrentSelectionItem = GetItemByID(Inventory.GetIDByOwnedIndex(i)).GetComponent<InventoryItem>();
                            // Condition is shown as current over maximum, for example "40/100".
                            childObject.GetComponent<Text>().text = CurrentSelectionItem.PhysicalCondition.ToString() + "/" + CurrentSelectionItem.MaxPhysicalCondition.ToString();
                        }
                    }
                    // A row is cached the first time its ID is seen. From then on the loop near
                    // the top hides it while the ID is not held and reuses it when the ID returns.
                    if (!rows.ContainsKey(Inventory.GetIDByOwnedIndex(i)))
                    {
                        InventoryRows.Add(row);
                        rows.Add(Inventory.GetIDByOwnedIndex(i), row);
                    }
                }
            }
        }

        /// <summary>
        /// A linear scan of ItemDictionary's direct children that compares each InventoryItem.ID.
        /// The first match wins, so duplicate IDs resolve to the lowest sibling index, and null
        /// means no match. Every child must carry an InventoryItem.
        /// </summary>
        public GameObject GetItemByID(int ID)
        {
            for (int i = 0; i < ItemDictionary.transform.childCount; i++)
            {
                if (ItemDictionary.transform.GetChild(i).GetComponent<InventoryItem>().ID == ID)
                {
                    return ItemDictionary.transform.GetChild(i).gameObject;
                }
            }
            return null;
        }

        public void DropItem()
        {
            // SelectedItemID must exist in ItemDictionary, because the loop below dereferences the
            // lookup without a null check. Drop is called on the dictionary's object once per
            // unit, with the start position set each time.
            Inventory.RemoveItem(SelectedItemID, SelectedAmount);
            for (int i = 0; i < SelectedAmount; i++)
            {
                GetItemByID(SelectedItemID).GetComponent<InventoryItem>().DroppedStartPosition = DroppedItemStartPosition;
                GetItemByID(SelectedItemID).GetComponent<InventoryItem>().Drop();
            }
        }

        public void AddItem()
        {
            // Adds to an existing count or creates the entry. For example, holding 2 and adding 3
            // gives 5. The ID is not checked against ItemDictionary.
            if (Inventory.Contents.ContainsKey(SelectedItemID))
            {
                Inventory.Contents[SelectedItemID] += SelectedAmount;
            }
            else
            {
                Inventory.Contents.Add(SelectedItemID, SelectedAmount);
            }
        }

        public void RemoveItem()
        {
            // A missing entry counts as 0. If anything would remain, the difference is stored;
            // otherwise the entry is removed. So 5 minus 2 leaves 3, while 2 minus 2 or 2 minus 3
            // removes the key.
            int SelectedItemQuantity = Inventory.Contents.ContainsKey(SelectedItemID) ? Inventory.Contents[SelectedItemID] : 0;
            if (SelectedItemQuantity - SelectedAmount > 0)
            {
                Inventory.Contents[SelectedItemID] = SelectedItemQuantity - SelectedAmount;
            }
            else
            {
                Inventory.Contents.Remove(SelectedItemID);
            }
        }

        public void ActivateItem()
        {
            // Calls Activate on the dictionary's InventoryItem SelectedAmount times, passing the
            // apparel manager. Unknown IDs or objects without the component are skipped, and an
            // amount of 0 only refreshes the screens.
            for (int i = 0; i < SelectedAmount; i++)
            {
                GameObject itemPrefab = GetItemByID(SelectedItemID);
                if (itemPrefab)
                {
                    InventoryItem item = itemPrefab.GetComponent<InventoryItem>();
                    if (item != null)
                    {
                        item.Activate(ApparrelManager);
                    }
                }
            }

            if (InventoryScreenOpen)
            {
                UpdateInventoryScreen();
            }

            if (TransferScreenOpen)
            {
                UpdateTransferScreen();
            }
        }
    }
}
