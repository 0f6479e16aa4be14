using UnityEngine;
using UnityEngine.Events;

namespace BrireLor
{
    public class Equipable : MonoBehaviour
    {
        //Public ID
        public int ID;
        public string FriendlyName;

        //In which equip slots this item should go (Spells not included)
        public EquipableArea EquipableArea;

        public GameObject DefaultTechnique
        {
            get
            {
                // This returns null when there are no techniques. If Techniques is null, it
                // throws.
                if (Techniques.Length == 0)
                {
                    return null;
                }
                return Techniques[0];
            }
        }

        //What we look like with each technique
        public GameObject[] Techniques;
    
        //What we look like when we stow
        public GameObject PutAwayTechnique;

        public EquipmentManager EquipmentManager;

        public ActorStatistics ActorStats;

        public PhysicalMaterial PhysicalMaterial;

        public UnityEvent OnHit;

        public UnityEvent OnEnable;

        public UnityEvent OnDisable;


        public int StanceID;

        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// Stance and technique changes always go to the right hand, whatever this item's
        /// EquipableArea is.
        /// </summary>
        public void ToggleEnabled(bool enabled)
        {
            this.gameObject.active = enabled;

            if (!this.gameObject.active)
            {
                OnDisable.Invoke();
                // A stance of -1 is what a disabled item reports.
                EquipmentManager.UpdateStance(EquipableArea.Right, -1);
            }
            else
            {
                OnEnable.Invoke();
                EquipmentManager.UpdateStance(EquipableArea.Right, StanceID);
            }

            //Reset to take effect.
            EquipmentManager.ResetTechnique(EquipableArea.Right);
        }
    }
}
