/*
 * Holds one item's data (value, weight, condition, descriptive text and roles) and its behaviour.
 * Activate dispatches on ItemType: apparel toggles Using and this ID in the apparel manager's
 * active list, readable opens the read menu, consumable removes one from the inventory and then
 * fires Use, and useable fires Use and toggles start and end. Start builds the protection maps
 * that HitReceiver reads for worn armour, and Degrade lowers condition when a hit lands. Drop
 * spawns DroppableItem at a marker transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace BrireLor
{
    public class InventoryItem : MonoBehaviour
    {
        /// <summary>
        /// Matched against the apparel manager's active IDs, and passed as the selection to the
        /// read menu and the inventory.
        /// </summary>
        public int ID;
        public string WardrobeKey;
        public bool VisibleToPlayer = false;

        [Header("Metalworking Display Features")]
        public int MonetaryValue = 0;

        [Header("Encumbrance")]
        public float PhysicalWeight = 0f;

        [Header("Durability")]
        public float PhysicalCondition = 0;
        public float MaxPhysicalCondition = 0;
        public bool Broken = false;

        [Header("Infomation")]
        public string FriendlyName;
        public string Description;
        public string[] Effects;
        public GameObject DroppableItem;
        public GameObject InventoryManager;

        [Header("Readable")]
        public GameObject ReadMenuManager;

        [Header("Assigned Roles")]
        public ItemType Type;
        public EquipableType EquipableType;
        public AparrelSlot AparrelSlot;

        [Header("Events")]
        public UnityEvent OpenReadMenu;
        public UnityEvent Use;
        public UnityEvent UseStart;
        public UnityEvent UseEnd;
        /// <summary>
        /// HitReceiver counts only armour with Using set; Activate toggles it for apparel and
        /// useable items.
        /// </summary>
        public bool Using = false;

        [Header("Interaction Animation Settings")]
        public Transform DroppedStartPosition;

        [Header("Protection Settings")]
        public Dictionary<DamageWeight, Dictionary<DamageType, bool>> FullProtection = new Dictionary<DamageWeight, Dictionary<DamageType, bool>>();
        public Dictionary<DamageWeight, Dictionary<DamageType, bool>> PartialProtection = new Dictionary<DamageWeight, Dictionary<DamageType, bool>>();
        public DamageType[] FullProtectedDamageTypes;
        public DamageWeight[] FullyProtectedDamageWeights;
        public DamageType[] PartiallyProtectedDamageTypes;
        public DamageWeight[] PartiallyProtectedDamageWeights;

        void Start()
        {
            // A dictionary can't be set from a scene, so the maps are filled from the inspector's arrays:
            // every listed weight maps every listed type to true.
            foreach (DamageWeight weight in FullyProtectedDamageWeights)
            {
                // A weight listed twice in the array replaces its inner map with an equal new one.
                FullProtection[weight] = new Dictionary<DamageType, bool>();
                foreach (DamageType damageType in FullProtectedDamageTypes)
                {
                    FullProtection[weight][damageType] = true;
                }
            }
            foreach (DamageWeight weight in PartiallyProtectedDamageWeights)
            {
                PartialProtection[weight] = new Dictionary<DamageType, bool>();
                foreach (DamageType damageType in PartiallyProtectedDamageTypes)
                {
                    PartialProtection[weight][damageType] = true;
                }
            }
        }

        void Update()
        {

        }

        /// <summary>
        /// Logs the name of the object that the pointer's current raycast hit.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("Clicked: " + eventData.pointerCurrentRaycast.gameObject.name);
        }

        /// <summary>
        /// Only the amount is used; materials and momentum play no part. A hit at least as large as
        /// the condition left takes it to zero and breaks the item.
        /// </summary>
        public void Degrade(PhysicalMaterial senderMaterial, PhysicalMaterial receiverMaterial, int amount, float momentum)
        {
            // The comparison is strict: condition 10 minus 4 leaves 6, but an amount of 10 sets it
            // to 0 and marks the item broken. Nothing here clears Broken.
            if(PhysicalCondition > amount)
            {
                PhysicalCondition -= amount;
            }
            else
            {
                PhysicalCondition = 0f;
                Broken = true;
            }
        }

        public void Activate(ApparrelManager apparrelManager)
        {
            switch (Type)
            {
                case ItemType.Equipable:
                    if (EquipableType == EquipableType.Aparrel)
                    {
                        if (!Using)
                        {
                            // Using and this ID's presence in the manager's list are each flipped
                            // on their own, so they agree only if they agreed before.
                            Using = true;
                            if (UseStart != null)
                            {
                                UseStart.Invoke();
                            }
                        }
                        else
                        {
                            Using = false;
                            if (UseEnd != null)
                            {
                                UseEnd.Invoke();
                            }
                        }

                        // The array is copied into a list so one ID can be added or removed; it is
                        // then written back and UpdateApparrel is called.
                        List<int> tempList = new List<int>(apparrelManager.CurrentlyActiveIDs);

                        if (tempList.Contains(ID))
                        {
                            tempList.Remove(ID);
                        }
                        else
                        {
                            tempList.Add(ID);
                        }

                        apparrelManager.CurrentlyActiveIDs = tempList.ToArray();
                        apparrelManager.UpdateApparrel();
                    }
                    break;
                case ItemType.Readable:
                    // ReadMenuManager is a GameObject field, so its component is fetched before
                    // the book ID is set and the menu opened.
                    ReadMenuManager rmm = ReadMenuManager.GetComponent<ReadMenuManager>();
                    rmm.SelectedBookID = ID;
                    rmm.Open();
                    break;
                case ItemType.Consumable:
                    // One unit of this ID is selected and removed from the inventory before the
                    // Use event fires.
                    InventoryManager im = InventoryManager.GetComponent<InventoryManager>();
                    im.SelectedItemID = ID;
                    im.SelectedAmount = 1;
                    im.RemoveItem();

                    if (Use != null)
                    {
                        Use.Invoke();
                    }
                    break;
                case ItemType.Useable:
                    // Use fires on every activation, before the start/end toggle.
                    if (Use != null)
                    {
                        Use.Invoke();
                    }
                    // One activation starts the item when it is not in use, and ends it when it is.
                    if (UseStart != null && !Using)
                    {
                        Using = true;
                        UseStart.Invoke();

                    }
                    else if (UseEnd != null && Using)
                    {
                        UseEnd.Invoke();
                        Using = false;
                    }

                    break;
                case ItemType.Material:
                    // Material items do nothing when activated.
                    break;
            }
        }

        public void Drop()
        {
            // The spawned copy takes both its position and rotation from DroppedStartPosition.
            GameObject droppedItem = Instantiate(DroppableItem);
            droppedItem.transform.position = DroppedStartPosition.position;
            droppedItem.transform.rotation = DroppedStartPosition.rotation;
        }
    }
}
