/*
 * Runs an in-game text console whose commands act on actors by instance ID. While
 * CommandConsoleOpen is set, Update collects keystrokes and clicked actor IDs into ConsoleInput
 * and redraws the input above the history. Enter calls SubmitCurrentInput, which parses a command,
 * an actor ID and an optional count, and then calls one of the actor methods; each of those looks
 * the actor up through InstanceManager. After that, SubmitCurrentInput pushes the line into the
 * fixed-size consoleLines history and leaves either an empty input or the invalid-command text.
 * consoleLines is sized in Start, so Start has to run before any submit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrireLor
{
    public class CommandConsole : MonoBehaviour
    {
        /// <summary>
        /// Only these characters are polled each frame, so typed input is limited to lowercase
        /// letters, digits and the dot. The space key is handled separately, and any other key is
        /// ignored.
        /// </summary>
        private string consoleViableKeys = "abcdefghijklmnopqrstuvwxyz.0987654321";
        public string UpArrowKey = "up";
        public string EnterKey = "return";
        public string BackspaceKey = "backspace";
        public string SpaceKey = "space";
        /// <summary>
        /// Holds last frame's GetKeyDown result for SpaceKey, and the space branch requires it to
        /// be false.
        /// </summary>
        private bool oldSpaceKeyState;
        public int MaxConsoleLines = 10;
        /// <summary>
        /// A dot before the first space marks the target.command form, as in 5.kill.
        /// </summary>
        private string subWordDelimiter = ".";
        private string wordDelimiter = " ";
        private string invalidCommandText = "INVALID COMMAND";
        private string[] commandWords = { "kill", "resurrect", "spawn", "respawn", "despawn", "setplayer", "tgm" };

        public InstanceManager InstanceManager;
        public GameObject ConsoleWrapper;
        public Text ConsoleText;
        public string ConsoleInput;
        public bool CommandConsoleOpen;
        /// <summary>
        /// History of submitted lines, with the oldest at index 0 and the newest at the last index;
        /// unused slots stay null.
        /// </summary>
        public string[] consoleLines;

        void Start()
        {
            consoleLines = new string[MaxConsoleLines];
        }

        void Update()
        {
            if (CommandConsoleOpen)
            {
                ConsoleWrapper.active = true;
                string consoleLinesString;

                // Each polled character whose key went down this frame is appended, so two keys
                // pressed in the same frame both land, in the order of consoleViableKeys.
                for (int i = 0; i  < consoleViableKeys.Length; i++)
                {
                    // The result shown after a command lasts until the next keystroke, which
                    // replaces it.
                    if (Input.GetKeyDown(consoleViableKeys[i] + ""))
                    {
                        ConsoleInput = (ConsoleInput == invalidCommandText ? "" : ConsoleInput) + consoleViableKeys[i];
                    }
                    else if (Input.GetKeyDown(SpaceKey) && !oldSpaceKeyState)
                    {
                        // This branch runs once for every polled character that was not pressed,
                        // so it can run many times in one frame. TrimEnd before appending keeps
                        // the input at a single trailing space, so "kill" becomes "kill " and
                        // stays that way.
                        ConsoleInput = (ConsoleInput == invalidCommandText ? "" : ConsoleInput).TrimEnd() + " ";
                    }
                }

                oldSpaceKeyState = Input.GetKeyDown(SpaceKey);

                if (Input.GetKeyDown(UpArrowKey))
                {
                    // Recalls the newest history entry, which SubmitCurrentInput always writes to
                    // the last slot; with no history yet the input is left empty.
                    ConsoleInput = consoleLines[consoleLines.Length - 1] ?? "";
                }
                
                // A left click casts a ray up to 25 units from the cursor through the main camera.
                // If it hits an object that itself carries ActorStatistics, that actor's
                // InstanceID is appended, so typing "kill " and clicking an actor gives kill
                // followed by its ID.
                if (Input.GetMouseButtonDown(0))
                {
                    RaycastHit hit;
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                    if (Physics.Raycast(ray, out hit, 25))
                    {
                        if (hit.transform.gameObject.GetComponent<ActorStatistics>() != null)
                        {
                            ConsoleInput += hit.transform.gameObject.GetComponent<ActorStatistics>().InstanceID;
                        }
                    }
                }

                // Submitting runs before backspace and the redraw, so this frame's display already
                // shows the cleared input or the invalid-command text.
                if (Input.GetKeyDown(EnterKey))
                {
                    SubmitCurrentInput();
                }

                if (Input.GetKeyDown(BackspaceKey) && !string.IsNullOrEmpty(ConsoleInput))
                {
                    // The invalid-command text is cleared whole instead of losing one letter;
                    // otherwise the last character is removed. The empty check above keeps
                    // Substring from being called on an empty string.
                    ConsoleInput = ConsoleInput == invalidCommandText ? "" : ConsoleInput.Substring(0, ConsoleInput.Length - 1);
                }

                consoleLinesString = "";

                // Walks from the newest entry down, so the latest line shows right under the
                // input; null slots add blank lines.
                for (int i = consoleLines.Length - 1; i >= 0; i--)
                {
                    if (i < MaxConsoleLines)
                        consoleLinesString += consoleLines[i] + "\n";
                }

                ConsoleText.text = ConsoleInput + "\n" + consoleLinesString;
            }
            else
            {
                ConsoleWrapper.active = false;
            }
        }

        void SubmitCurrentInput()
        {
            string target = "";
            bool subCommandUsed = false;
            bool commandFound = false;

            //SUBJECT LOOKUP

            if (ConsoleInput.IndexOf(subWordDelimiter) != -1)
            {
                // The dot form counts only when the dot comes before the first space or there is
                // no space. So "5.spawn 3" sets the target to 5, while "kill 1.5" falls through to
                // the spaced form with target 1.5.
                if (ConsoleInput.IndexOf(subWordDelimiter) < ConsoleInput.IndexOf(wordDelimiter) || ConsoleInput.IndexOf(wordDelimiter) == -1)
                {
                    target = ConsoleInput.Split(wordDelimiter[0])[0].Split(subWordDelimiter[0])[0];
                    subCommandUsed = true;
                }
            }

            string[] inputWords = ConsoleInput.Split(wordDelimiter[0]);
            int spawnCount = 1;
            // In the dot form, the command is whatever follows the first dot in the first word:
            // "5.spawn" gives "spawn".
            string trimmedCommand = subCommandUsed ? inputWords[0].Substring(inputWords[0].IndexOf(".") + 1) : inputWords[0];

            // "spawn 7 4" gives target 7 and count 4. "spawn 7" skips the parse and keeps a count
            // of 1. "5.spawn 3" reads its count from the second word.
            if (inputWords.Length > 1)//second word exists - spawncount, player instanceid
            {
                if (!subCommandUsed)//spawncount or player
                {
                    target = inputWords[1].ToLower();
                    if (inputWords.Length == 3 && int.TryParse(inputWords[2], out spawnCount))//spawncount
                    {
                        spawnCount = int.Parse(inputWords[2]);
                    }
                }
                else if(inputWords.Length == 2 && int.TryParse(inputWords[1], out spawnCount))//spawncount or player
                {
                    spawnCount = int.Parse(inputWords[1]);
                }
            }

            //COMMAND LOOKUP

            foreach (string cw in commandWords)
            {
                // Only a word in commandWords sets commandFound, which decides what the input
                // shows after submitting.
                if (trimmedCommand.ToLower() == cw)
                {
                    switch (trimmedCommand)
                    {
                        case "kill":
                            KillActor(target);
                            break;
                        case "resurrect":
                            ResurrectActor(target);
                            break;
                        case "spawn":
                            SpawnActor(target, spawnCount);
                            break;
                        case "despawn":
                            DespawnActor(target);
                            break;
                        case "respawn":
                            RespawnActor(target);
                            break;
                        case "setplayer":
                            SetActorToPlayer(target);
                            break;
                        case "tgm":
                            ToggleActorGodMode(target);
                            break;
                      
                    }
                    commandFound = true;
                }
            }

            // The history shifts one slot toward index 0, dropping the oldest entry, and the
            // submitted line fills the last slot whether or not it was valid. With three slots
            // holding [a, b, c] and input d, it becomes [b, c, d].
            string[] newLines = new string[MaxConsoleLines];
            for (int i = 0; i < MaxConsoleLines - 1; i++)
            {
                newLines[i] = consoleLines[i + 1];
            }
            newLines[MaxConsoleLines -1] = ConsoleInput;
            ConsoleInput = commandFound ? "" : invalidCommandText;
            consoleLines = newLines;
        }

        void KillActor(string instanceID)
        {
            // Every actor command looks its target up through InstanceManager by the parsed ID and
            // works on that object's ActorStatistics.
            ActorStatistics actorStats = InstanceManager.GetInstanceByID(instanceID).GetComponent<ActorStatistics>();
            actorStats.Alive = false;
            actorStats.Health = 0;
        }

        void ResurrectActor(string instanceID)
        {
            ActorStatistics actorStats = InstanceManager.GetInstanceByID(instanceID).GetComponent<ActorStatistics>();
            actorStats.Alive = true;
            actorStats.Health = 1;
        }

        /// <summary>
        /// Calls the target actor's loader once per count with false, whereas RespawnActor makes a
        /// single call with true. A count of 0 or less runs the loop zero times.
        /// </summary>
        void SpawnActor(string instanceID, int? instanceCount = 1)
        {
            ActorStatistics spawnStats = InstanceManager.GetInstanceByID(instanceID).GetComponent<ActorStatistics>();

            for (int i = 0; i < instanceCount; i++)
            {
                spawnStats.ActorLoader.LoadActor(false);
            }
        }

        void RespawnActor(string instanceID)
        {
            ActorStatistics spawnStats = InstanceManager.GetInstanceByID(instanceID).GetComponent<ActorStatistics>();
            spawnStats.ActorLoader.LoadActor(true);
        }

        void DespawnActor(string instanceID)
        {
            // Destroys the whole GameObject that carries the actor's ActorStatistics, not just the
            // component.
            GameObject spawnClone = InstanceManager.GetInstanceByID(instanceID).GetComponent<ActorStatistics>().gameObject;
            Destroy(spawnClone);
        }

        /// <summary>
        /// Control moves by switching the child named "PlayerAgent" off on the current player and
        /// on for the target, which becomes the current player.
        /// </summary>
        void SetActorToPlayer(string instanceID)
        {
            foreach (Transform child in InstanceManager.GetInstanceByID(InstanceManager.CurrentPlayerInstanceID).transform)
            {
              if (child.gameObject.name == "PlayerAgent")
                {
                    child.gameObject.active = false;
                }
            }

            foreach (Transform child in InstanceManager.GetInstanceByID(instanceID).transform)
            {
                if (child.gameObject.name == "PlayerAgent")
                {
                    child.gameObject.active = true;
                }
            }
            // Stored last, so the next setplayer switches off this actor's PlayerAgent child.
            InstanceManager.CurrentPlayerInstanceID = instanceID;
        }

        void ToggleActorGodMode(string instanceID)
        {
            ActorStatistics actorStats = InstanceManager.GetInstanceByID(instanceID).GetComponent<ActorStatistics>();
            actorStats.Invincible = !actorStats.Invincible;
        }
    }
}
