using UnityEngine;
using UnityEngine.Events;

namespace BrireLor
{
    public class HitReceiver : MonoBehaviour
    {
        public string HitReceiverName = "Body Location";
        public ActorStatistics ActorStats = null;
        public InventoryItem[] ArmorOnSlot;
        public AparrelSlot Slot;
        public PhysicalMaterial Material;
        public AudioClip[] HitSounds;

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Plays a random hit sound, finds the protection level from worn armour, wears every worn
        /// piece down, then forwards the hit to the actor's statistics.
        /// </summary>
        public void ApplyHit(int baseDamage, float momentum, PhysicalMaterial material, DamageType damageType, DamageWeight damageWeight, int skillValue, UnityEvent weaponHitEvent = null, UnityEvent gripHitEvent = null)
        {
            Debug.Log(string.Format("{0} Damage Taken.", baseDamage));
            // Random.Range with int bounds excludes the upper one, so the index stays within
            // HitSounds. An empty array makes the sound lookup below throw.
            int hitSoundIndex = Random.Range(0, HitSounds.Length);
            // A receiver with no ActorStats plays no sound, but its armour still wears.
            if (ActorStats != null)
            {
                ActorStats.AudioSource.clip = HitSounds[hitSoundIndex];
                ActorStats.AudioSource.Play();
            }
            ProtectionLevel protectionLevel = ProtectionLevel.Unprotected;

            foreach (InventoryItem item in ArmorOnSlot)
            {
                // Armour that is not being worn neither protects nor wears.
                if (!item.Using)
                {
                    continue;
                }
                if (item.FullProtection.ContainsKey(damageWeight) && item.FullProtection[damageWeight].ContainsKey(damageType) && item.FullProtection[damageWeight][damageType])
                {
                    protectionLevel = ProtectionLevel.Full;
                }
                // Full protection from any worn item stands; Partial only raises an unprotected
                // level, and an item giving neither leaves the previous level in place.
                if (protectionLevel != ProtectionLevel.Full && item.PartialProtection.ContainsKey(damageWeight) && item.PartialProtection[damageWeight].ContainsKey(damageType) && item.PartialProtection[damageWeight][damageType])
                {
                    protectionLevel = ProtectionLevel.Partial;
                }
                // Every worn piece on the slot degrades whether or not it protected against this hit.
                item.Degrade(material, Material, baseDamage, momentum);
            }

            if (ActorStats != null)
            {
                ActorStats.ReceiveHit(baseDamage, momentum, skillValue, protectionLevel, damageType, Slot, weaponHitEvent, gripHitEvent);
            }
        }
    }
}
