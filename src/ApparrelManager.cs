using UnityEngine;

namespace BrireLor
{
    public class ApparrelManager : MonoBehaviour
    {
        public string UnderpantsKey;

        public GameObject Wardrobe;
        public int[] CurrentlyActiveIDs;
        public InventoryManager InventoryManager;

        // Start is called before the first frame update
        void Start()
        {
            UpdateApparrel();
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// Every wardrobe child is switched off first, then only worn items with a matching
        /// WardrobeKey are switched back on.
        /// </summary>
        public void UpdateApparrel()
        {
            bool hasBelt = true;

            //Default everything to nonactive so we start with nothing on.
            for (int i = 0; i < Wardrobe.transform.childCount; i++)
            {
                Wardrobe.transform.GetChild(i).gameObject.active = false;
            }

            //Reactivate based upon current stats.
            foreach (int apparrel in CurrentlyActiveIDs)
            {
                GameObject g = InventoryManager.GetItemByID(apparrel);

                if (g != null)
                { 
                    if (g.GetComponent<InventoryItem>())
                    {
                        InventoryItem item = g.GetComponent<InventoryItem>();
                        Transform t = Wardrobe.transform.Find(item.WardrobeKey);

                        if (t != null && t.gameObject.active == false)
                            t.gameObject.active = item.Using;

                        // hasBelt is true when no belt is worn, and only then are underpants
                        // shown.
                        if (item.AparrelSlot == AparrelSlot.Belt && item.Using)
                        {
                            hasBelt = false;
                        }
                    }
                }
            }

            // Settled once, after every worn item is on. An empty key, or one no wardrobe child
            // has, leaves the wardrobe as it is.
            Transform underpants = UnderpantsKey.Length > 0 ? Wardrobe.transform.Find(UnderpantsKey) : null;
            if (underpants != null)
                underpants.gameObject.active = hasBelt;
        }
    }
}
