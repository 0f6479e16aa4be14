/*
 * Turns an actor's state into a slash-separated text string and builds an actor back from such a
 * string. SaveActor reads statistics, appearance, position, name and inventory from the live
 * Instance and writes the result into Input. LoadActor clones the Species prefab and places it at
 * StartLocation. It then walks Input entry by entry, dispatching on a two-letter tag to fill
 * ActorStatistics, BlendshapeLoader and the inventory, and finally registers the clone with
 * InstanceManager. Input is the state the two share, so SaveActor followed by LoadActor(true)
 * replaces the old clone with one built from the saved text.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// load an actor in the world
    /// </summary>
    public class ActorLoader : MonoBehaviour
    {
        //string input is in the following format:
        //a-(featurelabel++)nn(featurevalue,character,string)      
        //each feature denoted by a forward slash (/)
        //for multlayered features (like skill categories), seperate the values of the different layers by an underline (_);
        //for name, is not split by underlines, instead a space is swapped for an underline: `Vestax_Ulix` = Vestax Ulix OR Vestax (with no last name)
        public string Input;
        /// <summary>
        /// Prefab cloned by each LoadActor call; the clone needs ActorStatistics and
        /// BlendshapeLoader on its root object, since LoadActor reads them with GetComponent.
        /// </summary>
        public GameObject Species;//player starts with human
        /// <summary>
        /// The live clone: LoadActor replaces it and SaveActor reads from it, so SaveActor needs an
        /// earlier load or an object assigned in the scene.
        /// </summary>
        public GameObject Instance;
        /// <summary>
        /// Hands out an instance id at the end of LoadActor, records the clone under it and stores
        /// which instance is the current player.
        /// </summary>
        public InstanceManager InstanceManager;
        public PlayerReferencePopulator ReferencePopulator;
        /// <summary>
        /// Starting position of every clone; saved lx, ly and lz entries then override each axis.
        /// </summary>
        public Transform StartLocation;
        /// <summary>
        /// Reparented under the player clone; it is detached before a load so it survives
        /// destruction of the old clone.
        /// </summary>
        public GameObject PlayerTracker;
        /// <summary>
        /// Read at the start of LoadActor to handle PlayerTracker, then overwritten by any pl
        /// entry, so the registration step at the end uses the value from the text.
        /// </summary>
        public bool IsPlayer;
        /// <summary>
        /// Copied to ActorStatistics.ID on each new clone.
        /// </summary>
        public int ActorID;

        // Start is called before the first frame update
        void Start()
        {
            // An empty Input skips loading and leaves Instance as it was set in the scene.
            if (Input.Length > 0) LoadActor();
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// save actor's stats at current status (used for transferring to new game)
        /// </summary>
        public void SaveActor()
        {
            // The leading A- is never parsed, because LoadActor starts scanning at index 2.
            string newInput = "A-";
            string intToString = "";

            // Missing dictionaries are replaced with empty ones so the loops below can enumerate
            // every category without null checks; the new dictionaries stay on the actor for later
            // saves.
            if (Instance.GetComponentInChildren<ActorStatistics>().SkillValueCategories == null)
                Instance.GetComponentInChildren<ActorStatistics>().SkillValueCategories = new Dictionary<int, Dictionary<int, int>>();
            if (Instance.GetComponentInChildren<ActorStatistics>().RespectForActor == null)
                Instance.GetComponentInChildren<ActorStatistics>().RespectForActor = new Dictionary<int, int>();
            if (Instance.GetComponentInChildren<ActorStatistics>().AdmirationForActor == null)
                Instance.GetComponentInChildren<ActorStatistics>().AdmirationForActor = new Dictionary<int, int>();
            if (Instance.GetComponentInChildren<ActorStatistics>().SuspicionOfActor == null)
                Instance.GetComponentInChildren<ActorStatistics>().SuspicionOfActor = new Dictionary<int, int>();
            if (Instance.GetComponentInChildren<ActorStatistics>().FactionRank == null)
                Instance.GetComponentInChildren<ActorStatistics>().FactionRank = new Dictionary<int, int>();
            if (Instance.GetComponentInChildren<ActorStatistics>().RegionalBounty == null)
                Instance.GetComponentInChildren<ActorStatistics>().RegionalBounty = new Dictionary<int, int>();
            if (Instance.GetComponentInChildren<ActorStatistics>().RegionalFame == null)
                Instance.GetComponentInChildren<ActorStatistics>().RegionalFame = new Dictionary<int, int>();
            if (Instance.GetComponentInChildren<BlendshapeLoader>().Blendshapes == null)
                Instance.GetComponentInChildren<BlendshapeLoader>().Blendshapes = new Dictionary<string, float>();
            if (Instance.GetComponentInChildren<InventoryManager>().Inventory.Contents == null)
                Instance.GetComponentInChildren<InventoryManager>().Inventory.Contents= new Dictionary<int, int>();


            // Skill entries use fixed two-digit fields, since the loader reads them at fixed
            // offsets: category 1, skill 2, value 5 give sc01_02_05/.
            foreach (int primaryKey in Instance.GetComponentInChildren<ActorStatistics>().SkillValueCategories.Keys)
            {
                if (Instance.GetComponentInChildren<ActorStatistics>().SkillValueCategories[primaryKey] == null)
                    Instance.GetComponentInChildren<ActorStatistics>().SkillValueCategories[primaryKey] = new Dictionary<int, int>();
                foreach (int secondaryKey in Instance.GetComponentInChildren<ActorStatistics>().SkillValueCategories[primaryKey].Keys)
                {
                    newInput += "sc" + primaryKey.ToString("00") + "_" + secondaryKey.ToString("00") + "_" + Instance.GetComponentInChildren<ActorStatistics>().SkillValueCategories[primaryKey][secondaryKey].ToString("00") + "/";
                }
            }
            // Relationship, faction and regional entries have free length: the key, an underscore,
            // then the value, which the loader splits at the first underscore. Actor 7 with
            // respect 40 gives ra7_40/.
            foreach (int actorKey in Instance.GetComponentInChildren<ActorStatistics>().RespectForActor.Keys)
            {
                newInput += string.Format("ra{0}_{1}/", actorKey, Instance.GetComponentInChildren<ActorStatistics>().RespectForActor[actorKey]);
                intToString = Instance.GetComponentInChildren<ActorStatistics>().RespectForActor[actorKey].ToString();
                newInput += string.Format("ra{0}_{1}/", actorKey, intToString);
            }
            foreach (int actorKey in Instance.GetComponentInChildren<ActorStatistics>().AdmirationForActor.Keys)
            {
                intToString = Instance.GetComponentInChildren<ActorStatistics>().AdmirationForActor[actorKey].ToString();
                newInput += string.Format("aa{0}_{1}/", actorKey, intToString);
            }
            foreach (int actorKey in Instance.GetComponentInChildren<ActorStatistics>().SuspicionOfActor.Keys)
            {
                newInput += string.Format("sa{0}_{1}/", actorKey, Instance.GetComponentInChildren<ActorStatistics>().SuspicionOfActor[actorKey]);
                intToString = Instance.GetComponentInChildren<ActorStatistics>().SuspicionOfActor[actorKey].ToString();
                newInput += string.Format("sa{0}_{1}/", actorKey, intToString);
            }
            foreach (int factionKey in Instance.GetComponentInChildren<ActorStatistics>().FactionRank.Keys)
            {
                newInput += string.Format("fr{0}_{1}/", factionKey, Instance.GetComponentInChildren<ActorStatistics>().FactionRank[factionKey]);
                intToString = Instance.GetComponentInChildren<ActorStatistics>().FactionRank[factionKey].ToString();
                newInput += string.Format("fr{0}_{1}/", factionKey, intToString);
            }
            foreach (int regionKey in Instance.GetComponentInChildren<ActorStatistics>().RegionalBounty.Keys)
            {
                newInput += string.Format("rb{0}_{1}/", regionKey, Instance.GetComponentInChildren<ActorStatistics>().RegionalBounty[regionKey]);
                intToString = Instance.GetComponentInChildren<ActorStatistics>().RegionalBounty[regionKey].ToString();
                newInput += string.Format("rb{0}_{1}/", regionKey, intToString);
            }
            foreach (int regionKey in Instance.GetComponentInChildren<ActorStatistics>().RegionalFame.Keys)
            {
                newInput += string.Format("rf{0}_{1}/", regionKey, Instance.GetComponentInChildren<ActorStatistics>().RegionalFame[regionKey]);
                intToString = Instance.GetComponentInChildren<ActorStatistics>().RegionalFame[regionKey].ToString();
                newInput += string.Format("rf{0}_{1}/", regionKey, intToString);
            }
            // Blendshape keys are names, and the value is the float's default text, which the
            // loader reads back with float.Parse.
            foreach (string blendshapeKey in Instance.GetComponentInChildren<BlendshapeLoader>().Blendshapes.Keys)
            {
                newInput += string.Format("bs{0}_{1}/", blendshapeKey, Instance.GetComponentInChildren<BlendshapeLoader>().Blendshapes[blendshapeKey]);
                intToString = Instance.GetComponentInChildren<BlendshapeLoader>().Blendshapes[blendshapeKey].ToString();
                newInput += "bs" + blendshapeKey + "_" + intToString + "/";
            }
            // Bool formatting gives plTrue/ or plFalse/; the loader compares the four characters
            // after the tag with True.
            newInput += string.Format("pl{0}/", IsPlayer);


            // The 00000 format rounds each coordinate to a whole number of at least five digits,
            // so x 12.6 saves as lx00013 and loads as 13; a negative value keeps its sign.
            newInput += "lx" + Instance.transform.position.x.ToString("00000") + "/";
            newInput += "ly" + Instance.transform.position.y.ToString("00000") + "/";
            newInput += "lz" + Instance.transform.position.z.ToString("00000") + "/";

            // Hair and facial ids use two digits and colour channels three, matching the fixed
            // widths the loader reads.
            newInput += "hs" + Instance.GetComponentInChildren<BlendshapeLoader>().HairstyleID.ToString("00") + "/";
            newInput += "fh" + Instance.GetComponentInChildren<BlendshapeLoader>().FacialHairID.ToString("00") + "/";
            newInput += "fd" + Instance.GetComponentInChildren<BlendshapeLoader>().FacialDetailID.ToString("00") + "/";
            newInput += "hr" + Instance.GetComponentInChildren<BlendshapeLoader>().HairColorR.ToString("000") + "/";
            newInput += "hg" + Instance.GetComponentInChildren<BlendshapeLoader>().HairColorG.ToString("000") + "/";
            newInput += "hb" + Instance.GetComponentInChildren<BlendshapeLoader>().HairColorB.ToString("000") + "/";
            newInput += "ha" + Instance.GetComponentInChildren<BlendshapeLoader>().HairColorA.ToString("000") + "/";

            // Max stats are padded to three digits, as the loader reads exactly three characters
            // after the tag. For example, MaxHealth 90 gives "mh090/".
            newInput += "mm" + Instance.GetComponentInChildren<ActorStatistics>().MaxMagic.ToString("000") + "/";
            newInput += "ms" + Instance.GetComponentInChildren<ActorStatistics>().MaxStamina.ToString("000") + "/";
            newInput += "mh" + Instance.GetComponentInChildren<ActorStatistics>().MaxHealth.ToString("000") + "/";

            // The name is written as LoadActor reads it: first and last names joined by an underscore.
            newInput += "nm" + Instance.GetComponentInChildren<ActorStatistics>().FirstName + (string.IsNullOrEmpty(Instance.GetComponentInChildren<ActorStatistics>().LastName) ? "" : "_" + Instance.GetComponentInChildren<ActorStatistics>().LastName) + "/";

            // Item id 0 is skipped. Each unit held is written as "iid" and a two-digit id, as the
            // loader adds one unit per entry; the first also carries "-ius" with True or False
            // and "-icn" with the condition. Each entry ends in "-/". For example:
            // "iid04-iusTrue-icn80-/iid04-/". The trailing dash lets the loader's inner split see
            // the last field before the slash ends the entry.
            foreach (int itemID in Instance.GetComponentInChildren<ActorStatistics>().Inventory.Inventory.Contents.Keys)
            {
                for (int unit = 0; itemID != 0 && unit < Instance.GetComponentInChildren<ActorStatistics>().Inventory.Inventory.Contents[itemID]; unit++)
                {
                    newInput += "iid" + itemID.ToString("00");
                    if (unit == 0)
                    {
                        // Using and condition come from the item object the inventory returns for
                        // this id, so all units of one id share them.
                        newInput += string.Format("-ius{0}", Instance.GetComponentInChildren<ActorStatistics>().Inventory.GetItemByID(itemID).GetComponent<InventoryItem>().Using);
                        newInput += "-icn" + Instance.GetComponentInChildren<ActorStatistics>().Inventory.GetItemByID(itemID).GetComponent<InventoryItem>().PhysicalCondition.ToString("00");
                    }
                    newInput += "-/";
                }
            }

            // Overwriting Input makes the saved state the source for the next LoadActor call.
            Input = newInput;
        }


        /// <summary>
        /// setup an actor or player at startup
        /// </summary>
        public void LoadActor(bool despawnOldInstance = false)
        {
            // The tracker is unparented first, so destroying the old clone, which also destroys
            // its children, leaves the tracker intact.
            if (IsPlayer) PlayerTracker.transform.parent = null;

            // Without despawnOldInstance the previous clone stays in the scene and only the
            // reference to it is replaced.
            if (Instance != null & despawnOldInstance) Destroy(Instance);

            // A fresh clone is built on every call, so all state below comes from Input and not
            // from any previous clone.
            Instance = Instantiate(Species);

            Instance.transform.position = StartLocation.position;

            Instance.GetComponent<ActorStatistics>().ID = ActorID;

            // Gives the clone a reference back to this loader.
            Instance.GetComponent<ActorStatistics>().ActorLoader = this;

            // Activates the clone in case the Species prefab is stored inactive.
            if (!Instance.active) Instance.active = true;
            // Uses IsPlayer as it stood before parsing; a pl entry read later does not move the
            // tracker.
            if (IsPlayer) PlayerTracker.transform.parent = Instance.transform;

            string entry = "";
            // entryStart marks the start of the current entry and i scans for the next slash.
            // Text after the final slash is ignored, so every entry needs a trailing slash.
            int entryStart = 2;
            // Scratch values shared by all cases; each case sets the ones it reads before using
            // them.
            int number = -1;
            string blendshapeName = "";
            int value = 0;
            int skill = -1;
            int separator = 0;
            float floatValue = 0f;
            int itemID = -1;
            // Each slash closes an entry: for A-hs03/mh090/ the loop yields hs03, then mh090.
            for (int i = entryStart; i < Input.Length; i++)
            {
                if (Input[i] == '/')
                {
                    entry = Input.Substring(entryStart, i - entryStart);
                    entryStart = i + 1;

                    // Entries of two characters or fewer carry no value and are skipped; unknown
                    // tags match no case and change nothing.
                    if (entry.Length > 2)
                    {
                        switch (entry.Substring(0, 2))
                        {

                            case "sc":
                                // Reads three two-digit fields at offsets 2, 5 and 8, stepping
                                // over the underscores: sc01_02_05 sets skill 2 of category 1 to
                                // 5.
                                number = int.Parse(entry.Substring(2, 2));
                                skill = int.Parse(entry.Substring(5, 2));
                                value = int.Parse(entry.Substring(8, 2));

                                // Category maps are created on demand, so skill entries work on a
                                // clone whose dictionaries start null, and a repeated skill keeps
                                // the last value.
                                if (Instance.GetComponent<ActorStatistics>().SkillValueCategories == null)
                                    Instance.GetComponent<ActorStatistics>().SkillValueCategories = new Dictionary<int, Dictionary<int, int>>();

                                if (!Instance.GetComponent<ActorStatistics>().SkillValueCategories.ContainsKey(number))
                                    Instance.GetComponent<ActorStatistics>().SkillValueCategories[number] = new Dictionary<int, int>();

                                if (!Instance.GetComponent<ActorStatistics>().SkillValueCategories[number].ContainsKey(skill))
                                    Instance.GetComponent<ActorStatistics>().SkillValueCategories[number].Add(skill, value);
                                else Instance.GetComponent<ActorStatistics>().SkillValueCategories[number][skill] = value;

                                break;

                            case "ra":
                                // This case and the next five parse alike: the key runs from
                                // offset 2 to the first underscore and the value is the rest, so
                                // ra12_-3 maps actor 12 to -3. Indexer assignment adds or
                                // overwrites. Unlike the skill case, no dictionary is created, so
                                // the clone must already carry one.
                                separator = entry.IndexOf('_');
                                number = int.Parse(entry.Substring(2, separator - 2));
                                value = int.Parse(entry.Substring(separator + 1));
                                Instance.GetComponent<ActorStatistics>().RespectForActor[number] = value;
                                break;

                            case "aa":
                                separator = entry.IndexOf('_');
                                number = int.Parse(entry.Substring(2, separator - 2));
                                value = int.Parse(entry.Substring(separator + 1));
                                Instance.GetComponent<ActorStatistics>().AdmirationForActor[number] = value;
                                break;

                            case "sa":
                                separator = entry.IndexOf('_');
                                number = int.Parse(entry.Substring(2, separator - 2));
                                value = int.Parse(entry.Substring(separator + 1));
                                Instance.GetComponent<ActorStatistics>().SuspicionOfActor[number] = value;
                                break;

                            case "fr":
                                separator = entry.IndexOf('_');
                                number = int.Parse(entry.Substring(2, separator - 2));
                                value = int.Parse(entry.Substring(separator + 1));
                                Instance.GetComponent<ActorStatistics>().FactionRank[number] = value;
                                break;

                            case "rb":
                                separator = entry.IndexOf('_');
                                number = int.Parse(entry.Substring(2, separator - 2));
                                value = int.Parse(entry.Substring(separator + 1));
                                Instance.GetComponent<ActorStatistics>().RegionalBounty[number] = value;
                                break;

                            case "rf":
                                separator = entry.IndexOf('_');
                                number = int.Parse(entry.Substring(2, separator - 2));
                                value = int.Parse(entry.Substring(separator + 1));
                                Instance.GetComponent<ActorStatistics>().RegionalFame[number] = value;
                                break;

                            case "bs":
                                // The name ends at the first underscore, so a blendshape name
                                // cannot contain one: bsNoseSize_0.5 stores 0.5 under NoseSize.
                                separator = entry.IndexOf('_');
                                blendshapeName = entry.Substring(2, separator - 2);
                                floatValue = float.Parse(entry.Substring(separator + 1));
                                Instance.GetComponent<BlendshapeLoader>().Blendshapes[blendshapeName] = floatValue;
                                break;

                            case "pl":
                                // plTrue yields True and plFalse yields Fals, so only True turns
                                // player mode on.
                                IsPlayer = entry.Substring(2, 4) == "True";
                                int l = 0;
                                // Every direct child named PlayerAgent is switched to match;
                                // deeper descendants are not checked.
                                while (l < Instance.transform.childCount)
                                {

                                    if (Instance.transform.GetChild(l).name == "PlayerAgent")
                                    {
                                        Instance.transform.GetChild(l).gameObject.active = IsPlayer;
                                    }
                                    l++;
                                }
                                break;

                            // A saved position, in whole units, replaces the start location.
                            case "lx":
                                // int.Parse accepts the zero padding and sign that SaveActor
                                // writes, so lx-00012 gives x -12 while y and z keep their current
                                // values.
                                Instance.transform.position = new Vector3(int.Parse(entry.Substring(2)), Instance.transform.position.y, Instance.transform.position.z);
                                break;

                            case "ly":
                                Instance.transform.position = new Vector3(Instance.transform.position.x, int.Parse(entry.Substring(2)), Instance.transform.position.z);
                                break;

                            case "lz":
                                Instance.transform.position = new Vector3(Instance.transform.position.x, Instance.transform.position.y, int.Parse(entry.Substring(2)));
                                break;

                            case "hs":
                                // Reads exactly two digits after the tag; any further characters
                                // are ignored.
                                number = int.Parse(entry.Substring(2, 2));
                                Instance.GetComponent<BlendshapeLoader>().HairstyleID = number;
                                break;

                            case "fh":
                                number = int.Parse(entry.Substring(2, 2));
                                Instance.GetComponent<BlendshapeLoader>().FacialHairID = number;
                                break;

                            case "fd":
                                number = int.Parse(entry.Substring(2, 2));
                                Instance.GetComponent<BlendshapeLoader>().FacialDetailID = number;
                                break;

                            case "hr":
                                // Colour channels read exactly three digits: hr255 sets red to
                                // 255.
                                number = int.Parse(entry.Substring(2, 3));
                                Instance.GetComponent<BlendshapeLoader>().HairColorR = number;
                                break;

                            case "hg":
                                number = int.Parse(entry.Substring(2, 3));
                                Instance.GetComponent<BlendshapeLoader>().HairColorG = number;
                                break;

                            case "hb":
                                number = int.Parse(entry.Substring(2, 3));
                                Instance.GetComponent<BlendshapeLoader>().HairColorB = number;
                                break;

                            case "ha":
                                number = int.Parse(entry.Substring(2, 3));
                                Instance.GetComponent<BlendshapeLoader>().HairColorA = number;
                                break;

                            case "mm":
                                // Max stats read the three digits after the tag, matching the
                                // padding SaveActor writes.
                                number = int.Parse(entry.Substring(2, 3));
                                Instance.GetComponent<ActorStatistics>().MaxMagic = number;
                                break;

                            // Text before the first underscore becomes the first name and the rest
                            // becomes the last name. The object name uses spaces instead, so
                            // "nmVestax_Ulix" gives Vestax, Ulix and "Vestax Ulix"; "nmMira" gives Mira
                            // with no last name.
                            case "nm":
                                Instance.GetComponent<ActorStatistics>().FirstName = entry.Substring(2).Contains("_") ? entry.Substring(2, entry.Substring(2).IndexOf("_")) : entry.Substring(2);
                                Instance.GetComponent<ActorStatistics>().LastName = entry.Substring(2).Contains("_") ? entry.Substring(entry.IndexOf("_") + 1) : "";
                                Instance.name = entry.Substring(2).Replace("_", " ");
                                break;
                            case "ms":
                                number = int.Parse(entry.Substring(2, 3));
                                Instance.GetComponent<ActorStatistics>().MaxStamina = number;
                                break;

                            case "mh":
                                number = int.Parse(entry.Substring(2, 3));
                                Instance.GetComponent<ActorStatistics>().MaxHealth = number;
                                break;

                            case "ii":
                                string field = "";
                                int fieldStart = 0;
                                // The id sits at offsets 3 and 4 of the whole entry, right after
                                // iid. It is set before the fields are walked, so icn and ius
                                // fields refer to the item this entry adds.
                                itemID = int.Parse(entry.Substring(3, 2));

                                // The entry is split at dashes, and text after the last dash is
                                // never read. For iid04-iusTrue-icn80- the fields are iid04,
                                // iusTrue and icn80.
                                for (int c = fieldStart; c < entry.Length; c++)
                                {
                                    if (entry[c] == '-')
                                    {
                                        field = entry.Substring(fieldStart, c - fieldStart);
                                        fieldStart = c + 1;

                                        if (field.Length > 2)
                                        {
                                            // Dispatches on three-letter field tags; fields of two
                                            // characters or fewer are skipped.
                                            switch (field.Substring(0, 3))
                                            {
                                                case "iid":
                                                    itemID = int.Parse(entry.Substring(3, 2));

                                                    // AddItem works from the selection fields, so one
                                                    // unit is selected and added, and the selection is
                                                    // then cleared so it does not carry into later
                                                    // inventory actions.
                                                    Instance.GetComponent<ActorStatistics>().Inventory.SelectedItemID = itemID;
                                                    Instance.GetComponent<ActorStatistics>().Inventory.SelectedAmount = 1;
                                                    Instance.GetComponent<ActorStatistics>().Inventory.AddItem();
                                                    Instance.GetComponent<ActorStatistics>().Inventory.SelectedItemID = 0;
                                                    Instance.GetComponent<ActorStatistics>().Inventory.SelectedAmount = 0;
                                                    Instance.GetComponent<ActorStatistics>().Inventory.SelectedItemIndex = 0;
                                                    break;

                                                case "icn":
                                                    // Sets the condition on the object returned for this
                                                    // id; icn80 gives 80.
                                                    value = int.Parse(field.Substring(3));
                                                    Instance.GetComponent<ActorStatistics>().Inventory.GetItemByID(itemID).GetComponentInChildren<InventoryItem>().PhysicalCondition = value;
                                                    break;

                                                case "ius":
                                                    // Same four-character test as pl: iusTrue turns the
                                                    // item on and iusFalse does not.
                                                    bool on = field.Substring(3, 4) == "True";
                                                    Instance.GetComponent<ActorStatistics>().Inventory.GetItemByID(itemID).GetComponentInChildren<InventoryItem>().Using = on;


                                                    if (on)
                                                    {
                                                        // The id goes at the front of a new array one longer
                                                        // than the old, with the existing ids shifted right
                                                        // by one, and apparel is refreshed from the new
                                                        // list. Items that have an Equipable component are
                                                        // also placed into equipment slots.
                                                        int[] newIDS = new int[Instance.GetComponent<ActorStatistics>().Inventory.ApparrelManager.CurrentlyActiveIDs.Length + 1];
                                                        Instance.GetComponent<ActorStatistics>().Inventory.ApparrelManager.CurrentlyActiveIDs.CopyTo(newIDS, 1);
                                                        newIDS[0] = itemID;
                                                        Instance.GetComponent<ActorStatistics>().Inventory.ApparrelManager.CurrentlyActiveIDs = newIDS;
                                                        Instance.GetComponent<ActorStatistics>().Inventory.ApparrelManager.UpdateApparrel();
                                                        if (Instance.GetComponent<ActorStatistics>().Inventory.GetItemByID(itemID).GetComponent<Equipable>() != null) Instance.GetComponent<ActorStatistics>().Inventory.EquipmentManager.AddEquipmentToSlots(Instance.GetComponent<ActorStatistics>().Inventory.GetItemByID(itemID));
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            // Runs after every bs entry has been read, so it receives the complete blendshape set.
            Instance.GetComponent<BlendshapeLoader>().LoadBlendshapes(Instance.GetComponent<BlendshapeLoader>().Blendshapes);

            // The clone is registered only after parsing, so an exception in any entry leaves it
            // unregistered; each load generates a new instance id.
            Instance.GetComponent<ActorStatistics>().InstanceID = InstanceManager.GenerateInstanceID();
            InstanceManager.AddInstance(Instance.GetComponent<ActorStatistics>().InstanceID, Instance);
            if (IsPlayer)
            {
                // Uses the IsPlayer value from the text, so a pl entry decides whether references
                // are populated and whether this clone becomes the current player.
                Instance.GetComponentInChildren<PlayerReferencePopulator>().PopulateReferences();
                InstanceManager.CurrentPlayerInstanceID = Instance.GetComponent<ActorStatistics>().InstanceID;
            }
        }
    }
}
