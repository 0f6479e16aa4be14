// Stand-in for UnityEngine.Mesh (Unity can't run here): a mesh with no geometry, only its blendshape
// count.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public int blendShapeCount { get; set; }
    }
}
