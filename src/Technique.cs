/*
 * A move an actor performs with a weapon. Use checks the stamina and magic costs, fires the
 * animator trigger for its slot, spends the costs and starts a timer. Once more than
 * UseEffectDelay seconds have passed, Update plays a random use sound, raises OnUse and switches
 * every hit box on.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BrireLor
{
    public class Technique : MonoBehaviour
    {
        public int ID;
        public Equipable Weapon;
        public string FriendlyName;
        public float UseEffectDelay = 0.3f;
        public EquipableArea EquipSlots;
        public string UseLeftAnimatorField = "UseLeftEquipment";
        public string UseAbilityAnimatorField = "UseAbilityEquipment";
        public string UseRightAnimatorField = "UseRightEquipment";
        public HitBox[] HitBoxes;
        public Animator CharacterAnimator;
        public UnityEvent OnUse;

        public int StaminaCost;
        public int MagicCost;
        public bool Increment;

        public AudioClip[] UseSounds;

        /// <summary>
        /// The timer runs only after a successful Use, and is cleared once the effect fires.
        /// </summary>
        private bool delayTimerActive;
        private float useEffectDelayTimer;

        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (delayTimerActive)
            {
                useEffectDelayTimer += Time.deltaTime;
                // With a delay of 0.3 seconds at 60 frames per second, the effect fires on about
                // the 19th frame.
                if (useEffectDelayTimer > UseEffectDelay)
                {
                    int soundIndex = Random.Range(0, UseSounds.Length);
                    // Random.Range(0, 0) returns 0, so with no sounds this check fails and nothing
                    // plays.
                    if (soundIndex < UseSounds.Length)
                    {
                        Weapon.ActorStats.AudioSource.clip = UseSounds[soundIndex];
                        Weapon.ActorStats.AudioSource.Play();
                    }
                    if (OnUse != null)
                    {
                        OnUse.Invoke();
                    }
                    delayTimerActive = false;
                    useEffectDelayTimer = 0.0f;
                    // The hit boxes are only switched on here; something else has to switch them
                    // off.
                    foreach (HitBox hitBox in HitBoxes)
                    {
                        hitBox.Active = true;
                    }
                }
            }
        }

        public void Use()
        {
            // Passes when each nonzero cost is covered by its own pool, as the spends below
            // would pay it.
            if ((StaminaCost == 0 || Weapon.ActorStats.Stamina >= StaminaCost) && 
                (MagicCost == 0 || Weapon.ActorStats.Magic >= MagicCost))
            {
                // A slot other than Left, Ability or Right sets no trigger, but the costs are
                // still spent and the timer still starts.
                switch (EquipSlots)
                {
                    case EquipableArea.Left:
                        CharacterAnimator.SetTrigger(UseLeftAnimatorField);
                        break;
                    case EquipableArea.Ability:
                        CharacterAnimator.SetTrigger(UseAbilityAnimatorField);
                        break;
                    case EquipableArea.Right:
                        CharacterAnimator.SetTrigger(UseRightAnimatorField);
                        break;
                }
                Weapon.ActorStats.ExpendStamina(StaminaCost, Increment);
                Weapon.ActorStats.ExpendMagic(MagicCost, Increment);
                // Calling Use again while the timer runs does not restart it, so a single delayed
                // effect follows.
                delayTimerActive = true;
            }
        }
    }
}
