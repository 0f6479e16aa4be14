// Stand-in for UnityEngine.Events.UnityAction (Unity can't run here).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
