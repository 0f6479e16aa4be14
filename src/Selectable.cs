/*
 * A world object the player can interact with. When Activate gets a manager, a plain pickup adds
 * ItemAmount of ItemID to the inventory and destroys itself, while an object with a Container
 * opens the transfer menu on it. Without a manager it raises OnInteract instead.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BrireLor
{
    public class Selectable : MonoBehaviour
    {
        public string Name = "Selectable";
        public bool Danger;
        public string Interaction = "Interact with";

        public int ItemID;
        public int ItemAmount;
        public Sprite Icon;

        public UnityEvent OnInteract;

        public InventoryManager InventoryManager;
        public Container Container;

        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void Activate(InventoryManager inventory)
        {
            // The manager passed in is stored and replaces any earlier one, so a null argument
            // sends the call to OnInteract.
            InventoryManager = inventory;
            if (InventoryManager != null)
            {
                if (Container == null)
                {
                    // The pickup goes through the manager's shared selection fields, which AddItem
                    // reads.
                    InventoryManager.SelectedItemID = ItemID;
                    InventoryManager.SelectedAmount = ItemAmount;
                    InventoryManager.AddItem();
                    GameObject.Destroy(gameObject);
                }
                else
                {
                    InventoryManager.OpenTransferMenu(Container);
                }
            }
            else if (OnInteract != null)
            {
                OnInteract.Invoke();
            }
        }
    }
}
