/*
 * Each frame casts a ray from the player tracker's position along this object's down direction, up
 * to 100 units, and checks every hit for a LoadingPlate. The plate's name is compared with the
 * stored name for its class: area, locale or region. When they differ, the stored name is replaced
 * and an entering notification is sent, so each change is announced once.
 */
using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// tracks the area, locale and region under the player and announces when one of them changes
    /// </summary>
    public class PlayerLoadingScorer : MonoBehaviour
    {
        public NotificationManager NotificationManager;

        public Transform PlayerTracker;

        public string CurrentArea, CurrentLocale, CurrentRegion;

        void Start()
        {

        }

        void Update()
        {
            // RaycastAll returns every collider along the ray, so overlapping area, locale and
            // region plates are all checked in the same frame.
            foreach (RaycastHit h in Physics.RaycastAll(PlayerTracker.position, -transform.up, 100))
            {
                LoadingPlate l = h.transform.gameObject.GetComponent<LoadingPlate>();
                // Reset for each hit so one plate's change does not trigger a notice for another
                // plate.
                bool notify = false;
                if (l != null)
                {
                    switch (l.LoadClass)
                    {
                        case LoadZoneClassification.Area:
                            if (l.LocationName != CurrentArea)
                            {
                                notify = true;
                                CurrentArea = l.LocationName;
                            }
                            break;
                        case LoadZoneClassification.Locale:
                            if (l.LocationName != CurrentLocale)
                            {
                                notify = true;
                                CurrentLocale = l.LocationName;
                            }
                            break;
                        case LoadZoneClassification.Region:
                            if (l.LocationName != CurrentRegion)
                            {
                                notify = true;
                                CurrentRegion = l.LocationName;
                            }
                            break;
                    }

                    if (notify)
                    {
                        // The message uses this plate's name, whichever of the three classes
                        // changed.
                        NotificationManager.Notify("Now Entering " + l.LocationName, "", false, false);
                    }
                }

            }
        }
    }
}
