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
            // HitSounds. An empty array makes the next line throw.
            int hitSoundIndex = Random.Range(0, HitSounds.Length);
            // ActorStats is used here before the null check further down.
            ActorStats.AudioSource.clip = HitSounds[hitSoundIndex];
            ActorStats.AudioSource.Play();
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
                // Checked after Full, so an item giving both leaves Partial. Later items override
                // earlier ones, and an item giving neither leaves the previous level in place.
                if (item.PartialProtection.ContainsKey(damageWeight) && item.PartialProtection[damageWeight].ContainsKey(damageType) && item.PartialProtection[damageWeight][damageType])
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
