/*
 * Reports, frame by frame, only what changed in the scene, as text lines. The caller advances the
 * counter with NextFrame and calls Frame once per frame. Frame prints the scene name on a load and
 * any queued log lines, then either re-baselines or compares the scene against the seen table,
 * which holds the last string recorded for each (object, property) pair. Baseline fills that table
 * without printing, so only later differences appear, and Print puts the current frame number in
 * front of every line.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace BrireLor.Example
{
    /// <summary>
    /// Prints, after each frame, only what changed: the scene loaded, log lines, texts and their
    /// colours, slider values, image colours, sprites and enabled states, group alphas, objects
    /// switched on or off, root objects that moved, and Animator parameters and triggers. Only objects
    /// that are on are read.
    /// </summary>
    public sealed class ChangeReport
    {
        private readonly TextWriter output;
        /// <summary>
        /// The key pairs the owning object with a property name, so a Text and an Image on one
        /// object can both use "color" without clashing. The values are the full formatted strings,
        /// compared as text.
        /// </summary>
        private readonly Dictionary<(object, string), string> seen = new Dictionary<(object, string), string>();
        private int frame;

        public ChangeReport(TextWriter output)
        {
            this.output = output;
        }

        public void Print(string text)
        {
            // Example: at frame 3, the text "log: hi" is written as "[3] log: hi".
            output.WriteLine("[" + frame + "] " + text);
        }

        public void NextFrame()
        {
            frame++;
        }

        /// <summary>
        /// Takes in the scene as it stands without printing it.
        /// </summary>
        public void Baseline()
        {
            // Cleared first, so entries for objects of the previous scene are dropped and every
            // value now present is taken in fresh.
            seen.Clear();
            Read(true);
        }

        public void Frame(bool sceneLoaded)
        {
            if (sceneLoaded)
            {
                Print("scene: " + EngineHost.SceneName);
            }
            foreach (string line in EngineHost.Log)
            {
                Print("log: " + line);
            }
            // Cleared after printing, so each log line is reported once.
            EngineHost.Log.Clear();
            // A new scene is baselined after its name and log lines are printed, so its starting
            // state is recorded rather than listed.
            if (sceneLoaded)
            {
                Baseline();
            }
            else
            {
                Read(false);
            }
        }

        private void Read(bool silent)
        {
            // Iterates a copy of the object list, so the loop runs over a fixed snapshot.
            foreach (GameObject gameObject in new List<GameObject>(EngineHost.Objects))
            {
                string path = ScenePath.Of(gameObject);
                // Recorded for every object, even ones that are off in the hierarchy. With
                // printFirst false, an object seen for the first time prints nothing until its own
                // flag later flips.
                Note(gameObject, "active", gameObject.activeSelf ? "on" : "off", path, false, silent);
                // Objects whose parent chain is off are skipped after the active flag, so their
                // other values keep the last recorded string. A change made while hidden prints
                // when the object comes back on.
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (gameObject.transform.parent == null)
                {
                    Note(gameObject, "position", "at " + gameObject.transform.position, path, false, silent);
                }
                foreach (Component component in gameObject.GetComponents<Component>())
                {
                    if (component is Text text)
                    {
                        // Newlines are escaped so each report stays on one line. A newly seen text
                        // prints only when it is not empty.
                        Note(text, "text", "text \"" + text.text.Replace("\n", "\\n") + "\"", path, text.text.Length > 0, silent);
                        Note(text, "color", "text color " + text.color, path, false, silent);
                    }
                    else if (component is Slider slider)
                    {
                        Note(slider, "value", "value " + Number(slider.value), path, false, silent);
                    }
                    else if (component is Image image)
                    {
                        Note(image, "color", "color " + image.color, path, false, silent);
                        Note(image, "enabled", image.enabled ? "image on" : "image off", path, true, silent);
                        Note(image, "sprite", "sprite " + (image.sprite == null ? "none" : image.sprite.name), path, false, silent);
                    }
                    else if (component is CanvasGroup group)
                    {
                        Note(group, "alpha", "alpha " + Number(group.alpha), path, false, silent);
                    }
                    else if (component is Animator animator)
                    {
                        foreach (KeyValuePair<string, object> parameter in animator.Parameters)
                        {
                            // Floats go through Number, so 0.5 prints as "0.5"; other values use
                            // ToString.
                            string value = parameter.Value is float f ? Number(f) : parameter.Value.ToString();
                            Note(animator, parameter.Key, parameter.Key + " = " + value, path, true, silent);
                        }
                        // Triggers are printed each time they are present rather than compared.
                        // They are cleared even when silent, so triggers pending at a baseline are
                        // dropped without being printed.
                        foreach (string trigger in animator.Triggers)
                        {
                            if (!silent)
                            {
                                Print(path + ": trigger " + trigger);
                            }
                        }
                        animator.Triggers.Clear();
                    }
                }
            }
        }

        private void Note(object owner, string what, string value, string path, bool printFirst, bool silent)
        {
            bool known = seen.TryGetValue((owner, what), out string old);
            // Prints when a known value differs from its last string, or on first sight when
            // printFirst is set. The value is stored in every case, so a silent baseline still
            // records it.
            if (!silent && (known ? old != value : printFirst))
            {
                Print(path + ": " + value);
            }
            seen[(owner, what)] = value;
        }

        private static string Number(float value)
        {
            // Up to three decimals with trailing zeros dropped, in invariant culture: 1 gives "1",
            // 0.25 gives "0.25" and 0.33333 gives "0.333".
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
