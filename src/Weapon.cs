/*
 * Switches a right-hand weapon object on or off and keeps the equipment manager in step. Enabling
 * raises OnEnable and sets the right-hand stance to StanceID; disabling raises OnDisable and sets
 * the stance to -1.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BrireLor
{
    public class Weapon : MonoBehaviour
    {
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

        public void ToggleEnabled(bool enabled)
        {
            gameObject.active = enabled;
            // The branch reads the active flag just set, so it follows the requested state.
            if (!gameObject.active)
            {
                OnDisable.Invoke();
                EquipmentManager.UpdateStance(EquipableArea.Right, -1);
            }
            else
            {
                OnEnable.Invoke();
                EquipmentManager.UpdateStance(EquipableArea.Right, StanceID);
            }
            // In either case the right-hand technique is reset after the stance has been updated.
            EquipmentManager.ResetTechnique(EquipableArea.Right);
        }
    }
}
