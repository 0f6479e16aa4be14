using System;
using UnityEngine;

namespace BrireLor.Example
{
    /// <summary>
    /// The host: starts at the main menu, runs one frame for each line of standard input and prints
    /// what changed after each frame.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            EngineHost.Reset();
            Scenes.Register();
            EngineHost.LoadScene(Scenes.MainMenu);
            ChangeReport report = new ChangeReport(Console.Out);
            report.Baseline();
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.TrimStart().StartsWith("#"))
                {
                    continue;
                }
                FrameInput input = FrameInput.Parse(line);
                for (int i = 0; i < input.Frames && !EngineHost.QuitRequested; i++)
                {
                    report.NextFrame();
                    input.Apply(i == 0, report);
                    string scene = EngineHost.SceneName;
                    EngineHost.Step();
                    report.Frame(EngineHost.SceneName != scene);
                }
            }
            if (EngineHost.QuitRequested)
            {
                report.Print("quit");
            }
        }
    }
}
