// Stand-in for the UnityEngine.AI namespace (Unity can't run here): the scripts name it in a using and
// call nothing in it. A namespace reaches another assembly only through a type in it, so it holds
// this empty one.
namespace UnityEngine.AI
{
    internal static class NavigationStandIn
    {
    }
}
