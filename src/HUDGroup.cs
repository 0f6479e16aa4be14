/*
 * Seven values numbered 0 to 6 in declared order; StatBarArea is default.
 */
namespace BrireLor
{
    public enum HUDGroup
    {
        StatBarArea,
        EquipmentArea,
        SelectorArea,
        NotificationArea,
        LeftDirectionalArea,
        RightDirectionalArea,
        BigNotificationArea
    }
}
