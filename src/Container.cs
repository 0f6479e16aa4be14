/*
 * Keeps a container's stock as a map from item ID to count, filled at Start from the starting
 * items. Removing an item first takes it out of equipment slots and the worn apparel list through
 * the InventoryManager, then lowers the count, and it does this even when only part of the stack
 * is removed. GetIDByOwnedIndex lets callers reach entries by position, in the dictionary's key
 * order.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    public class Container : MonoBehaviour
    {
        public GameObject[] StartingItems;

        public string Name;

        public InventoryManager InventoryManager;

        //Contents mapped as such : Object ID, Amount Carried.
        public Dictionary<int, int> Contents = new Dictionary<int, int>();

        // Start is called before the first frame update
        void Start()
        {
            foreach (GameObject item in StartingItems)
            {
                InventoryItem i = item.GetComponent<InventoryItem>();

                // Each starting item adds a count of 1 only once, so a second copy of the same ID
                // is skipped and two identical entries still give a count of 1.
                if (!Contents.ContainsKey(i.ID))
                {
                    Contents.Add(i.ID, 1);
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void AddItem(int itemID, int amount)
        {
            // An amount adds to an existing count, while a new ID starts at the given amount.
            if (Contents.ContainsKey(itemID))
            {
                Contents[itemID] += amount;
            }
            else
            {
                Contents.Add(itemID, amount);
            }
        }

        public void RemoveItem(int itemID, int amount)
        {
            if (Contents.ContainsKey(itemID))
            {
                int currentItemAmount = Contents[itemID];

                //First take equipment out of its slots.
                GameObject item = InventoryManager.GetItemByID(itemID);
                if (item != null && item.GetComponent<Equipable>() != null)
                {
                    InventoryManager.EquipmentManager.RemoveEquipmentFromSlots(item);
                    item.GetComponent<InventoryItem>().Using = false;
                }

                //Next, unequip 
                if ( InventoryManager.ApparrelManager.CurrentlyActiveIDs.Contains(itemID) )
                {
                    // Rebuilds the array without every entry equal to itemID, and UpdateApparrel
                    // then redraws the wardrobe from the new list.
                    List<int> apparrelContains = new();

                    for (int i = 0; i < InventoryManager.ApparrelManager.CurrentlyActiveIDs.Length; i++)
                    {
                        if (InventoryManager.ApparrelManager.CurrentlyActiveIDs[i] != itemID)
                        {
                            apparrelContains.Add(InventoryManager.ApparrelManager.CurrentlyActiveIDs[i]);
                        }
                    }

                    InventoryManager.ApparrelManager.CurrentlyActiveIDs = apparrelContains.ToArray();
                    item.GetComponent<InventoryItem>().Using = false;
                    InventoryManager.ApparrelManager.UpdateApparrel();
                }


                //Finally, remove the item.
                if (currentItemAmount - amount > 0)
                {
                    // Example: a count of 3 less 2 leaves 1 here, while 3 less 3 or 5 goes to the
                    // else branch and drops the key, so no zero or negative count is kept.
                    Contents[itemID] -= amount;
                }
                else
                {
                    Contents.Remove(itemID);
                }
            }
        }

        public int GetIDByOwnedIndex(int index)
        {
            int currentIndex = 0;

            if (Contents != null)
            {
                if (Contents.Keys.Count > 0)
                {
                    foreach (int key in Contents.Keys)
                    {
                        if (currentIndex == index)
                        {
                            return key;
                        }
                        currentIndex++;
                    }
                }
            }

            // Returned when the index is negative, past the last key, or the map is empty.
            return -1;
        }
    }
}
