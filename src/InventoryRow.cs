using UnityEngine;
using UnityEngine.UI;

namespace BrireLor
{
    /// <summary>
    /// One on-screen inventory row; clicking it activates the item it shows.
    /// </summary>
    public class InventoryRow : MonoBehaviour
    {
        public InventoryManager InventoryManager;
        public int ItemID;
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// Activates one of the item the row shows.
        /// </summary>
        public void Activate()
        {
            InventoryManager.SelectedItemID = ItemID;
            InventoryManager.SelectedAmount = 1;
            InventoryManager.ActivateItem();
        }
    }
}
