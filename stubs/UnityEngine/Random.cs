// Stand-in for UnityEngine.Random (Unity can't run here).
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Random, has no InitState, so the sequence cannot be seeded.
    /// </summary>
    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
        }
    }
}
