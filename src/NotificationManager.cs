using UnityEngine;

namespace BrireLor
{
    public class NotificationManager : MonoBehaviour
    {
        public HUDManager hudManager;

        /// <summary>
        /// Sets the small notification text and shows its panel, or for a big notification its title
        /// and subtitle and its panel. With debug set, nothing happens.
        /// </summary>
        public void Notify(string notificationText, string subtext = "", bool bigNotification = false, bool debug = false)
        {
            if (!debug)
            {
                if (bigNotification)
                {
                    hudManager.BigNotificationTitle = notificationText;
                    hudManager.BigNotificationSubtitle = subtext;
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
