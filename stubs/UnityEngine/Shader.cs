// Stand-in for UnityEngine.Shader (Unity can't run here): Find names a shader that draws nothing.
namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }
}
