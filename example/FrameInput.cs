/*
 * Turns one text line of scripted input into keys, buttons, axis values, mouse state and public
 * calls, then feeds them to the engine. Parse splits the line into words and sorts each word into
 * a list by its prefix. Apply makes the field sets and method calls only when told it is the first
 * frame, and hands the held input to EngineHost on every call. Frames tells the caller how long
 * the line lasts. The mouse position is static, so it carries over from line to line.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace BrireLor.Example
{
    /// <summary>
    /// One line of input: what is held in its frame, the public calls to make, and how many frames it
    /// lasts.
    /// </summary>
    public sealed class FrameInput
    {
        /// <summary>
        /// Shared by all lines and starting at the screen centre. Because Parse assigns it, Apply
        /// sends the value from the most recently parsed mouse: word, which may belong to a later
        /// line.
        /// </summary>
        private static Vector3 mousePosition = new Vector3(Camera.ScreenWidth / 2, Camera.ScreenHeight / 2, 0);

        private readonly List<string> keys = new List<string>();
        private readonly List<string> buttons = new List<string>();
        private readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private readonly List<string> calls = new List<string>();
        private readonly List<string> sets = new List<string>();
        private bool mouse0;

        public int Frames { get; private set; } = 1;

        /// <summary>
        /// Words: a key name, button:NAME, axis:NAME=VALUE, mouse0, mouse:X,Y,
        /// send:OBJECT.METHOD[=VALUE,...], set:OBJECT.FIELD=VALUE and frames:N.
        /// </summary>
        public static FrameInput Parse(string line)
        {
            FrameInput input = new FrameInput();
            // Words are split on spaces with empty entries removed. Prefixes are tested in this
            // order and are case-sensitive, and a word matching none of them becomes a key.
            // Example: "w button:Jump axis:Vertical=0.5 frames:3" gives key w, button Jump, axis
            // Vertical at 0.5, and Frames 3.
            foreach (string word in line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
            {
                if (word.StartsWith("button:"))
                {
                    input.buttons.Add(word.Substring(7));
                }
                else if (word.StartsWith("axis:") && word.Contains('='))
                {
                    string[] parts = word.Substring(5).Split('=');
                    input.axes[parts[0]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
                }
                else if (word.StartsWith("mouse:"))
                {
                    // Expects X,Y. Fewer parts, or a part that is not a number, throws.
                    string[] parts = word.Substring(6).Split(',');
                    mousePosition = new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), 0);
                }
                else if (word == "mouse0")
                {
                    input.mouse0 = true;
                }
                else if (word.StartsWith("send:"))
                {
                    input.calls.Add(word.Substring(5));
                }
                else if (word.StartsWith("set:"))
                {
                    input.sets.Add(word.Substring(4));
                }
                else if (word.StartsWith("frames:"))
                {
                    input.Frames = int.Parse(word.Substring(7));
                }
                else
                {
                    input.keys.Add(word);
                }
            }
            return input;
        }

        /// <summary>
        /// Hands the held input to the engine; the fields are set and the public calls made on the
        /// line's first frame only.
        /// </summary>
        public void Apply(bool firstFrame, ChangeReport report)
        {
            // Sets run before calls, so a first-frame call sees the new field values. Each failure
            // string is printed through the report, and the remaining entries still run.
            if (firstFrame)
            {
                foreach (string set in sets)
                {
                    string failure = PublicCall.Set(set);
                    if (failure != null)
                    {
                        report.Print("set " + set + ": " + failure);
                    }
                }
                foreach (string call in calls)
                {
                    string failure = PublicCall.Invoke(call);
                    if (failure != null)
                    {
                        report.Print("send " + call + ": " + failure);
                    }
                }
            }
            // Sent on every frame of the line, so held keys stay down for all of its Frames.
            EngineHost.SetInput(keys, buttons, axes, mouse0, mousePosition);
        }
    }
}
