/*
 * Moves an actor and feeds its animator from calls made by other code, while Update keeps the
 * actor's state in step each frame. Each frame Update matches the animator and the Animated flag
 * to Stats.Alive, fires a pending stagger and drains stamina during a sprint. It also handles ramp
 * contact by turning the physics manager off and, when only the body touches, lifting the actor.
 * Run, Strafe, Rotate and RotateToDirection do nothing while UsingStation is set.
 * StartUsingStation must come before StopUsingStation, because the stop reads the station the
 * start stored. The equipment calls pass straight through to EquipmentManager.
 */
using UnityEngine;

namespace BrireLor
{
    public class ActorMotor : MonoBehaviour
    {
        //Variables
        public Animator Animator;
        public ActorPhysicsManager PhysicsManager;
        public EquipmentManager EquipmentManager;
        public ActorStatistics Stats;

        //Animator parameters
        public float BaseSpeed = 1f;
        public string AnimationStaggerField = "Stagger";
        public string AnimationVerticalField = "InputVertical";
        public string AnimationHorizontalField = "InputHorizontal";
        public string AnimationMagnitudeField = "InputMagnitude";
        private float SprintMagnitude = 1.5f;

        public string MountingAnimationIdVariableName = "MountType";
        public string MountingStartVariableName = "MountingStart";
        public string MountingEndVariableName = "MountingEnd";
        public string MountingActiveVariableName = "Mounted";

        //Status
        public bool Swimming = false;
        public bool Sprinting = false;
        public bool Moving = false;
        public bool UsingStation;

        public Station TargetStation;

        //Physics and collisions
        public bool BodyCollidingWithRamp = false;
        public bool FeetCollidingWithRamp = false;
        public float RampAngle = 0;
        public float RampMagnitude = 0;

        //Non-animated movement
        public float NonAnimatedSpeedMult = 0.1f;

        private float currentMoveSpeed = 0;

        //Animated v. non-animated
        public bool Animated = true;

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Animated is overwritten here every frame, so setting it from outside lasts only
            // until the next Update; on death Rotate falls back to turning the transform itself.
            Animator.enabled = Stats.Alive;
            Animated = Stats.Alive;

            if (Stats.Alive)
            {
                // The flag is consumed, so each time Staggered is set the trigger fires exactly
                // once.
                if (Stats.Staggered)
                {
                    Animator.SetTrigger(AnimationStaggerField);
                    Stats.Staggered = false;
                }
                if (Sprinting)
                {
                    // Sprint overrides the magnitude each frame with SprintMagnitude.
                    Animator.SetFloat(AnimationMagnitudeField, SprintMagnitude);
                    // This frame's stamina recovery is spent as well as the sprint cost, so
                    // sprinting drains net SprintCost and recovery is cancelled. The sprint ends
                    // once the stamina left can't pay that step, as ExpendStamina would refuse it.
                    float sprintStep = Stats.StaminaRecoveryRate * Time.deltaTime + Stats.SprintCost;
                    // With a recovery rate of 10, a 0.02 s frame and a sprint cost of 1, the step
                    // is 0.2 + 1 = 1.2, so 1.1 stamina ends the sprint; only StartSprint turns it
                    // back on.
                    if(Stats.Stamina < sprintStep)
                    {
                        Sprinting = false;
                    }
                    else
                    {
                        Stats.ExpendStamina(sprintStep, false);
                    }
                }
            }

            // Feet contact takes precedence and turns physics off with no lift; nothing in this
            // class turns PhysicsEnabled back on.
            if (FeetCollidingWithRamp)
            {
                PhysicsManager.PhysicsEnabled = false;
            }
            else if(BodyCollidingWithRamp)
            {
                PhysicsManager.PhysicsEnabled = false;
                // YOffset is the same height as the lift below: BaseSpeed 1, a 0.02 s frame and
                // RampMagnitude 2 give 0.04 units. Translate works in local space, so the lift
                // follows the actor's own up axis.
                PhysicsManager.YOffset = (Vector3.up * BaseSpeed * Time.deltaTime * RampMagnitude).y;
                transform.Translate(Vector3.up * BaseSpeed * Time.deltaTime * RampMagnitude);
            }
        }

        //Movement standardization
        public void Stop()
        {
            // Only the magnitude parameter is cleared; the vertical and horizontal parameters keep
            // their last values.
            currentMoveSpeed = 0;

            Animator.SetFloat(AnimationMagnitudeField, 0);

            Moving = false;
        }

        /// <summary>
        /// The step is scaled by deltaTime, so callers call this every frame for a speed of value ×
        /// BaseSpeed units per second along local forward. Moving stays true until Stop is called.
        /// </summary>
        public void Run(float value)
        {
            if (!UsingStation)
            {
                Moving = true;

                //Non-animated translation (base)
                transform.Translate(Vector3.forward * value * BaseSpeed * Time.deltaTime);

                //Animation parameters
                if (Animated)
                {
                    Animator.SetFloat(AnimationVerticalField, value);
                    Animator.SetFloat(AnimationMagnitudeField, BaseSpeed);
                }
            }
        }

        public void StartSprint()
        {
            // Any positive stamina starts a sprint, but Update may end it in the same frame if the
            // stamina can't pay one step.
            if (Stats.Stamina > 0)
            {
                Sprinting = true;
            }
        }

        public void Strafe(float value, bool rotateInPlace = false)
        {
            if (!UsingStation)
            {
                Moving = true;

                //Non-animated translation (base)
                if (!rotateInPlace)
                {
                    // -Vector3.left is local right, so a positive value moves right.
                    transform.Translate(-Vector3.left * value * BaseSpeed * Time.deltaTime);
                }

                //Animation parameters
                if (Animated)
                {
                    // When rotating in place, the horizontal parameter is pinned to 1 whatever the
                    // value, and the body is not translated.
                    Animator.SetFloat(AnimationHorizontalField, rotateInPlace?1:value);
                    Animator.SetFloat(AnimationMagnitudeField, BaseSpeed);
                }
            }
        }

        public void Jump()
        {
        }

        public void Crouch()
        {
        }

        public void Rotate(float value)
        {
            if (!UsingStation)
            {
                Moving = true;

                //Animation parameters
                if (Animated)
                {
                    Animator.SetFloat(AnimationHorizontalField, value);
                    Animator.SetFloat(AnimationMagnitudeField, BaseSpeed);
                }
                else
                {
                    // Without animation the body turns about its up axis, at
                    // NonAnimatedSpeedMult of the base speed per second.
                    transform.Rotate(Vector3.up * value * BaseSpeed * NonAnimatedSpeedMult * Time.deltaTime);
                }
            }
        }

        public void RotateToDirection(Vector3 direction, bool onlyHead = true)
        {
            if (!UsingStation)
            {
                // direction.y is taken as a yaw in degrees, not as part of a direction vector; the
                // current x and z angles are kept.
                transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, direction.y, transform.eulerAngles.z));
            }
        }

        /// <summary>
        /// The actor snaps to the anchor's pose. UsingStation then blocks the movement methods
        /// until StopUsingStation is called.
        /// </summary>
        public void StartUsingStation(Station target)
        {
            TargetStation = target;
            UsingStation = true;
            transform.position = target.MountingAnchor.position;
            transform.rotation = target.MountingAnchor.rotation;

            Animator.SetInteger(MountingAnimationIdVariableName, target.MountingAnimationID);
            Animator.SetTrigger(MountingStartVariableName);
            Animator.SetBool(MountingActiveVariableName, true);

            if (target.StartMounting != null) target.StartMounting.Invoke();
        }

        /// <summary>
        /// This acts on TargetStation, not on the argument, so StartUsingStation must have run
        /// first or TargetStation is null.
        /// </summary>
        public void StopUsingStation(Station target)
        {
            UsingStation = false;
            // Mount type 0 is written back when the actor leaves the station.
            Animator.SetInteger(MountingAnimationIdVariableName, 0);
            Animator.SetTrigger(MountingEndVariableName);
            Animator.SetBool(MountingActiveVariableName, false);
            // The rotation is reset to zero in world space, not to the facing the actor had before
            // mounting.
            transform.eulerAngles = new Vector3(0, 0, 0);

            if (TargetStation.EndMounting != null) TargetStation.EndMounting.Invoke();

            TargetStation = null;
        }

        //Equipment - convenience functions
        public void NextLeftEquip()
        {
            // These forwards have no UsingStation or Alive check.
            EquipmentManager.NextLeftEquip();
        }
        public void NextLeftTechnique()
        {
            EquipmentManager.NextLeftTechnique();
        }
        public void NextRightEquip()
        {
            EquipmentManager.NextRightEquip();
        }
        public void NextRightTechnique()
        {
            EquipmentManager.NextRightTechnique();
        }
        public void NextAbilityEquip()
        {
            EquipmentManager.NextAbilityEquip();
        }
        public void NextAbilityTechnique()
        {
            EquipmentManager.NextAbilityTechnique();
        }
        
        public void UseLeft()
        {
            EquipmentManager.UseLeft();
        }

        public void UseAbility()
        {
            EquipmentManager.UseAbility();
        }

        public void UseRight()
        {
            EquipmentManager.UseRight();
        }
    }
}
