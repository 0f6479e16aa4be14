using UnityEngine;

namespace BrireLor
{
    public class AttackSelector : MonoBehaviour
    {
        //Every technique of all casting types that this NPC ought to be able to cast
        public int[] AvailableTechniques;

        //Every technique of all casting types that this NPC knows to be ineffective against itself
        public int[] IneffectiveTechniques;

        /// <summary>
        /// Empty for now, so no attack pattern is chosen.
        /// </summary>
        public void SelectAttackPattern()
        {

        }

        void Start()
        {

        }

        void Update()
        {

        }
    }
}
