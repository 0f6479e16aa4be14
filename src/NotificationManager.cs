using UnityEngine;

namespace BrireLor
{
    public class NotificationManager : MonoBehaviour
    {
        public HUDManager hudManager;

        /// <summary>
        /// Sets the small notification text and shows its panel. A big notification only requests
        /// its group, and the text and subtext are not stored. With debug set, nothing happens.
        /// </summary>
        public void Notify(string notificationText, string subtext = "", bool bigNotification = false, bool debug = false)
        {
            if (!debug)
            {
                if (bigNotification)
                {
                    hudManager.DisplayUIGroup(HUDGroup.BigNotificationArea);
                }
                else
                {
                    hudManager.Notification = notificationText;
                    hudManager.DisplayUIGroup(HUDGroup.NotificationArea);
                }
            }
        }

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
