/*
 * Holds parallel arrays of instance objects and their string IDs, and issues new IDs from a
 * running counter. Instances and InstanceIDs must stay the same length and in matching order,
 * because lookup reads both arrays at the same position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    public class InstanceManager : MonoBehaviour
    {
        public string CurrentPlayerInstanceID;
        public GameObject[] Instances;
        public string[] InstanceIDs;
        public int[] ActorIDs;
        public int MaxInstanceIDLength = 5;
        public int LastGeneratedInstanceIndex = 0;

        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }

        public string GenerateInstanceID()
        {
            // The counter is incremented before use, so the first generated ID comes from 1.
            LastGeneratedInstanceIndex++;
            string tempID = LastGeneratedInstanceIndex.ToString();
            string generatedID = "";

            for (int i = 0; i < MaxInstanceIDLength; i++)
            {
                if (i < tempID.Length)
                {
                    // Each decimal digit selects the letter at that position in the string, and A
                    // pads the remaining places. Index 12 gives "CDAAA". Only the first
                    // MaxInstanceIDLength digits are encoded.
                    generatedID += "BCDEFGHIJK"[int.Parse(tempID[i].ToString())].ToString();
                }
                else
                {
                    generatedID += "A";
                }
            }

            return generatedID;
        }

        public GameObject GetInstanceByID(string instanceID)
        {
            for (int i = 0; i < Instances.Length; i++)
            {
                // The comparison ignores case, so "cdaaa" matches "CDAAA".
                if (InstanceIDs[i].ToLower() == instanceID.ToLower())
                {
                    return Instances[i];
                }
            }
            // When no ID matches, there is no instance to return.
            return null;
        }

        public void AddInstance(string instanceID, GameObject newInstance)
        {
            // Each add allocates arrays one longer and copies every existing entry into them.
            GameObject[] newInstances = new GameObject[Instances.Length + 1];
            string[] newInstanceIDs = new string[InstanceIDs.Length + 1];

            Instances.CopyTo(newInstances, 0);
            InstanceIDs.CopyTo(newInstanceIDs, 0);

            newInstances[newInstances.Length - 1] = newInstance;
            newInstanceIDs[newInstanceIDs.Length - 1] = instanceID;

            Instances = newInstances;
            InstanceIDs = newInstanceIDs;
        }

        public void RemoveInstance(string instanceID)
        {

        }
    }
}
