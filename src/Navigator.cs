using UnityEngine;
using UnityEngine.Events;

namespace BrireLor
{
    /// <summary>
    /// Given its own physical attributes, Navigator will get an NPC to a target position using a heading list of nodes in space.
    /// NOTE: Nothing confusing happens - we strictly avoid "move" functions that try to do everything at once.
    /// </summary>
    public class Navigator : MonoBehaviour
    {
        public Vector3 CurrentWayPointPosition;
        /// <summary>
        /// When this is null, the current waypoint is treated as the final checkpoint.
        /// </summary>
        public Vector3? NextWayPointPosition;
        public ActorMotor Motor; //Master class to write inputs to, given to us by the dev through ActorStatistics.
        public UnityEvent OnDestinationReached;
        public UnityEvent RequestNewDestination;
        public ThreatAwareness Awareness;

        //Private calculation settings, like distances defined in Awareness and speed settings defined in Motor.
        private float walkMagnitude = 0.5f; //In percent.
        private float runMagnitude = 1.0f; //In percent.
        private float sprintMagnitude = 1.5f; //In percent.

        /// <summary>
        /// A signed step count that sets how far the obstacle turn goes, at 20 degrees per step.
        /// </summary>
        private int rotationIterations = 0;
        private int rotationIterationDegrees = 20;
        private float rotationTimer = 0.0f;
        /// <summary>
        /// The Lerp factor is timer * 0.01, so a full turn is reached only after about 100 seconds
        /// of accumulated time.
        /// </summary>
        private float rotationSpeed = 0.01f;
        /// <summary>
        /// While this is set, the waypoint-facing rotation is skipped so the obstacle turn is not
        /// fought.
        /// </summary>
        private bool turning = false;

        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
        }
        
        /// <summary>
        /// Uses current waypoint and next waypoint to navigate. Is very similar to PathFollower, which could be used as a
        /// component with a separate set of waypoints in a heading script.
        /// </summary>
        /// <param name="run">Should the AI run?</param>
        /// <param name="sprint">Should the AI boost their run? (Stamina permitting)</param>
        public void MoveToWayPoint(bool run = false, bool sprint = false)
        {
            //Evasion has been triggered - update local closest waypoint.
            //Break up steps:
            //1) Against way point - stop and call for a new way point.
            //2) Close to way point - just walk.
            //3) Far from waypoint - run.
            //Remove checks from all conditions to save performance (only perform checks when no condition has been met).

            if (Vector3.Distance(CurrentWayPointPosition, gameObject.transform.position) > Awareness.MaxNearDistance)
            {
                //We are definately not standing on the waypoint. Close to it, just walk.
                float newMagnitude = walkMagnitude;
                if (Vector3.Distance(CurrentWayPointPosition, gameObject.transform.position) > Awareness.MaxMediumDistance)
                {
                    //We are definitely far away from the waypoint.
                    if (run)
                    {
                        newMagnitude = runMagnitude;
                    }

                    if (sprint)
                    {
                        newMagnitude = sprintMagnitude;
                    }
                }

                Motor.Run(newMagnitude);

                //Check the distance, and potentially reroute.
                //For now, code it that a refresh of the way points is called if arrival at the way point is not
                //within a given threshold. As of now, move is only called on update, so it won't be a problem checking things every frame.

                //Set up a rotation towards the way point.
                if (turning == false)
                {
                    Motor.RotateToDirection(Quaternion.Lerp(gameObject.transform.rotation,Quaternion.LookRotation(CurrentWayPointPosition - gameObject.transform.position), (rotationTimer * rotationSpeed)).eulerAngles, true);
                    rotationTimer += Time.deltaTime;
                }

                //Check for obstacles ahead and in the way, as far as the medium distance. If so, start rerouting.
                if (Physics.Linecast(gameObject.transform.position, gameObject.transform.position + gameObject.transform.forward * Awareness.MaxMediumDistance, out RaycastHit hit))
                {
                    if (Vector3.Distance(gameObject.transform.position, hit.transform.position) < Awareness.MaxNearDistance)
                    {
                        turning = true;
                        Motor.RotateToDirection(Quaternion.Lerp(gameObject.transform.rotation,Quaternion.Euler(new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y + (rotationIterationDegrees * rotationIterations),gameObject.transform.eulerAngles.z)), (rotationTimer * rotationSpeed)).eulerAngles, true);
                        rotationTimer += Time.deltaTime;

                        // From zero or a negative count the step grows more negative, and from a
                        // positive count it grows more positive, so the turn keeps widening in one
                        // direction.
                        rotationIterations += (rotationIterations > 0) ? 1 : -1;
                    }
                    else
                    {
                        turning = false; //Way is clear. We do not need to turn; the turn toward the way point goes on.
                        
                        if (Vector3.Distance(gameObject.transform.position, hit.transform.position) < Awareness.MaxMediumDistance)
                        {
                            turning = true;
                            // An obstacle between near and medium range flips the turn to the
                            // opposite side.
                            rotationIterations = -rotationIterations;
                        }
                    }
                }
                else
                {
                    // The way ahead is clear, so the next obstacle's turn starts again from 0 steps.
                    turning = false;
                    rotationIterations = 0;
                }
            }
            else
            {
                // The timer is reset so the next waypoint's turn starts from a Lerp factor of 0.
                turning = false;
                rotationTimer = 0.0f;
                
                //We are at the way point, so stop.
                Motor.Stop();
                if (NextWayPointPosition.HasValue)
                {
                    // Advancing here means the next call steers toward the new point.
                    CurrentWayPointPosition = NextWayPointPosition.Value;
                    NextWayPointPosition = null; //Clear the optional data (will be overridden on next route pick).
                    
                    //Break from routing, commence with new route.
                }
                else
                {
                    //We are at our FINAL way point (a checkpoint). Perform checkpoint-related actions.
                    if (OnDestinationReached != null)
                    {
                        OnDestinationReached.Invoke();
                    }
                    //Since the AI is searching, they need a new destination still. Request it.
                    if (Awareness.HostilityLevel == AIHostility.SearchingHostile)
                    {
                        RequestNewDestination.Invoke();
                    }
                }
            }
        }
    }
}
