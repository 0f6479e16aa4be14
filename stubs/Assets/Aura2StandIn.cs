// Stand-in for the Aura2API namespace, an outside lighting asset that can't be had here: the scripts
// name it in a using and call nothing in it. A namespace reaches another assembly only through a type
// in it, so it holds this empty one.
namespace Aura2API
{
    internal static class Aura2StandIn
    {
    }
}
