/*
 * Holds a location's metadata and nine groups of scene objects, and switches each group on or off
 * from a single load score. ReceiveUpdatedLoadScore stores the score and checks it against one
 * threshold per group. Through LoadObjects it activates a group when the score is strictly above
 * that group's threshold and deactivates it otherwise. With the default thresholds a higher score
 * keeps more groups active: at 80 the animated, static, detail, exterior, structural and
 * foundational groups are on, while interior objects, interior architecture and physics objects
 * are off.
 */
using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// receives and distribute load score for conccentirc objects around player, syntheized from PlayerLoadingScore
    /// </summary>
    public class LoadingPlate : MonoBehaviour
    {
        public string LocationName;

        /// <summary>
        /// PlayerLoadingScorer reads this to decide whether the plate names an area, a locale or a
        /// region.
        /// </summary>
        public LoadZoneClassification LoadClass;

        public int FloorLevel = 1;

        public bool Interior, Dangerous, Public;

        public int OwnerActorID = -1;

        public int LoadScore;

        public GameObject[] InteriorObjects, InteriorArchitecture, PhysicsObjects, AnimatedObjects, StaticObjects, DetailArchitecture, ExteriorArchitecture, StructuralArchitecture, FoundationalArchitecture;

        /// <summary>
        /// Groups are ordered from the highest threshold to the lowest. The score must exceed a
        /// threshold, so a score of exactly 75 leaves animated objects off.
        /// </summary>
        public int InteriorObjectsLoadScoreThreshhold = 95, InteriorArchitectureLoadScoreThreshhold = 90, PhysicsObjectsLoadScoreThreshhold = 85, AnimatedObjectsLoadScoreThreshhold = 75, StaticObjectsLoadScoreThreshhold = 65,
            DetailArchitectureLoadScoreThreshhold = 50, ExteriorArchitectureLoadScoreThreshhold = 35, StructuralArchitectureLoadScoreThreshhold = 25, FoundationalArchitectureLoadScoreThreshhold = 15;

        /// <summary>
        /// Sets every object in the array active, or inactive when unload is true; each element
        /// must be non-null.
        /// </summary>
        public void LoadObjects(GameObject[] objects, bool unload = false)
        {
            for (int o = 0; o < objects.Length; o++)
            {
                objects[o].active = !unload;
            }
        }

        /// <summary>
        /// Each call sets all nine groups, so the result depends only on the latest score and not
        /// on earlier calls.
        /// </summary>
        public void ReceiveUpdatedLoadScore(int loadScore)
        {
            LoadScore = loadScore;

            if (loadScore > InteriorObjectsLoadScoreThreshhold)
                LoadObjects(InteriorObjects);
            else
                LoadObjects(InteriorObjects, true);
            if (loadScore > InteriorArchitectureLoadScoreThreshhold)
                LoadObjects(InteriorArchitecture);
            else
                LoadObjects(InteriorArchitecture, true);
            if (loadScore > PhysicsObjectsLoadScoreThreshhold)
                LoadObjects(PhysicsObjects);
            else
                LoadObjects(PhysicsObjects, true);
            if (loadScore > AnimatedObjectsLoadScoreThreshhold)
                LoadObjects(AnimatedObjects);
            else
                LoadObjects(AnimatedObjects, true);
            if (loadScore > StaticObjectsLoadScoreThreshhold)
                LoadObjects(StaticObjects);
            else
                LoadObjects(StaticObjects, true);
            if (loadScore > DetailArchitectureLoadScoreThreshhold)
                LoadObjects(DetailArchitecture);
            else
                LoadObjects(DetailArchitecture, true);
            if (loadScore > ExteriorArchitectureLoadScoreThreshhold)
                LoadObjects(ExteriorArchitecture);
            else
                LoadObjects(ExteriorArchitecture, true);
            if (loadScore > StructuralArchitectureLoadScoreThreshhold)
                LoadObjects(StructuralArchitecture);
            else
                LoadObjects(StructuralArchitecture, true);
            if (loadScore > FoundationalArchitectureLoadScoreThreshhold)
                LoadObjects(FoundationalArchitecture);
            else
                LoadObjects(FoundationalArchitecture, true);
        }

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
