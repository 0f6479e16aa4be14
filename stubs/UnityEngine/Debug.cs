// Stand-in for UnityEngine.Debug (Unity can't run here): log lines go to the host's output.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Log.Add(message == null ? "Null" : message.ToString());
        }
    }
}
