using System.IO;
using BrireLor.Example;
using UnityEngine;
using Xunit;

namespace BrireLor.Tests
{
    /// <summary>
    /// Drives the example's scenes as its host does: typed input words, one frame at a time.
    /// </summary>
    internal static class Game
    {
        private static readonly ChangeReport report = new ChangeReport(TextWriter.Null);

        /// <summary>
        /// Opens the game scene and runs its first frames, in which both actors are loaded and start.
        /// </summary>
        public static void Start()
        {
            Open(Scenes.Game);
            Play("", 3);
            Assert.DoesNotContain(EngineHost.Log, line => line.Contains("Exception"));
        }

        public static void Open(string scene)
        {
            EngineHost.Reset();
            Scenes.Register();
            EngineHost.LoadScene(scene);
        }

        public static void Play(string line, int frames = 1)
        {
            FrameInput input = FrameInput.Parse(line);
            for (int i = 0; i < frames; i++)
            {
                input.Apply(i == 0, report);
                EngineHost.Step();
            }
        }

        /// <summary>
        /// Types text one key at a time, with a frame between presses so a repeated key counts again.
        /// </summary>
        public static void Type(string text)
        {
            foreach (char key in text)
            {
                Play(key == ' ' ? "space" : key.ToString());
                Play("");
            }
        }

        public static string Send(string call)
        {
            return PublicCall.Invoke(call);
        }

        public static T Get<T>(string path)
        {
            GameObject found = ScenePath.Find(path);
            Assert.True(found != null, "no object at " + path);
            return found.GetComponent<T>();
        }

        public static ActorStatistics Player
        {
            get { return Get<ActorStatistics>("Vestax Ulix"); }
        }

        public static ActorStatistics Mira
        {
            get { return Get<ActorStatistics>("Mira Hollow"); }
        }

        public static string Text(string path)
        {
            return Get<UnityEngine.UI.Text>(path).text;
        }
    }
}
