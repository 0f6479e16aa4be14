// Stand-in for UnityEngine.WaitForSecondsRealtime (Unity can't run here): holds a coroutine for a time
// counted in unscaled seconds.
namespace UnityEngine
{
    public class WaitForSecondsRealtime
    {
        internal float elapsed;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }
    }
}
