/*
 * Turns a collision into a hit on a HitReceiver, looked up on the struck object first and then on
 * its children. This happens only while Active and only when the relative speed exceeds
 * HitMomentumThreshold. Update switches Active off once it has been on for more than TimeLive
 * seconds. A receiver whose actor ID matches this box's owner takes no hit; a landed hit sets the
 * owner's Recoil flag.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BrireLor
{
    public class HitBox : MonoBehaviour
    {
        public bool Active = false;
        
        public float TimeLive = 0.3f;
        public float HitMomentumThreshold = 1.5f;
        public int BaseDamage = 0;
        public ActorStatistics ActorStats = null;
        public UnityEvent OnHit;
        public DamageType DamageType;
        public DamageWeight DamageWeight;
        public Equipable Weapon;
        public SkillCategory Category;
        public MartialSkill MartialSkill;
        public PhysicalSkill PhysicalSkill;
        public MentalSkill MentalSkill;
        public MagicalSkill MagicalSkill;
        public bool Sticky = false;
        /// <summary>
        /// Seconds that Active has been on; set back to 0 when it expires.
        /// </summary>
        private float timer = 0;

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (Active)
            {
                timer += Time.deltaTime;
                // With TimeLive 0.3 and frames of about 0.0167 seconds, the box expires after
                // roughly 19 frames.
                if (timer > TimeLive)
                {
                    Active = false;
                    timer = 0f;
                }
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            HitReceiver hitReceiver = collision.gameObject.GetComponent<HitReceiver>();
            if (hitReceiver == null)
            {
                hitReceiver = collision.gameObject.GetComponentInChildren<HitReceiver>();
            }
            if (Active && hitReceiver != null)
            {
                // The same relative speed is also forwarded to ApplyHit as the momentum.
                if (collision.relativeVelocity.magnitude > HitMomentumThreshold)
                {
                    int skillValue = 5;

                    // Skips hits where the box's owner and the receiver's actor share an ID.
                    if (ActorStats.ID != hitReceiver.ActorStats.ID)
                    {
                        hitReceiver.ApplyHit(BaseDamage, collision.relativeVelocity.magnitude, Weapon.PhysicalMaterial, DamageType, DamageWeight, skillValue, Weapon.OnHit, OnHit);
                        ActorStats.Recoil = true;
                    }
                }
            }
        }
    }
}
