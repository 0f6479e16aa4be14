// Stand-in for UnityEngine.Sprite (Unity can't run here): a blank picture.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
