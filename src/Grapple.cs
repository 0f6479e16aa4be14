using UnityEngine;

/// <summary>
/// Attach the player to a piece of terrain from a distance and pull themselves toward it. For use as a traversal mechanic or to attack enemies.
/// </summary>
public class Grapple : MonoBehaviour
{

    //Min, Max distance from the camera the start of the grapple line must be to be valid
    public float minDistance = 1f;
    public float maxDistance = 30f;


    //The amount of force used to pull the player toward the attachment and vise versa
    public float pullForce = 20f;

    //The maximum velocity the force can accelerate an object 
    public float MaxPullForce = 25f;

    //The force used to throw the attachment toward the target
    public float PushForce = 30f;



    // The amount of acceleration the player experiences when pulled toward the attachment via <c>pullForce</c>
    public float pullAccel = 20f;


    //Animal controller of the player
    public MalbersAnimations.Controller.MAnimal Player;

    //The current collision attachment instance. Only allows one grapple point at a time.
    private GameObject attachment;

    //The player's camera
    public GameObject Camera;

    //The prefab to use as the attachment model
    public GameObject AttachmentPrefab;
    public GameObject ropeSegment;

    //Width of the player
    public float playerWidth = 0.5f;

    //Height of the player
    public float playerHeight = 1.6f;

    //Vertical distance from the ground the player desires to have
    public float playerHeightBuffer = 0.5f;


    public float breakChainTime = 0.5f;

    //Extra distance beyond maxDistance at which the chain breaks
    public float breakChainDistance = 0.5f;

    //Used to correct rope segment rotation overrides
    public float defaultRopeSegmentOrientation = 90f;

    private Vector3 attachedPoint;
    private Rigidbody attachedObject;
    private MalbersAnimations.Controller.MAnimal attachedCharacter;
    public float RopeSegmentLength;
    private GameObject chain;

    public bool isAttached = false;
    private bool limitingPosition = false;


    private float pullChainInputTiming = 0.5f;
    private float inputPauseTiming = 1f;

    private bool hasPullChainInputSequenceStarted = false;
    private bool inputPaused = false;

    private float timer = 0;

    private bool grappling = false;


    /// <summary>
    /// Returns true once after StartGrapple, consuming the request, otherwise reports whether Fire1
    /// is held, so a held button reads true every frame.
    /// </summary>
    private bool CheckInputDepressedThisFrame() {
        
        if(grappling == true) {
            grappling = false;
            return true;
        } else {
            return Input.GetAxis("Fire1") > 0;
        }
    }

    /// <summary>
    /// Requests a single grapple press for the next Update; later frames fall back to Fire1.
    /// </summary>
    public virtual void StartGrapple() {
        grappling = true;
    }

    /// <summary>
    /// One chain object with a LineRenderer and its material is created here and reused for the
    /// component's lifetime; Update assumes it exists. Shader.Find needs this shader included in
    /// the build or it returns null.
    /// </summary>
    void Start() {
        chain = new GameObject("Chain");
        chain.AddComponent<LineRenderer>();
        chain.GetComponent<LineRenderer>().material = new Material(Shader.Find("Legacy Shaders/Particles/Additive"));
    }

    void Update() {

        // The timer is shared by the input pause, the detach window and the pull sequence, so each
        // path resets it to zero when it starts.
        timer += Time.deltaTime;

        // After an attach, pull or miss, input is ignored until inputPauseTiming (1 second) has
        // passed, so one press cannot attach and pull on the same hold.
        if (inputPaused == true) {
            if (timer < inputPauseTiming) {
                return;
            } else {
                inputPaused = false;
            }
        }

        Transform cameraTransform = Camera.transform;

        // The attachment may be parented to a moving object or character, so the target point
        // follows it every frame.
        if (attachment != null) {
            attachedPoint = attachment.transform.position;
        }

        // Break range is maxDistance plus breakChainDistance; with the defaults, 30 + 0.5 means
        // the hook releases beyond 30.5 units. This check runs only while a hook is attached or out.
        if ((isAttached || attachment != null) && Vector3.Distance(Player.transform.position, attachedPoint) > (maxDistance + breakChainDistance)) {
            //Too far away, release
            if(attachment != null) {
                Destroy(attachment);
                chain.GetComponent<LineRenderer>().SetWidth(0, 0);
            }
            if (ropeSegment != null) {
                Destroy(ropeSegment);
            }

            // Forces added while holding the player back are removed, as they are once back in range.
            if (limitingPosition) {
                Player.Force_Remove(0);
                if (attachedCharacter != null) {
                    attachedCharacter.Force_Remove(0);
                }
                limitingPosition = false;
            }
            
            isAttached = false;
            hasPullChainInputSequenceStarted = false;
            attachedObject = null;
            attachedCharacter = null;
            return;
        }

        if (isAttached == true) {

            // Between maxDistance and the break range the player is held back rather than
            // released.
            if (Vector3.Distance(Player.transform.position, attachedPoint) > maxDistance) {

                //Player out of range, Limit to max distance
                var attachmentPosition = attachedPoint - cameraTransform.position;

                // Unit vector from the camera toward the attachment, used for both the pull and
                // the opposite push.
                Vector3 forceDirection = attachmentPosition / attachmentPosition.magnitude;

                // Impose the resistance force in the direction of attachment while the player moves faster than MaxPullForce
                if ((Player.GetComponent<Rigidbody>().velocity.x > MaxPullForce)
                    || (Player.GetComponent<Rigidbody>().velocity.x < -MaxPullForce)
                    || (Player.GetComponent<Rigidbody>().velocity.y > MaxPullForce)
                    || (Player.GetComponent<Rigidbody>().velocity.y < -MaxPullForce)
                    ) {
                    //Apply smaller portion of total force
                    Player.Force_Add(forceDirection, Vector3.Distance(Player.transform.position, attachedPoint), (pullForce * 0.05f), false, true);
                }

                // The opposing force on a hit rigidbody is 5% of pullForce scaled by the current
                // distance, applied only while it exceeds MaxPullForce on x or y.
                if (attachedObject != null
                    && ((attachedObject.velocity.x > MaxPullForce)
                    || (attachedObject.velocity.x < -MaxPullForce)
                    || (attachedObject.velocity.y > MaxPullForce)
                    || (attachedObject.velocity.y < -MaxPullForce)
                    )) {
                    //Force object in the opposite direction if hit was made a moving object. Apply smaller portion of total force
                    attachedObject.AddForce(-forceDirection * Vector3.Distance(Player.transform.position, attachedPoint) * pullForce * 0.05f);
                }

                if (attachedCharacter != null && (
                     (attachedCharacter.GetComponent<Rigidbody>().velocity.x > MaxPullForce)
                     || (attachedCharacter.GetComponentInParent<Rigidbody>().velocity.x < -MaxPullForce)
                     || (attachedCharacter.GetComponentInParent<Rigidbody>().velocity.y > MaxPullForce)
                     || (attachedCharacter.GetComponentInParent<Rigidbody>().velocity.y < -MaxPullForce)
                     )) {
                    //Force other character in the opposite direction. Apply smaller portion of total force
                    attachedCharacter.Force_Add(-forceDirection, Vector3.Distance(Player.transform.position, attachedPoint), (pullForce * 0.05f), false, true);
                }

                // Marks that forces were added so they can be cleared once the player is back
                // inside range.
                limitingPosition = true;
            }

            // Once back within maxDistance the held-back forces are removed and a hooked rigidbody
            // is stopped dead.
            if (limitingPosition && (Vector3.Distance(Player.transform.position, attachedPoint) < maxDistance)) {

                Debug.Log("Removing force");

                Player.Force_Remove(0);

                if(attachedObject != null) {
                    attachedObject.velocity = new Vector3(0,0,0);
                }

                if(attachedCharacter != null) {
                    attachedCharacter.Force_Remove(0);
                }

                limitingPosition = false;
            }

            //Handle visual representation
            var chainRenderer = chain.GetComponent<LineRenderer>();
            chainRenderer.SetColors(Color.blue, Color.blue);
            chainRenderer.SetWidth(1, 1);
            chainRenderer.SetPosition(0, Player.transform.position);
            chainRenderer.SetPosition(1, attachedPoint);

            
            if(ropeSegment != null)
            {
                // The rope segment sits halfway between the camera and the hook and is scaled
                // along y to half the player-to-hook length.
                ropeSegment.transform.position = (attachedPoint + cameraTransform.position) / 2;
                var attachmentPosition = attachedPoint - cameraTransform.position;
                Vector3 forceDirection = attachmentPosition / attachmentPosition.magnitude;
                // The segment's length runs along its y axis, turned onto the hook's direction.
                ropeSegment.transform.rotation = Quaternion.LookRotation(forceDirection) * Quaternion.Euler(defaultRopeSegmentOrientation, 0, 0);
                float ropeLength = Vector3.Distance(attachedPoint, Player.transform.position);
                ropeSegment.transform.localScale = new Vector3(0.1f, ropeLength / 2, 0.1f);
            }


            // Releasing Fire1 while attached opens a window of pullChainInputTiming (0.5 s):
            // pressing again inside it pulls, otherwise the hook detaches.
            if (hasPullChainInputSequenceStarted == true) {
                //Handle input while attached
                if (timer > pullChainInputTiming) {
                    //Handle PullChainInputSequence
                    Debug.Log("Detaching");
                    isAttached = false;
                    inputPaused = true;
                    timer = 0;
                    hasPullChainInputSequenceStarted = false;
                    attachedObject = null;
                    attachedCharacter = null;
                    // The attachment is unparented before it is destroyed, and the chain hidden.
                    attachment.transform.parent = null;
                    chain.GetComponent<LineRenderer>().SetWidth(0, 0);
                    Destroy(ropeSegment);
                    Destroy(attachment);
                } else if (CheckInputDepressedThisFrame()) {
                    Debug.Log("Pulling");
                    
                    var attachmentPosition = attachedPoint - cameraTransform.position;
                    Vector3 forceDirection = attachmentPosition / attachmentPosition.magnitude;
                    bool setForce = true;
                    
                    // A hooked object or character is pulled toward the player instead, and the
                    // player only moves when nothing movable was hit.
                    if (attachedObject != null) {
                        attachedObject.AddForce(-forceDirection * pullForce);
                        setForce = false;
                    }

                    if (attachedCharacter != null) {
                        attachedCharacter.Force_Add(-forceDirection, pullForce, pullAccel, false, true);
                        setForce = false;
                    }

                    if (setForce == true) {
                        Player.Force_Add(forceDirection, pullForce, pullAccel, false, true);
                    }
                    
                    // Resetting the point to the origin means the range check next frame measures
                    // against world zero.
                    attachedPoint = new Vector3(0, 0, 0);
                    inputPaused = true;
                    timer = 0;
                    hasPullChainInputSequenceStarted = false;

                }
            } else if (!CheckInputDepressedThisFrame()) {
                Debug.Log("Starting Dettachment");
                //Start PullChainInputSequence
                hasPullChainInputSequenceStarted = true;
                timer = 0;
            }
        } else {
            // While the hook is thrown but not yet attached, a collision reported by
            // GrappleAttachment makes it stick.
            if(attachment != null) {
                //if contacting normal terrain, stuck
                if (attachment.GetComponent<GrappleAttachment>().CollisionStuck == true) {
                    inputPaused = false;
                    isAttached = true;
                }

                //Hook is out of range, delete it
                if (Vector3.Distance(Player.transform.position, attachment.transform.position) > Player.GetComponent<Grapple>().maxDistance) {
                    timer = 0;
                    Destroy(attachment);
                    inputPaused = false;
                    isAttached = false;
                    return;
                }
            }

            //isAttached is false, Handle targeting and attach
            if (CheckInputDepressedThisFrame()) {
                //Button down
                if (Physics.Raycast(cameraTransform.position + (transform.forward * minDistance), cameraTransform.forward, out var hit)) {
                    // Hits at maxDistance or farther count as a miss and do not pause input.
                    if (Vector3.Distance(Player.transform.position, hit.point) < maxDistance) {
                        Debug.Log("Attaching");
                        attachedPoint = hit.point;
                        isAttached = true;
                        inputPaused = true;
                        timer = 0;
                        hasPullChainInputSequenceStarted = false;
                        if(hit.transform != null && hit.transform.gameObject != null)
                        {
                            if (hit.transform.gameObject.GetComponent<Rigidbody>() != null) {
                                attachedObject = hit.transform.gameObject.GetComponent<Rigidbody>();
                            } else if (hit.transform.gameObject.GetComponentInChildren<Rigidbody>() != null) {
                                attachedObject = hit.transform.gameObject.GetComponentInChildren<Rigidbody>();
                            }

                            // A character found in the children replaces one found on the hit
                            // object itself.
                            if (hit.transform.gameObject.GetComponent<MalbersAnimations.Controller.MAnimal>() != null) {
                                attachedCharacter = hit.transform.gameObject.GetComponent<MalbersAnimations.Controller.MAnimal>();
                            }
                            if (hit.transform.gameObject.GetComponentInChildren<MalbersAnimations.Controller.MAnimal>() != null) {
                                attachedCharacter = hit.transform.gameObject.GetComponentInChildren<MalbersAnimations.Controller.MAnimal>();
                            }
                        }

                        if (attachment == null) {
                            attachment = Instantiate(AttachmentPrefab);
                        }
                        timer = 0;
                        inputPaused = true;
                        hasPullChainInputSequenceStarted = false;
                        attachment.transform.localScale = new Vector3(
                                        1.25f * 5,
                                        1.25f * 5,
                                        1.25f * 5 * 3);

                        var attachmentPosition = attachedPoint - cameraTransform.position;
                        Vector3 forceDirection = attachmentPosition / attachmentPosition.magnitude;

                        // This launch position and force are overwritten at once by the move to
                        // the hit point.
                        attachment.transform.position = Player.transform.position + (Quaternion.AngleAxis(forceDirection.x, Vector3.right) * transform.forward);
                        attachment.GetComponent<Rigidbody>().AddForce(forceDirection * PushForce);

                        attachment.transform.position = hit.point;
                        attachment.transform.rotation = Quaternion.Euler(cameraTransform.eulerAngles.x, gameObject.transform.eulerAngles.y, 0);

                        // Parenting makes the hook follow what it hit; a character takes
                        // precedence over a rigidbody.
                        if(attachedObject != null) {
                            attachment.transform.parent = attachedObject.transform;
                        }
                        if(attachedCharacter != null) {
                            attachment.transform.parent = attachedCharacter.transform;
                        }
                    } else {
                        Debug.Log("Missing / Too Far");
                    }
                } else {
                    Debug.Log("Missing");
                    inputPaused = true;
                    timer = 0;
                    hasPullChainInputSequenceStarted = false;
                }
            }
        }
    }

}
