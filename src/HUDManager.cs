/*
 * Drives the HUD from public fields that other code sets: each frame, Update copies the
 * notification strings, stat values and equipment labels into their Text and Slider widgets. Seven
 * CanvasGroups share one fade scheme. DisplayUIGroup sets a group to full alpha, stores its hold
 * time and restarts its timer. Update then counts that timer up in seconds, and once the hold has
 * passed it lowers alpha by AlphaStep each frame until alpha reaches 0 and the timer stops. Each
 * group keeps its own timer, hold time and active flag, so the groups fade independently of one
 * another.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrireLor
{
    public class HUDManager : MonoBehaviour
    {
        public Slider HealthBarLR;
        public Slider HealthBarRL;
        public Slider StaminaBarLR;
        public Slider StaminaBarRL;
        public Slider MagicBarLR;
        public Slider MagicBarRL;
        /// <summary>
        /// Copied to both sliders of its pair every frame, so the bars move only through these
        /// fields.
        /// </summary>
        public float HealthDisplayValue = 100;
        public float MagicDisplayValue = 100;
        public float StaminaDisplayValue = 100;

        /// <summary>
        /// The four fields of each group work together: the timer counts seconds since the group
        /// was last shown, the display time is the hold before fading, and the active flag tells
        /// Update to advance them.
        /// </summary>
        public CanvasGroup StatBarUIGroup;
        public float StatBarUIGroupTimer;
        public float StatBarUIGroupDisplayTime;
        public bool StatBarUIGroupTimerActive;

        public CanvasGroup EquipmentAreaUIGroup;
        public float EquipmentAreaUIGroupTimer;
        public float EquipmentAreaUIGroupDisplayTime;
        public bool EquipmentAreaUIGroupTimerActive;

        public CanvasGroup SelectorAreaUIGroup;
        public float SelectorAreaUIGroupTimer;
        public float SelectorAreaUIGroupDisplayTime;
        public bool SelectorAreaUIGroupTimerActive;

        public CanvasGroup NotificationAreaUIGroup;
        public float NotificationAreaUIGroupTimer;
        public float NotificationAreaUIGroupDisplayTime;
        public bool NotificationAreaUIGroupTimerActive;

        public CanvasGroup LeftDirectionalUIGroup;
        public float LeftDirectionalUIGroupTimer;
        public float LeftDirectionalUIGroupDisplayTime;
        public bool LeftDirectionalUIGroupTimerActive;

        public CanvasGroup RightDirectionalUIGroup;
        public float RightDirectionalUIGroupTimer;
        public float RightDirectionalUIGroupDisplayTime;
        public bool RightDirectionalUIGroupTimerActive;

        public CanvasGroup BigNotificationUIGroup;
        public float BigNotificationUIGroupTimer;
        public float BigNotificationUIGroupDisplayTime;
        public bool BigNotificationUIGroupTimerActive;

        /// <summary>
        /// Shown as they are in the equipment labels each frame, until other code overwrites them.
        /// </summary>
        public string LeftHandTechniqueDisplayValue = "Unarmed Jab";
        public string LeftHandEquipDisplayValue = "Left Hand";
        public string AbilityTechniqueDisplayValue = "High Kick";
        public string AbilityEquipDisplayValue = "No Equipment";
        public string RightHandTechniqueDisplayValue = "Unarmed Jab";
        public string RightHandEquipDisplayValue = "Right Hand";

        public Text NotificationHUD;
        public Text BigNotificationHeaderHUD;
        public Text BigNotificationSubheaderHUD;

        public Text LeftHandTechniqueHUD;
        public Text LeftHandEquipHUD;
        public Text AbilityTechniqueHUD;
        public Text AbilityEquipHUD;
        public Text RightHandTechniqueHUD;
        public Text RightHandEquipHUD;

        public string BigNotificationTitle = "";
        public string BigNotificationSubtitle = "";
        public string Notification = "";

        /// <summary>
        /// Subtracted from a fading group's alpha once per frame, not per second. At 0.05, a fade
        /// from 1 takes about 20 frames, so its length in seconds depends on the frame rate.
        /// </summary>
        public float AlphaStep = .05f;
        public float DefaultDisplayTime = 2;

        /// <summary>
        /// Shows a group at full alpha and restarts its timer.
        /// </summary>
        public void DisplayUIGroup(HUDGroup uiGroup, float displayTime = 2)
        {

            // Resetting the timer to 0 restarts the hold, so showing a group again mid-fade brings
            // it back to full alpha and gives it another displayTime seconds.
            // NotificationManager.Notify passes no time, so its panels hold for the default 2.
            switch (uiGroup)
            {
                case HUDGroup.StatBarArea:
                    StatBarUIGroup.alpha = 1;
                    StatBarUIGroupTimerActive = true;
                    StatBarUIGroupDisplayTime = displayTime;
                    StatBarUIGroupTimer = 0;
                    break;
                case HUDGroup.EquipmentArea:
                    EquipmentAreaUIGroup.alpha = 1;
                    EquipmentAreaUIGroupTimerActive = true;
                    EquipmentAreaUIGroupDisplayTime = displayTime;
                    EquipmentAreaUIGroupTimer = 0;
                    break;

                case HUDGroup.SelectorArea:
                    SelectorAreaUIGroup.alpha = 1;
                    SelectorAreaUIGroupTimerActive = true;
                    SelectorAreaUIGroupDisplayTime = displayTime;
                    SelectorAreaUIGroupTimer = 0;
                    break;
                case HUDGroup.NotificationArea:
                    NotificationAreaUIGroup.alpha = 1;
                    NotificationAreaUIGroupTimerActive = true;
                    NotificationAreaUIGroupDisplayTime = displayTime;
                    NotificationAreaUIGroupTimer = 0;
                    break;
                case HUDGroup.LeftDirectionalArea:
                    LeftDirectionalUIGroup.alpha = 1;
                    LeftDirectionalUIGroupTimerActive = true;
                    LeftDirectionalUIGroupDisplayTime = displayTime;
                    LeftDirectionalUIGroupTimer = 0;
                    break;
                case HUDGroup.RightDirectionalArea:
                    RightDirectionalUIGroup.alpha = 1;
                    RightDirectionalUIGroupTimerActive = true;
                    RightDirectionalUIGroupDisplayTime = displayTime;
                    RightDirectionalUIGroupTimer = 0;
                    break;
                case HUDGroup.BigNotificationArea:
                    BigNotificationUIGroup.alpha = 1;
                    BigNotificationUIGroupTimerActive = true;
                    BigNotificationUIGroupDisplayTime = displayTime;
                    BigNotificationUIGroupTimer = 0;
                    break;
            }
        }

        void Start()
        {

        }

        void Update()
        {
            // Text and values are pushed every frame whether or not their group is visible, so a
            // change made while a group is faded out is already in place the next time it is
            // shown.
            NotificationHUD.text = Notification;
            BigNotificationHeaderHUD.text = BigNotificationTitle;
            BigNotificationSubheaderHUD.text = BigNotificationSubtitle;

            HealthBarLR.value = HealthDisplayValue;
            HealthBarRL.value = HealthDisplayValue;
            StaminaBarLR.value = StaminaDisplayValue;
            StaminaBarRL.value = StaminaDisplayValue;
            MagicBarLR.value = MagicDisplayValue;
            MagicBarRL.value = MagicDisplayValue;

            LeftHandTechniqueHUD.text = LeftHandTechniqueDisplayValue;
            LeftHandEquipHUD.text = LeftHandEquipDisplayValue;
            AbilityTechniqueHUD.text = AbilityTechniqueDisplayValue;
            AbilityEquipHUD.text = AbilityEquipDisplayValue;
            RightHandTechniqueHUD.text = RightHandTechniqueDisplayValue;
            RightHandEquipHUD.text = RightHandEquipDisplayValue;

            // With a hold of 2 at 60 frames per second, about 120 frames pass at full alpha. Then
            // about 20 steps of 0.05 bring alpha to 0, and the next frame finds it not above 0 and
            // stops the timer.
            if (StatBarUIGroupTimerActive)
            {
                StatBarUIGroupTimer += Time.deltaTime;
                if (StatBarUIGroupTimer > StatBarUIGroupDisplayTime)
                {
                    // The timer keeps growing during the fade; only alpha reaching 0 or below ends
                    // it.
                    if (StatBarUIGroup.alpha > 0)
                    {
                        StatBarUIGroup.alpha -= AlphaStep;
                    }
                    else
                    {
                        // Once stopped, the group stays at its last alpha until DisplayUIGroup is
                        // called again.
                        StatBarUIGroupTimerActive = false;
                    }
                }
            }
            // The same hold-then-fade cycle as the stat bars, driven by the equipment area's own
            // timer and flags.
            if (EquipmentAreaUIGroupTimerActive)
            {
                EquipmentAreaUIGroupTimer += Time.deltaTime;
                if (EquipmentAreaUIGroupTimer > EquipmentAreaUIGroupDisplayTime)
                {
                    if (EquipmentAreaUIGroup.alpha > 0)
                    {
                        EquipmentAreaUIGroup.alpha -= AlphaStep;
                    }
                    else
                    {
                        EquipmentAreaUIGroupTimerActive = false;
                    }
                }
            }

            // Selector area cycle; it fades at the same rate as every other group, because they
            // all share AlphaStep.
            if (SelectorAreaUIGroupTimerActive)
            {
                SelectorAreaUIGroupTimer += Time.deltaTime;
                if (SelectorAreaUIGroupTimer > SelectorAreaUIGroupDisplayTime)
                {
                    if (SelectorAreaUIGroup.alpha > 0)
                    {
                        SelectorAreaUIGroup.alpha -= AlphaStep;
                    }
                    else
                    {
                        SelectorAreaUIGroupTimerActive = false;
                    }
                }
            }

            // This is the panel Notify shows for small notifications; its text stays in
            // Notification after the panel fades.
            if (NotificationAreaUIGroupTimerActive)
            {
                NotificationAreaUIGroupTimer += Time.deltaTime;
                if (NotificationAreaUIGroupTimer > NotificationAreaUIGroupDisplayTime)
                {
                    if (NotificationAreaUIGroup.alpha > 0)
                    {
                        NotificationAreaUIGroup.alpha -= AlphaStep;
                    }
                    else
                    {
                        NotificationAreaUIGroupTimerActive = false;
                    }
                }
            }

            // Big notification panel; its title and subtitle are refreshed at the top of Update
            // every frame, including during the fade.
            if (BigNotificationUIGroupTimerActive)
            {
                BigNotificationUIGroupTimer += Time.deltaTime;
                if (BigNotificationUIGroupTimer > BigNotificationUIGroupDisplayTime)
                {
                    if (BigNotificationUIGroup.alpha > 0)
                    {
                        BigNotificationUIGroup.alpha -= AlphaStep;
                    }
                    else
                    {
                        BigNotificationUIGroupTimerActive = false;
                    }
                }
            }

            // A group whose active flag was never set by DisplayUIGroup is skipped here and keeps
            // whatever alpha it already has.
            if (LeftDirectionalUIGroupTimerActive)
            {
                LeftDirectionalUIGroupTimer += Time.deltaTime;
                if (LeftDirectionalUIGroupTimer > LeftDirectionalUIGroupDisplayTime)
                {
                    if (LeftDirectionalUIGroup.alpha > 0)
                    {
                        LeftDirectionalUIGroup.alpha -= AlphaStep;
                    }
                    else
                    {
                        LeftDirectionalUIGroupTimerActive = false;
                    }
                }
            }
            // Right directional cycle, the last group advanced in a frame. The order of these
            // blocks does not matter, because the groups share no state beyond AlphaStep.
            if (RightDirectionalUIGroupTimerActive)
            {
                RightDirectionalUIGroupTimer += Time.deltaTime;
                if (RightDirectionalUIGroupTimer > RightDirectionalUIGroupDisplayTime)
                {
                    if (RightDirectionalUIGroup.alpha > 0)
                    {
                        RightDirectionalUIGroup.alpha -= AlphaStep;
                        HealthBarLR.value = HealthDisplayValue;
                        HealthBarRL.value = HealthDisplayValue;
                        StaminaBarLR.value = StaminaDisplayValue;
                        StaminaBarRL.value = StaminaDisplayValue;
                        MagicBarLR.value = MagicDisplayValue;
                        MagicBarRL.value = MagicDisplayValue;
                    }
                    else
                    {
                        RightDirectionalUIGroupTimerActive = false;
                    }
                }
            }
        }
    }
}
