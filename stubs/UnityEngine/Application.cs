// Stand-in for UnityEngine.Application (Unity can't run here): Quit ends the host's loop.
namespace UnityEngine
{
    public static class Application
    {
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }
    }
}
