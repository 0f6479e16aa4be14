/*
 * Each frame casts a ray from the active camera along its forward direction. On a hit within
 * TightSelectorMaxDistance, it looks for an enabled Selectable on the hit object, its children or
 * its first three ancestors. A found target becomes Target, and its interaction, name, icon and
 * danger colour fill the selector text and icon. Any other outcome clears Target, empties the text
 * and shows DefaultIcon. InteractInputNewState, set from outside, activates the target with the
 * inventory.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrireLor {
    public class Selector : MonoBehaviour {

        public float TightSelectorMaxDistance = 2;
        public Selectable Target;
        public InventoryManager Inventory;
        public Text TightSelectorText;
        public Image TightSelectorIcon;
        public Text LooseSelectorText;
        public Image LooseSelectorIcon;
       
        public GameObject LooseSelector;
        public PlayerCameraManager CameraManager;
        public Sprite DefaultIcon;

        public Color DangerColor = Color.red;
        public Color DefaultColor = Color.white;

        public bool InteractInputNewState = false;
        bool interacting = false;

        void Start() {
           
        }

        void Update() {
           

            GameObject sourceCamera = CameraManager.ActiveCamera;

            RaycastHit hit;

            // The ray has no length limit, so only the nearest collider matters: a non-selectable
            // object in front hides anything behind it.
            if (Physics.Raycast(sourceCamera.transform.position, sourceCamera.transform.forward, out hit)) {
                // Distance is measured from the camera to the hit point and must be strictly under
                // the limit, which is 2 units by default.
                if (Vector3.Distance(sourceCamera.transform.position, hit.point) < TightSelectorMaxDistance) {
                    // The search order is hit object, its children, its parent, grandparent and
                    // great-grandparent, and the first match wins. Each deeper step needs every
                    // link above it to exist.
                    Selectable newTarget = hit.transform.gameObject.GetComponent<Selectable>();
                    if (newTarget == null) {
                        newTarget = hit.transform.gameObject.GetComponentInChildren<Selectable>();
                    }
                    if (newTarget == null && hit.transform.parent != null) {
                        newTarget = hit.transform.parent.gameObject.GetComponent<Selectable>();
                    }
                    if (newTarget == null && hit.transform.parent != null) {
                        newTarget = hit.transform.parent.gameObject.GetComponent<Selectable>();
                    }
                    if (newTarget == null && hit.transform.parent != null && hit.transform.parent.parent != null) {
                        newTarget = hit.transform.parent.parent.gameObject.GetComponent<Selectable>();
                    }
                    if (newTarget == null && hit.transform.parent != null && hit.transform.parent.parent != null && hit.transform.parent.parent.parent != null) {
                        newTarget = hit.transform.parent.parent.parent.gameObject.GetComponent<Selectable>();
                    }
                    // A disabled Selectable is treated as no target.
                    if (newTarget != null && newTarget.enabled) {
                        Target = newTarget;
                        TightSelectorText.text = newTarget.Interaction + " " + newTarget.Name;
                        TightSelectorIcon.sprite = newTarget.Icon;
                        if (newTarget.Danger) {
                            TightSelectorText.color = DangerColor;
                        } else {
                            TightSelectorText.color = DefaultColor;
                            
                        }
                        // interacting latches so that one unbroken true stretch of
                        // InteractInputNewState activates the target once. It is cleared only on a
                        // frame with a target in view and the flag false.
                        if (InteractInputNewState) {
                            if(!interacting) {
                                interacting = true;
                                newTarget.Activate(Inventory);
                            }
                        } else {
                            interacting = false;
                        }
                    } else {
                        Target = null;
                        TightSelectorText.text = "";
                        TightSelectorIcon.sprite = DefaultIcon;
                        
                    }
                } else {
                    Target = null;
                    TightSelectorText.text = "";
                    TightSelectorIcon.sprite = DefaultIcon;
                    
                }
            } else {
                Target = null;
                TightSelectorText.text = "";
                TightSelectorIcon.sprite = DefaultIcon;
            }
        }
    }
}
