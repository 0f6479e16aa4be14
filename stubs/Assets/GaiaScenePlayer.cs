// Stand-in for Gaia.GaiaScenePlayer, an outside scenery asset that can't be had here: an object that
// follows the player.
using UnityEngine;

namespace Gaia
{
    public class GaiaScenePlayer : MonoBehaviour
    {
    }
}
