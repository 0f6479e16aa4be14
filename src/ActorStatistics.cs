using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    public class ActorStatistics : MonoBehaviour
    {
        //A code referencing to Entity
        public ActorLoader ActorLoader;

        //Our iterative identification
        public int ID;

        //How to keep track of canonical actors
        //This is a human readable
        public string InstanceID;

        //Our first nam
        public string FirstName = "Human";
        //Our last name
        public string LastName = "Being";

        //Our inventory
        public InventoryManager Inventory;

        //Related to our to continue being alive
        public bool Alive = true;

        public Selectable LootSelectable;

        //Our audio source, basically where we come from.
        public AudioSource AudioSource;

        //If we're Aware of the sound
        //This is our ThreatAwareness
        public ThreatAwareness Awareness;

        //How attentive our enemies aren't to our sounds.
        public int NoiseBeingProduced = 2;

        //How quickly we recover are stamina
        public float StaminaRecoveryRate = 0.2f;
        //How quickly our magicka recovers
        public float MagicRecoveryRate = 0.2f;
        //How quickly our health recovers
        public float HealthRecoveryRate = 0.2f;

        //Our health, 
        public int MaxHealth = 100;
        //Our stamina
        public int MaxStamina = 100;
        //Our magika
        public int MaxMagic = 100;
        //Our current health, 
        public float Health = 100;
        //Our current stamina
        public float Stamina = 100;
        //Our current magika
        public float Magic = 100;
        //Our current ability to carry weight before affecting our stamina
        public int MaxCarryWeight = 100;
        //Basic leveling system stat, how high our level is by our xp.
        public int Level = 1;
        //How much XP to next level
        public int ExperienceToNextLevel = 1000;
        //Collection of stamina increments, this is how we remove our stamina when we perform certain acts
        private List<int> StaminaTemporarilyRemovedIncrements = new List<int>();
        //The same as above, but for magika
        private List<int> MagicTemporarilyRemovedIncrements = new List<int>();
        //The same as above, but for health
        private List<int> HealthTemporarilyRemovedIncrements = new List<int>();


        //Whether or not our different aspects can heal
        public bool CanHealH = true;
        public bool CanHealS = true;
        public bool CanHealM = true;

        //Our faction affiliations
        public FactionManager FactionManager;

        //Our mental mapping of other actors' respect for us
        public Dictionary<int, int> RespectForActor = new Dictionary<int, int>();

        //Our mental mapping of 'other' actors' admiration for us.
        public Dictionary<int, int> AdmirationForActor = new Dictionary<int, int>();

        //Our mental mapping of 'other' actors' suspicion for us
        //This determines who is more likely to attack us first
        public Dictionary<int, int> SuspicionOfActor = new Dictionary<int, int>();

        //Our mental mapping of other sapient beings' who we're part of a faction of and how much we ought to be respected by them
        public Dictionary<int, int> FactionRank = new Dictionary<int, int>();

        //how close people are to registering us to a crime (high bounty being crime without evidence)
        public Dictionary<int, int> RegionalBounty = new Dictionary<int, int>();
        
        public Dictionary<int, int> RegionalFame = new Dictionary<int, int>();
        
        //Our local quest map
        public Dictionary<int, int> QuestStates;

        //Our main skill set
        public Dictionary<int, int> Attributes;

        //Our skill values map onto skill categories 
        public Dictionary<int, Dictionary<int, int>> SkillValueCategories;

        //Our blendshape map for faces
        public Dictionary<string, float> Blendshapes;

        public int HairstyleID;
        public int FacialHairID;
        public int FacialDetailID;

        public int HairColorR;
        public int HairColorG;
        public int HairColorB;
        public int HairColorA;

        //Whether we have just been attacked
        public bool Recoil;

        //Our Visibility/audibility in sneaking situations.
        public int VisualStealthRating;

        //Whether or not we are in combat
        public bool InCombat;


        //If we're staggered (basically adds a Momentum.None before we can be flagged as Off-balance
        public bool Staggered;

        //If we ought to Fall due to receiving a critical blow
        public bool OffBalance;

        //Whether we're flagged to Ragdoll
        public bool Fallen;

        //Whether we're immune to critical blows
        public bool Invincible;

        public int Hunger;
        public int Thirst;
        public int Exhaustion;
        public int Heat;

        //Our carried weight
        public int CarryWeight;

        //Our money purse
        public int Gold;

        //Our experience bar
        public int Experience;

        public int SprintCost = 2;

        public float CriticalBlowMultiplier = 10.0f;
        public float MomentumToDamageMultiplier = 0.2f;

        public float PartialProtectionMultiplier = 0.5f;
        public float FullProtectionMultiplier = 0.75f;

        //How we initialize our defaults
        public int DefaultSkillValue = 5;
        public int DefaultAttributeValue = 10;


        public HUDManager hudManager;

        public void ReceiveCriticalBlow(float damage, float momentum, AparrelSlot slot, DamageType damageType)
        {
            if (!Invincible)
            {
                Fallen = true;
            }
        }

        /// <summary>
        /// Each call escalates one step: the first sets Staggered, the second sets OffBalance, and
        /// a third while OffBalance sets Fallen.
        /// </summary>
        public void ReceiveStagger(bool canHitUnbalance = true)
        {
            // Fallen is checked before OffBalance is set, so one call can never go straight from
            // staggered to fallen.
            if (OffBalance && canHitUnbalance)
            {
                Fallen = true;
            }

            if (Staggered)
            {
                if (canHitUnbalance)
                    OffBalance = true;
            }
            else
            {
                Staggered = true;
            }
        }

        //This method should only accept Weapon's attacks.
        public void ReceiveHit(int baseDamage, float momentum, int skillValue, ProtectionLevel protection, DamageType damageType, AparrelSlot slot, UnityEngine.Events.UnityEvent weaponHitEvent, UnityEngine.Events.UnityEvent gripHitEvent)
        {
            float finalDamage = 0;

            switch (protection)
            {
                case ProtectionLevel.Unprotected:
                    // Unprotected damage scales the base by momentum rather than adding to it, so
                    // zero momentum deals no damage. Example: 10 base at momentum 20 gives 10 *
                    // (20 * 0.2) = 40, or 400 when off balance.
                    finalDamage = (int)(baseDamage * (momentum * MomentumToDamageMultiplier) * (OffBalance ? CriticalBlowMultiplier : 1));
                    if (OffBalance)
                    {
                        //Critical Blow
                        ReceiveCriticalBlow(finalDamage, momentum, slot, damageType);
                    }
                    if (weaponHitEvent != null)
                    {
                        weaponHitEvent.Invoke();
                    }
                    break;
                case ProtectionLevel.Partial:
                    // Partial protection adds the momentum term to the base before scaling.
                    // Example: 10 base at momentum 20 gives 0.5 * (10 + 4) = 7, truncated to an
                    // int.
                    finalDamage = (int)(PartialProtectionMultiplier * (baseDamage + (momentum * MomentumToDamageMultiplier)));
                    break;
                case ProtectionLevel.Full:
                    finalDamage = (int)(FullProtectionMultiplier * (baseDamage + (momentum * MomentumToDamageMultiplier)));
                    // Full protection caps the damage so this hit alone never drops Health to
                    // zero. Example: Health 30 and damage 40 leaves Health at 1, as does damage 30.
                    if (finalDamage >= Health)
                    {
                        finalDamage = Health - 1;
                    }
                    break;
            }

            // A negative momentum can make finalDamage negative, and then the hit heals.
            Health -= finalDamage;

            // Kill runs on every hit that leaves Health at or below zero, including hits on an
            // actor that is already dead.
            if (Health <= 0)
            {
                Kill();
            }

            // Passing false means an exhausted actor gets staggered but can never be knocked off
            // balance or fallen by this path.
            if (Stamina <= 0)
            {
                ReceiveStagger(false);
            }

            updateStatusUI();
        }

        /// <summary>
        /// This only pushes values when a HUD is assigned, so actors without a HUD skip the display
        /// update.
        /// </summary>
        private void updateStatusUI()
        {
            if (hudManager != null)
            {
                hudManager.HealthDisplayValue = Health;
                hudManager.StaminaDisplayValue = Stamina;
                hudManager.MagicDisplayValue = Magic;
                hudManager.DisplayUIGroup(HUDGroup.StatBarArea, 2);
            }
        }


        public void ExpendStamina(float amount, bool increment = false)
        {
            if (!increment)
            {
                // A direct cost up to the current Stamina is paid, so Stamina can reach zero; a
                // greater one is ignored instead of clamped, so Stamina never goes below zero.
                if (Stamina >= amount)
                {
                    Stamina -= amount;
                }
            }
            else
            {
                // In increment mode Stamina itself is never changed. A negative amount removes one
                // matching entry, and a positive amount records a new one; duplicates are kept as
                // separate entries.
                if (amount < 0)
                {
                    if (StaminaTemporarilyRemovedIncrements.Contains((int)-amount))
                    {
                        StaminaTemporarilyRemovedIncrements.Remove((int)-amount);
                    }
                }
                else
                {
                    StaminaTemporarilyRemovedIncrements.Add((int)amount);
                }
            }
           

            updateStatusUI();
        }

        public void ClearStaminaIncrements()
        {
            updateStatusUI();
            StaminaTemporarilyRemovedIncrements.Clear();
        }
        
        public void ClearMagicIncrements()
        {
            updateStatusUI();
            MagicTemporarilyRemovedIncrements.Clear();
        }

        public void ClearHealthIncrements()
        {
            updateStatusUI();
            HealthTemporarilyRemovedIncrements.Clear();
        }


        public void ExpendMagic(int amount, bool increment = false)
        {
            if (!increment)
            {
                if (Magic >= amount)
                {
                    Magic -= amount;
                }
            }
            else
            {
                if (amount < 0)
                {
                    if (MagicTemporarilyRemovedIncrements.Contains(-amount))
                    {
                        MagicTemporarilyRemovedIncrements.Remove(-amount);
                    }
                }
                else
                {
                    MagicTemporarilyRemovedIncrements.Add(amount);
                }
            }

            // The HUD refreshes after the change, so it shows the Magic left.
            updateStatusUI();
        }


        public void Kill()
        {
            Alive = false;
            // LootSelectable must be assigned, or Kill throws before the body can be looted.
            LootSelectable.Name = string.IsNullOrEmpty(LastName) ? FirstName : FirstName + " " + LastName;
            LootSelectable.enabled = true;
        }

        public void InitializeStats()
        {
            {
                if (SkillValueCategories == null)
                    SkillValueCategories = new Dictionary<int, Dictionary<int, int>>();

                if (Attributes == null)
                    Attributes = new Dictionary<int, int>();

                if (RespectForActor == null)
                    RespectForActor = new Dictionary<int, int>();

                if (AdmirationForActor == null)
                    AdmirationForActor = new Dictionary<int, int>();

                if (SuspicionOfActor == null)
                    SuspicionOfActor = new Dictionary<int, int>();

                if (FactionRank == null)
                    FactionRank = new();

                if (RegionalBounty == null)
                    RegionalBounty = new();

                if (RegionalFame == null)
                    RegionalFame = new();

                if (QuestStates == null)
                    QuestStates = new();

                if (Blendshapes == null)
                    Blendshapes = new();
            }

            // Indices 0 to 3 become skill categories with 9 skills each, and index 4 fills the 9
            // Attributes instead. Only missing values get the defaults; loaded ones are kept.
            for (int i = 0; i < 5; i++)
            {
                if (i != 4)
                {
                    if (!SkillValueCategories.ContainsKey(i))
                    {
                        SkillValueCategories.Add(i, new Dictionary<int, int>());
                    }
                    for (int j = 0; j < 9; j++)
                    {
                        if (!SkillValueCategories[i].ContainsKey(j))
                        {
                            SkillValueCategories[i].Add(j, DefaultSkillValue);
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < 9; j++)
                    {
                        if (!Attributes.ContainsKey(j))
                        {
                            Attributes.Add(j, DefaultAttributeValue);
                        }
                    }
                }
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            InitializeStats();
        }

        // Update is called once per frame
        void Update()
        {
            // Each stat runs this every frame while it can heal, health only while alive. It
            // recovers its rate per second, snaps down to its max once past it, and refreshes the
            // HUD only while it recovers or snaps.
            if (CanHealH && Alive)
            {
                if (Health < MaxHealth)
                {
                    Health += HealthRecoveryRate * Time.deltaTime;
                    updateStatusUI();
                }
                else if (Health > MaxHealth)
                {
                    Health = MaxHealth;
                    updateStatusUI();
                }
            }

            if (CanHealS)
            {
                if (Stamina < MaxStamina)
                {
                    Stamina += StaminaRecoveryRate * Time.deltaTime;
                    updateStatusUI();
                }
                else if (Stamina > MaxStamina)
                {
                    Stamina = MaxStamina;
                    updateStatusUI();
                }
            }

            if (CanHealM)
            {
                if (Magic < MaxMagic)
                {
                    Magic += MagicRecoveryRate * Time.deltaTime;
                    updateStatusUI();
                }
                else if (Magic > MaxMagic)
                {
                    Magic = MaxMagic;
                    updateStatusUI();
                }
            }
        }
    }

}
