// Stand-in for UnityEngine.SkinnedMeshRenderer (Unity can't run here): holds its mesh and draws nothing.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
