using UnityEngine;
using UnityEngine.UI;

namespace BrireLor
{
    /// <summary>
    /// Shows the text of the book the player chose to read.
    /// </summary>
    public class ReadMenuManager : MonoBehaviour
    {
        public int SelectedBookID;
        public GameObject ReadMenu;
        public Text BookText;
        public InventoryManager InventoryManager;

        /// <summary>
        /// Switches the read menu on with the description of the item SelectedBookID names.
        /// </summary>
        public void Open()
        {
            ReadMenu.active = true;
            BookText.text = InventoryManager.GetItemByID(SelectedBookID).GetComponent<InventoryItem>().Description;
        }
    }
}
