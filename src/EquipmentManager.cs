/*
 * Keeps, for three equipment areas (left hand, ability, right hand), a list of equipped objects
 * together with the index of the selected item and the index of the selected technique within that
 * item. It keeps an Animator and an optional HUD in step with that selection. Public methods add
 * or remove items, cycle items or techniques, and use or stop an area. Most of them end in
 * UpdateTechniqueAnimationParameters, which pulls out-of-range indices back to 0, writes the
 * selected technique's ID into the area's animator integer, hands the animator to that technique
 * and then refreshes the HUD. A technique index always refers to the currently selected item, so
 * changing item resets it to 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    public class EquipmentManager : MonoBehaviour
    {
        /// <summary>
        /// When this is null, UpdateHUD does nothing, so the manager still runs without a HUD.
        /// </summary>
        public HUDManager hudManager = null;

        [Header("Left Hand Equipment Management")]
        public int LeftHandCurrentTechniqueIndex = 0;
        /// <summary>
        /// Position of the selected item in LeftHandEquipSlots. Out-of-range values are pulled back
        /// to 0 by UpdateTechniqueAnimationParameters.
        /// </summary>
        public int LeftHandCurrentEquipIndex = 0;
        /// <summary>
        /// AddEquipmentToSlots puts new items at the front, so index 0 holds the most recently
        /// added item.
        /// </summary>
        public List<GameObject> LeftHandEquipSlots = new List<GameObject>();

        [Header("Ability Equipment Management")]
        public int AbilityCurrentTechniqueIndex = 0;
        public int AbilityCurrentEquipIndex = 0;
        public List<GameObject> AbilityEquipSlots = new List<GameObject>();

        [Header("Right Hand Equipment Management")]
        public int RightHandCurrentTechniqueIndex = 0;
        public int RightHandCurrentEquipIndex = 0;
        public List<GameObject> RightHandEquipSlots = new List<GameObject>();
        /// <summary>
        /// Handed to each technique just before it is used, and written with the Stance,
        /// Use*Equipment and *Equipment parameters.
        /// </summary>
        public Animator CharacterAnimator = null;
        /// <summary>
        /// Written by UpdateStance when it receives the -1 sentinel.
        /// </summary>
        public int DefaultStanceID = 0;

        // Start is called before the first frame update
        void Start()
        {
            // Runs the range check once at start, so indices set in the inspector are pulled into
            // range before the animator and HUD show the first selection.
            UpdateTechniqueAnimationParameters();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void UpdateStance(EquipableArea equipableArea, int StanceID = -1)
        {
            // A StanceID of -1 means none was given, so DefaultStanceID is used instead. The value
            // goes into a float parameter: StanceID 3 sets Stance to 3.0.
            CharacterAnimator.SetFloat("Stance", StanceID == -1 ? DefaultStanceID : StanceID);
        }

        public void AddEquipmentToSlots(GameObject equipment)
        {
            // Builds a new list with the added item first and the old contents after it, so slots
            // [A, B] become [N, A, B]. The current index is not shifted, so with index 0 the new
            // item becomes the selected one.
            List<GameObject> tempEquip = new List<GameObject>();
            tempEquip.Add(equipment);
            // The area is read from the item's Equipable component. An area that matches none of
            // the three cases leaves every list untouched.
            switch (equipment.GetComponent<Equipable>().EquipableArea)
            {
                case EquipableArea.Left:
                    tempEquip.AddRange(LeftHandEquipSlots);
                    // The field now points to a new list, so any code still holding the old list
                    // does not see the added item.
                    LeftHandEquipSlots = tempEquip;
                    break;
                case EquipableArea.Ability:
                    tempEquip.AddRange(AbilityEquipSlots);
                    AbilityEquipSlots = tempEquip;
                    break;
                case EquipableArea.Right:
                    tempEquip.AddRange(RightHandEquipSlots);
                    RightHandEquipSlots = tempEquip;
                    break;
            }

            // Refreshes so the animator ID and the HUD match whatever item now sits at the current
            // index.
            UpdateTechniqueAnimationParameters();
        }

        /// <summary>
        /// Each case keeps the items whose Equipable ID differs from the removed one.
        /// </summary>
        public void RemoveEquipmentFromSlots(GameObject equipment)
        {
            GameObject[] tempArray = new GameObject[0];

            switch (equipment.GetComponent<Equipable>().EquipableArea)
            {
                case EquipableArea.Left:
                    // Removes every entry carrying the removed ID, not just the first one. Both
                    // indices then restart at 0, so the first remaining item becomes selected.
                    LeftHandEquipSlots.RemoveAll(slot => slot.GetComponent<Equipable>().ID == equipment.GetComponent<Equipable>().ID);
                    LeftHandCurrentTechniqueIndex = 0;
                    LeftHandCurrentEquipIndex = 0;
                    break;
                case EquipableArea.Ability:
                    AbilityCurrentTechniqueIndex = 0;
                    AbilityCurrentEquipIndex = 0;
                    AbilityEquipSlots.RemoveAll(slot => slot.GetComponent<Equipable>().ID == equipment.GetComponent<Equipable>().ID);
                    break;
                case EquipableArea.Right:
                    // Copies the entries into an array first, because the filtering loop below
                    // reads from this copy after the list has been cleared.
                    tempArray = new GameObject[RightHandEquipSlots.Count];
                    RightHandEquipSlots.CopyTo(tempArray);
                    List<GameObject> tempList = new List<GameObject>();
                    // The old list object is emptied in place before the field is replaced, so any
                    // other holder of that list also sees it empty.
                    RightHandEquipSlots.Clear();
                    RightHandEquipSlots = null;
                    for (int i = 0; i < tempArray.Length; i++)
                    {
                        if (tempArray[i].GetComponent<Equipable>().ID != equipment.GetComponent<Equipable>().ID)
                        {
                            tempList.Add(tempArray[i]);
                        }
                    }
                    // The field receives a new list holding the remaining entries in their
                    // original order.
                    RightHandEquipSlots = tempList;

                    RightHandCurrentTechniqueIndex = 0;
                    RightHandCurrentEquipIndex = 0;
                    break;
            }

            // Refreshes the animator parameters and the HUD, which shows an area left empty here
            // as blank.
            UpdateTechniqueAnimationParameters();
        }

        public void UseLeft()
        {
            // These no-argument wrappers each pass a fixed area to Use or Stop.
            Use(EquipableArea.Left);
        }
        
        public void UseRight()
        {
            Use(EquipableArea.Right);
        }

        public void UseAbility()
        {
            Use(EquipableArea.Ability);
        }

        public void StopLeft()
        {
            Stop(EquipableArea.Left);
        }
        
        public void StopRight()
        {
            Stop(EquipableArea.Right);
        }

        public void StopAbility()
        {
            Stop(EquipableArea.Ability);
        }

        /// <summary>
        /// Clears only the area's Use*Equipment animator bool; nothing here calls into the
        /// technique itself.
        /// </summary>
        public void Stop(EquipableArea area)
        {
            switch (area)
            {
                case EquipableArea.Left:
                    CharacterAnimator.SetBool("UseLeftEquipment", false);
                    break;
                case EquipableArea.Ability:
                    CharacterAnimator.SetBool("UseAbilityEquipment", false);
                    break;
                case EquipableArea.Right:
                    CharacterAnimator.SetBool("UseRightEquipment", false);
                    break;
            }
            UpdateTechniqueAnimationParameters();
        }

        public void Use(EquipableArea area)
        {
            switch (area)
            {
                case EquipableArea.Left:
                    // Both indices must be in range. An empty area, or an item with too few
                    // techniques, skips the use and only runs the refresh at the end.
                    if (
                        LeftHandCurrentEquipIndex < LeftHandEquipSlots.Count &&
                        LeftHandEquipSlots[LeftHandCurrentEquipIndex].GetComponent<Equipable>().Techniques.Length > LeftHandCurrentTechniqueIndex
                    )
                    {
                        // The animator is bound just before Use so the technique acts on this
                        // character's animator.
                        LeftHandEquipSlots[LeftHandCurrentEquipIndex].GetComponent<Equipable>().Techniques[LeftHandCurrentTechniqueIndex].GetComponent<Technique>().CharacterAnimator = CharacterAnimator;
                        LeftHandEquipSlots[LeftHandCurrentEquipIndex].GetComponent<Equipable>().Techniques[LeftHandCurrentTechniqueIndex].GetComponent<Technique>().Use();
                    }
                    break;
                case EquipableArea.Ability:
                    if (
                        AbilityCurrentEquipIndex < AbilityEquipSlots.Count &&
                        AbilityEquipSlots[AbilityCurrentEquipIndex].GetComponent<Equipable>().Techniques.Length > AbilityCurrentTechniqueIndex
                    )
                    {
                        AbilityEquipSlots[AbilityCurrentEquipIndex].GetComponent<Equipable>().Techniques[AbilityCurrentTechniqueIndex].GetComponent<Technique>().CharacterAnimator = CharacterAnimator;
                        AbilityEquipSlots[AbilityCurrentEquipIndex].GetComponent<Equipable>().Techniques[AbilityCurrentTechniqueIndex].GetComponent<Technique>().Use();
                    }
                    break;
                case EquipableArea.Right:
                    if (
                        RightHandCurrentEquipIndex < RightHandEquipSlots.Count &&
                        RightHandEquipSlots[RightHandCurrentEquipIndex].GetComponent<Equipable>().Techniques.Length > RightHandCurrentTechniqueIndex
                    )
                    {
                        RightHandEquipSlots[RightHandCurrentEquipIndex].GetComponent<Equipable>().Techniques[RightHandCurrentTechniqueIndex].GetComponent<Technique>().CharacterAnimator = CharacterAnimator;
                        RightHandEquipSlots[RightHandCurrentEquipIndex].GetComponent<Equipable>().Techniques[RightHandCurrentTechniqueIndex].GetComponent<Technique>().Use();
                    }
                    break;
            }
            UpdateTechniqueAnimationParameters();
        }

        public void NextLeftEquip()
        {
            // Runs the put-away technique of the item being left, read at the current index before
            // it changes. The list must not be empty, because the current index is read directly.
            GameObject nextEquipPutAwayTechnique = LeftHandEquipSlots[LeftHandCurrentEquipIndex].GetComponent<Equipable>().PutAwayTechnique;

            // The put-away object may be unset or may have no Technique; in that case only the
            // switch happens.
            if(nextEquipPutAwayTechnique != null && nextEquipPutAwayTechnique.GetComponent<Technique>() != null)
            {
                nextEquipPutAwayTechnique.GetComponent<Technique>().CharacterAnimator = CharacterAnimator;
                nextEquipPutAwayTechnique.GetComponent<Technique>().Use();
            }

            // ChangeEquip also clears this index, so this earlier reset gives the same result.
            LeftHandCurrentTechniqueIndex = 0;
            ChangeEquip(EquipableArea.Left);
        }

        public void NextAbilityEquip()
        {
            GameObject nextEquipPutAwayTechnique = AbilityEquipSlots[AbilityCurrentEquipIndex].GetComponent<Equipable>().PutAwayTechnique;

            if(nextEquipPutAwayTechnique != null && nextEquipPutAwayTechnique.GetComponent<Technique>() != null)
            {
                nextEquipPutAwayTechnique.GetComponent<Technique>().CharacterAnimator = CharacterAnimator;
                nextEquipPutAwayTechnique.GetComponent<Technique>().Use();
            }
            AbilityCurrentTechniqueIndex = 0;
            ChangeEquip(EquipableArea.Ability);
        }

        public void NextRightEquip()
        {
            GameObject nextEquipPutAwayTechnique = RightHandEquipSlots[RightHandCurrentEquipIndex].GetComponent<Equipable>().PutAwayTechnique;

            if(nextEquipPutAwayTechnique != null && nextEquipPutAwayTechnique.GetComponent<Technique>() != null)
            {
                nextEquipPutAwayTechnique.GetComponent<Technique>().CharacterAnimator = CharacterAnimator;
                nextEquipPutAwayTechnique.GetComponent<Technique>().Use();
            }

            // Binds the animator to the current right-hand technique before the index resets. This
            // needs that item to hold a technique at RightHandCurrentTechniqueIndex.
            RightHandEquipSlots[RightHandCurrentEquipIndex].GetComponent<Equipable>().Techniques[RightHandCurrentTechniqueIndex].GetComponent<Technique>().CharacterAnimator = CharacterAnimator;
            
            RightHandCurrentTechniqueIndex = 0;
            ChangeEquip(EquipableArea.Right);
        }

        public void NextLeftTechnique()
        {
            // These three only step forward; stepping back requires calling ChangeTechnique with
            // next set to false.
            ChangeTechnique(EquipableArea.Left);
        }

        public void NextAbilityTechnique()
        {
            ChangeTechnique(EquipableArea.Ability);
        }

        public void NextRightTechnique()
        {
            ChangeTechnique(EquipableArea.Right);
        }

        /// <summary>
        /// Steps the equipment index, wrapping from the last slot to 0 and, with next false, from 0
        /// to the last. Example: 3 slots, index 2 -&gt; 0. An index already out of range resets to 0.
        /// </summary>
        public void ChangeEquip(EquipableArea area, bool next = true)
        {
            switch (area)
            {
                case EquipableArea.Left:
                    LeftHandCurrentTechniqueIndex = 0;
                    // An empty list also takes this branch (0 >= 0), so WrapIndex is never called
                    // with a count of 0.
                    if (LeftHandCurrentEquipIndex >= LeftHandEquipSlots.Count)
                    {
                        LeftHandCurrentEquipIndex = 0;
                    }
                    else
                    {
                        LeftHandCurrentEquipIndex = WrapIndex(LeftHandCurrentEquipIndex, LeftHandEquipSlots.Count, next);
                    }
                    break;
                case EquipableArea.Ability:
                    AbilityCurrentTechniqueIndex = 0;
                    if (AbilityCurrentEquipIndex >= AbilityEquipSlots.Count)
                    {
                        AbilityCurrentEquipIndex = 0;
                    }
                    else
                    {
                        AbilityCurrentEquipIndex = WrapIndex(AbilityCurrentEquipIndex, AbilityEquipSlots.Count, next);
                    }
                    break;
                case EquipableArea.Right:
                    RightHandCurrentTechniqueIndex = 0;
                    if (RightHandCurrentEquipIndex >= RightHandEquipSlots.Count)
                    {
                        RightHandCurrentEquipIndex = 0;
                    }
                    else
                    {
                        RightHandCurrentEquipIndex = WrapIndex(RightHandCurrentEquipIndex, RightHandEquipSlots.Count, next);
                    }
                    break;
            }

            UpdateTechniqueAnimationParameters();
        }

        /// <summary>
        /// One step forward or back through count entries, wrapping at either end.
        /// </summary>
        private static int WrapIndex(int index, int count, bool next)
        {
            // Adding count before % keeps the left side non-negative, since C# % keeps the sign of
            // the dividend. For index 0, count 3, going back: (0 - 1 + 3) % 3 = 2. Going forward
            // from 2: (2 + 1 + 3) % 3 = 0. count must be above 0.
            return (index + (next ? 1 : -1) + count) % count;
        }

        /// <summary>
        /// Returns both of the area's indices to 0 but calls only UpdateHUD, so the animator
        /// integers keep the previous technique's ID until the next full refresh.
        /// </summary>
        public void ResetTechnique(EquipableArea area)
        {
            switch (area)
            {
                case EquipableArea.Left:
                    LeftHandCurrentTechniqueIndex = 0;
                    LeftHandCurrentEquipIndex = 0;
                    break;
                case EquipableArea.Ability:
                    AbilityCurrentTechniqueIndex = 0;
                    AbilityCurrentEquipIndex = 0;
                    break;
                case EquipableArea.Right:
                    RightHandCurrentTechniqueIndex = 0;
                    RightHandCurrentEquipIndex = 0;
                    break;
            }
            UpdateHUD();
        }

        /// <summary>
        /// Same wrap rule as ChangeEquip, applied to the technique index within the selected
        /// equipment.
        /// </summary>
        public void ChangeTechnique(EquipableArea area, bool next = true)
        {
            switch (area)
            {
                case EquipableArea.Left:
                    // The || short-circuits, so Techniques is read only when the equipment index
                    // is in range. Example: an item with 2 techniques at technique index 1 steps
                    // forward to 0.
                    if (LeftHandCurrentEquipIndex >= LeftHandEquipSlots.Count || LeftHandCurrentTechniqueIndex >= LeftHandEquipSlots[LeftHandCurrentEquipIndex].GetComponent<Equipable>().Techniques.Length)
                    {
                        LeftHandCurrentTechniqueIndex = 0;
                    }
                    else
                    {
                        LeftHandCurrentTechniqueIndex = WrapIndex(LeftHandCurrentTechniqueIndex, LeftHandEquipSlots[LeftHandCurrentEquipIndex].GetComponent<Equipable>().Techniques.Length, next);
                    }
                    break;
                case EquipableArea.Ability:
                    if (AbilityCurrentEquipIndex >= AbilityEquipSlots.Count || AbilityCurrentTechniqueIndex >= AbilityEquipSlots[AbilityCurrentEquipIndex].GetComponent<Equipable>().Techniques.Length)
                    {
                        AbilityCurrentTechniqueIndex = 0;
                    }
                    else
                    {
                        AbilityCurrentTechniqueIndex = WrapIndex(AbilityCurrentTechniqueIndex, AbilityEquipSlots[AbilityCurrentEquipIndex].GetComponent<Equipable>().Techniques.Length, next);
                    }
                    break;
                case EquipableArea.Right:
                    if (RightHandCurrentEquipIndex >= RightHandEquipSlots.Count || RightHandCurrentTechniqueIndex >= RightHandEquipSlots[RightHandCurrentEquipIndex].GetComponent<Equipable>().Techniques.Length)
                    {
                        RightHandCurrentTechniqueIndex = 0;
                    }
                    else
                    {
                        RightHandCurrentTechniqueIndex = WrapIndex(RightHandCurrentTechniqueIndex, RightHandEquipSlots[RightHandCurrentEquipIndex].GetComponent<Equipable>().Techniques.Length, next);
                    }
                    break;
            }

            UpdateTechniqueAnimationParameters();
        }

        /// <summary>
        /// For each area, an out-of-range index resets both indices to 0 and binds the animator to
        /// slot 0's first technique, if the area holds any, without setting that area's animator
        /// integer. That reset path needs slot 0 to have at least one technique. In range, the
        /// animator integer receives the selected technique's ID.
        /// </summary>
        public void UpdateTechniqueAnimationParameters()
        {
            // The short-circuit guards the indexing in the same way, and an empty list always
            // takes the reset branch.
            if (
                LeftHandCurrentEquipIndex >= LeftHandEquipSlots.Count ||
                LeftHandCurrentTechniqueIndex >= LeftHandEquipSlots[LeftHandCurrentEquipIndex].GetComponent<Equipable>().Techniques.Length
            )
            {
                if (LeftHandEquipSlots.Count > 0)
                {
                    LeftHandEquipSlots[0].GetComponent<Equipable>().Techniques[0].GetComponent<Technique>().CharacterAnimator = CharacterAnimator;
                }
                // After this reset, Use and UpdateHUD read slot 0 and its first technique.
                LeftHandCurrentEquipIndex = 0;
                LeftHandCurrentTechniqueIndex = 0;
            }
            else
            {
                // Passes the selected technique's own ID, so a technique with ID 4 sets
                // LeftEquipment to 4.
                CharacterAnimator.SetInteger("LeftEquipment", LeftHandEquipSlots[LeftHandCurrentEquipIndex].GetComponent<Equipable>().Techniques[LeftHandCurrentTechniqueIndex].GetComponent<Technique>().ID);
                LeftHandEquipSlots[LeftHandCurrentEquipIndex].GetComponent<Equipable>().Techniques[LeftHandCurrentTechniqueIndex].GetComponent<Technique>().CharacterAnimator = CharacterAnimator;
            }

            if (
                AbilityCurrentEquipIndex >= AbilityEquipSlots.Count ||
                AbilityCurrentTechniqueIndex >= AbilityEquipSlots[AbilityCurrentEquipIndex].GetComponent<Equipable>().Techniques.Length
            )
            {
                if (AbilityEquipSlots.Count > 0)
                {
                    AbilityEquipSlots[0].GetComponent<Equipable>().Techniques[0].GetComponent<Technique>().CharacterAnimator = CharacterAnimator;
                }
                AbilityCurrentEquipIndex = 0;
                AbilityCurrentTechniqueIndex = 0;
            }
            else 
            {
                AbilityEquipSlots[AbilityCurrentEquipIndex].GetComponent<Equipable>().Techniques[AbilityCurrentTechniqueIndex].GetComponent<Technique>().CharacterAnimator = CharacterAnimator;
                CharacterAnimator.SetInteger("AbilityEquipment", AbilityEquipSlots[AbilityCurrentEquipIndex].GetComponent<Equipable>().Techniques[AbilityCurrentTechniqueIndex].GetComponent<Technique>().ID);
            }

            if (
                RightHandCurrentEquipIndex >= RightHandEquipSlots.Count ||
                RightHandCurrentTechniqueIndex >= RightHandEquipSlots[RightHandCurrentEquipIndex].GetComponent<Equipable>().Techniques.Length
            ) {
                if (RightHandEquipSlots.Count > 0)
                {
                    RightHandEquipSlots[0].GetComponent<Equipable>().Techniques[0].GetComponent<Technique>().CharacterAnimator = CharacterAnimator;
                }
                RightHandCurrentEquipIndex = 0;
                RightHandCurrentTechniqueIndex = 0;
            }
            else 
            {
                CharacterAnimator.SetInteger("RightEquipment", RightHandEquipSlots[RightHandCurrentEquipIndex].GetComponent<Equipable>().Techniques[RightHandCurrentTechniqueIndex].GetComponent<Technique>().ID);
                RightHandEquipSlots[RightHandCurrentEquipIndex].GetComponent<Equipable>().Techniques[RightHandCurrentTechniqueIndex].GetComponent<Technique>().CharacterAnimator = CharacterAnimator;
            }

            // The HUD is updated last so it reads the indices after any reset above.
            UpdateHUD();
        }

        /// <summary>
        /// Reads the current item and technique of all three areas, so every list that holds any
        /// entry must hold a valid one at its current index whenever a HUD is attached. An empty
        /// area shows blank texts.
        /// </summary>
        public void UpdateHUD()
        {
            if(hudManager != null)
            {
                hudManager.LeftHandTechniqueDisplayValue = LeftHandEquipSlots.Count == 0 ? "" : LeftHandEquipSlots[LeftHandCurrentEquipIndex].GetComponent<Equipable>().Techniques[LeftHandCurrentTechniqueIndex].GetComponent<Technique>().FriendlyName;
                hudManager.LeftHandEquipDisplayValue = LeftHandEquipSlots.Count == 0 ? "" : LeftHandEquipSlots[LeftHandCurrentEquipIndex].GetComponent<Equipable>().FriendlyName;
                hudManager.AbilityTechniqueDisplayValue = AbilityEquipSlots.Count == 0 ? "" : AbilityEquipSlots[AbilityCurrentEquipIndex].GetComponent<Equipable>().Techniques[AbilityCurrentTechniqueIndex].GetComponent<Technique>().FriendlyName;
                hudManager.AbilityEquipDisplayValue = AbilityEquipSlots.Count == 0 ? "" : AbilityEquipSlots[AbilityCurrentEquipIndex].GetComponent<Equipable>().FriendlyName;
                hudManager.RightHandTechniqueDisplayValue = RightHandEquipSlots.Count == 0 ? "" : RightHandEquipSlots[RightHandCurrentEquipIndex].GetComponent<Equipable>().Techniques[RightHandCurrentTechniqueIndex].GetComponent<Technique>().FriendlyName;
                hudManager.RightHandEquipDisplayValue = RightHandEquipSlots.Count == 0 ? "" : RightHandEquipSlots[RightHandCurrentEquipIndex].GetComponent<Equipable>().FriendlyName;

                // Called only after all six display values have been set.
                hudManager.DisplayUIGroup(HUDGroup.EquipmentArea, 2);
            }
        }
    }
}
