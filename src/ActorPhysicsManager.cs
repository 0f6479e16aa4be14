/*
 * Turns outside pushes and pulls into a stagger, a switch to physics or an impulse on the actor's
 * main rigidbody, depending on their strength. Update copies the Ragdolling flag every frame onto
 * the ragdoll limbs and the main body, so one of the two is simulated while the other is held
 * kinematic. Contact with objects carrying a Ramp component sets a flag on the actor motor.
 */
using UnityEngine;

namespace BrireLor {
	public class ActorPhysicsManager : MonoBehaviour {




		/// <summary>
		/// Both thresholds are strict: a magnitude of 20 staggers only, 35 staggers and turns
		/// physics on, and exactly 10 does neither.
		/// </summary>
		float staggerForceMagnitudeThreshold = 10;
		float ragdollForceMagnitudeThreshold = 30;

		public Rigidbody[] ragdollBodies = new Rigidbody[13];
		public Collider[] ragdollColliders = new Collider[13];
		public CharacterJoint[] ragdollJoints = new CharacterJoint[13];

		public ActorMotor ActorMotor;
		public Rigidbody RigidBody;
		public CapsuleCollider Collider;
		public Hand[] Hands;
		public Foot[] Feet;

		public bool PhysicsEnabled;

		public bool Ragdolling;
		public bool Falling;
		float coyoteTime = .3f;
		float coyoteTimer = 0;
		float gravityStrength = .4f;

		public float YOffset = 0;

		string leftFootPath = "BoneRoot/Base HumanPelvis/Base HumanLThigh1/Base Human LThigh2/Base HumanLCalf/Base HumanLFoot/LeftFoot";
		string rightFootPath = "BoneRoot/Base HumanPelvis/Base HumanRThigh1/Base Human RThigh2/Base HumanRCalf/Base HumanRFoot/RightFoot";
		string leftFootName = "LeftFoot";
		string rightFootName = "RightFoot";

		public void GetPulled(Vector3 sublocation, Vector3 direction, float magnitude) {
			// A pull is a push in the opposite direction, checked against the same thresholds.
			GetPushed(sublocation, -direction, magnitude);
		}
		public void GetPushed(Vector3 sublocation, Vector3 direction, float magnitude) {
			if (magnitude > staggerForceMagnitudeThreshold) {
				ActorMotor.Stats.Staggered = true;
			}
			if (magnitude > ragdollForceMagnitudeThreshold) {
				PhysicsEnabled = true;
			}
			if (PhysicsEnabled) {
				// The push is applied at once, as an impulse, whatever the frame rate. Nothing is
				// applied unless physics was already on or this push enabled it.
				RigidBody.AddForceAtPosition(direction * magnitude, sublocation, ForceMode.Impulse);
			}
			
		}

		public void StartFalling(bool autoOrient = false) {
			Falling = true;
			PhysicsEnabled = true;
			Ragdolling = autoOrient;
		}

		void OnCollisionEnter(Collision collision) {
			if (collision.gameObject.GetComponent<Ramp>() != null) {
				ActorMotor.BodyCollidingWithRamp = true;
			}
		}

		void OnCollisionExit(Collision collision) {
			if (collision.gameObject.GetComponent<Ramp>() != null) {
				ActorMotor.BodyCollidingWithRamp = false;
			}
		}
		void Start() {
		}

		void Update() {
			// Because this runs every frame, a change to Ragdolling takes effect on the next
			// Update. Every slot of the three arrays must hold a component, since each entry is
			// dereferenced.
			foreach (Rigidbody r in ragdollBodies) {
				r.isKinematic = !Ragdolling;
				r.useGravity = Ragdolling;	
			}
			foreach (Collider c in ragdollColliders) {
				c.enabled = Ragdolling;
			}
			foreach (CharacterJoint j in ragdollJoints) {
				j.massScale = Ragdolling ? 1 : .00001f;
			}
			// The main capsule body does the opposite: it is kinematic and gravity-free while
			// ragdolling, and otherwise simulated with gravity and with rotation frozen so it
			// stays upright.
			RigidBody.isKinematic = Ragdolling;
			RigidBody.constraints = Ragdolling ? RigidbodyConstraints.None : RigidbodyConstraints.FreezeRotation;
			RigidBody.useGravity = !Ragdolling;
		}
	}
}
