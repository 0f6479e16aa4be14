/*
 * Reads either gamepad or keyboard input each frame, as InputModeGamepad selects, and turns it
 * into calls on the actor motor, camera manager, inventory and selector. Gamepad buttons are
 * compared with their previous-frame values to make one-frame edge flags for the inventory and
 * selector. Triggers, bumpers and the camera click go through HandleButtonInput, which keeps
 * per-button state in dictionaries keyed by input name and fires short, long or chorded callbacks
 * on release. The keyboard branch sends fixed ±1 run and strafe values. Both branches end by
 * realigning the camera while moving or while the first-person camera is offset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrireLor {
    public class PlayerInputManager : MonoBehaviour {

        /// <summary>
        /// Key names go to Input.GetKey and the two mouse names to Input.GetAxis, so each must be a
        /// name Unity's input system accepts; the same holds for the gamepad names below.
        /// </summary>
        public string RunForwardKeyboardInput = "w";
        public string RunBackwardKeyboardInput = "s";
        public string StrafeLeftKeyboardInput = "a";
        public string StrafeRightKeyboardInput = "d";
        public string ChangeCameraKeyboardInput = "f";
        public string RotateCameraVerticalKeyboardInput = "MouseVerticalAxis";
        public string RotateCameraHorizontalKeyboardInput = "MouseHorizontalAxis";

        /// <summary>
        /// Selects which branch of Update runs; only one input source is read per frame.
        /// </summary>
        public bool InputModeGamepad = true;
        public string MenuOpenGamepadInput = "SelectButton";
        public string MenuVerticalGamepadInput = "DPadVerticalAxis";
        public string MenuHorizontalGamepadInput = "DPadHorizontalAxis";
        public string ActivateGamepadInput = "AButton";
        public string CancelGamepadInput = "BButton";
        public string DropGamepadInput = "XButton";
        public string GamePadUseRightInput = "RightTrigger";
        public string GamePadUseLeftInput = "LeftTrigger";
        public string GamePadSwitchLeftInput = "LeftBumper";
        public string GamePadSwitchRightInput = "RightBumper";
        public string RunGamepadInput = "LeftAnalogVertical";
        public string StrafeGamepadInput = "LeftAnalogHorizontal";
        public string RotateCameraVerticalGamepadInput = "RightAnalogVertical";
        public string RotateCameraHorizontalGamepadInput = "RightAnalogHorizontal";
        public string ChangeCameraGamepadInput = "RightStickClick";
        /// <summary>
        /// Dead zone for run, strafe, the menu D-pad and axis-read buttons: a value counts only
        /// when its magnitude exceeds 0.01, so 0.005 is idle. Camera rotation and GetInputDirection
        /// do not use it.
        /// </summary>
        public float InputMin = 0.01f;

        public ActorMotor ActorMotor;
        public PlayerCameraManager CameraManager;
        public InventoryManager InventoryManager;
        public Selector Selector;
        public ActorLoader loader;
        public CommandConsole CommandConsole;

        #region gamepad input data
        /// <summary>
        /// Per-button state for HandleButtonInput, keyed by input name and filled on first use.
        /// OldState means a plain press is pending and will fire on release. ChordedPressed means
        /// the press happened while its chord was held. The two float dictionaries hold seconds
        /// held and advance only while the matching TimerActive entry is true.
        /// </summary>
        public Dictionary<string, bool> HandleButtonInputOldState;
        public Dictionary<string, bool> HandleButtonChordedPressed;
        public Dictionary<string, bool> HandleButtonDoublePressStarted;
        public Dictionary<string, bool> HandleButtonTimerActive;
        public Dictionary<string, bool> HandleButtonChordedTimerActive;
        public Dictionary<string, bool> HandleButtonInputInUse;

        public Dictionary<string, float> HandleButtonTimer;
        public Dictionary<string, float> HandleButtonChordedTimer;

        /// <summary>
        /// A plain or chorded press held longer than 0.4 s picks the long callback when one is
        /// given.
        /// </summary>
        public float longPressTime = .4f;
        public float doublePressDelayTime = .1f;

        /// <summary>
        /// All four delegates take and return nothing, so any parameterless lambda fits any slot.
        /// </summary>
        public delegate void ShortPress();
        public delegate void ChordedShortPress();
        public delegate void LongPress();
        public delegate void ChordedLongPress();

        /// <summary>
        /// Previous-frame values of the gamepad buttons, used to find down edges; they are written
        /// at the end of the gamepad branch.
        /// </summary>
        bool oldActivateState = false;
        bool oldMenuState = false;
        bool oldCameraState = false;
        bool oldDropState = false;
        bool oldCancelState = false;
        /// <summary>
        /// Inputs held as a chord for another button; their own press does not fire on release.
        /// </summary>
        HashSet<string> chordsInUse = new HashSet<string>();
        #endregion

        void Start() {

        }

        /// <summary>
        /// Maps a stick to one of nine directions from the signs of its axes; any nonzero value
        /// counts, with no dead zone. Diagonals are checked before single directions so a stick at
        /// vertical 0.5, horizontal 0.5 gives TopRight rather than TopMid.
        /// </summary>
        public InputDirection GetInputDirection(bool leftStick = false) {
            // By default the right stick's camera axes are read; leftStick switches to the run and
            // strafe axes.
            float input_vertical = Input.GetAxis(leftStick ? RunGamepadInput : RotateCameraVerticalGamepadInput);
            float input_horizontal = Input.GetAxis(leftStick ? StrafeGamepadInput : RotateCameraHorizontalGamepadInput);

            bool top = false;
            bool bottom = false;
            bool left = false;
            bool right = false;

            if (input_vertical > 0) {
                top = true;
            }
            if (input_vertical < 0) {
                bottom = true;
            }

            // A positive horizontal value is mapped to right and a negative one to left.
            if (input_horizontal > 0) {
                right = true;
            }
            if (input_horizontal < 0) {
                left = true;
            }

            if (top && left) {
                return InputDirection.TopLeft;
            }
            if (top && right) {
                return InputDirection.TopRight;
            }
            if (bottom && right) {
                return InputDirection.BottomRight;
            }
            if (bottom && left) {
                return InputDirection.BottomLeft;
            }
            if (top) {
                return InputDirection.TopMid;
            }
            if (bottom) {
                return InputDirection.BottomMid;
            }
            if (left) {
                return InputDirection.MidLeft;
            }
            if (right) {
                return InputDirection.MidRight;
            }
            return InputDirection.MidMid;
        }

        void Update() {
            // GetKeyDown fires once per press, so holding the key toggles the console only once.
            // This check runs in both input modes.
            if (Input.GetKeyDown("`")) {
                CommandConsole.CommandConsoleOpen = !CommandConsole.CommandConsoleOpen;
            }
            bool moving = false;
            bool overCamera = false;
            if (InputModeGamepad) {
                float input_horizontal = Input.GetAxis(RotateCameraHorizontalGamepadInput);
                float input_vertical = Input.GetAxis(RotateCameraVerticalGamepadInput);
                float input_run = Input.GetAxis(RunGamepadInput);
                float input_strafe = Input.GetAxis(StrafeGamepadInput);
                float input_menu_vertical = Input.GetAxis(MenuVerticalGamepadInput);
                float input_menu_horizontal = Input.GetAxis(MenuHorizontalGamepadInput);
                // The stick click is read as an axis, and any nonzero value counts as held.
                float input_camera = Input.GetAxis(ChangeCameraGamepadInput);
                bool input_activate = Input.GetButton(ActivateGamepadInput);
                bool input_drop = Input.GetButton(DropGamepadInput);
                bool input_menu = Input.GetButton(MenuOpenGamepadInput);
                bool input_cancel = Input.GetButton(CancelGamepadInput);


                #region menus
                // Because this is recomputed every frame, the flag is true for exactly one frame
                // per menu press. Example: holding menu across three frames gives true, false,
                // false.
                InventoryManager.OpenInputNewState = oldMenuState == false && input_menu == true;
                // While a screen is open, activate and drop are passed on only as down edges. None
                // of the HandleButtonInput handlers run, so triggers and bumpers do nothing.
                if (InventoryManager.InventoryScreenOpen || InventoryManager.TransferScreenOpen) {
                    // Cancel closes both screens, but only on its down edge.
                    if (input_cancel && oldCancelState == false) {
                        InventoryManager.CloseInventoryScreen();
                        InventoryManager.CloseTransferScreen();
                    }
                    InventoryManager.ActivateInputNewState = oldActivateState == false && input_activate == true;
                    InventoryManager.DropInputNewState = oldDropState == false && input_drop == true;

                } else {
                    if (input_menu && oldMenuState == false) {
                        InventoryManager.OpenInventoryScreen();
                    }
                    // The selector gets the activate down edge and keeps its own latch against
                    // repeat activation.
                    Selector.InteractInputNewState = oldActivateState == false && input_activate == true;

                    // Triggers are axes, so isAxis is true and any value above InputMin counts as
                    // held. With no long or chorded callback, each release fires its Use call
                    // however long the trigger was held.
                    HandleButtonInput(GamePadUseRightInput, () => { ActorMotor.UseRight(); }, null, null, null, null, true, false);
                    HandleButtonInput(GamePadUseLeftInput, () => { ActorMotor.UseLeft(); }, null, null, null, null, true, false);
                    HandleButtonInput(DropGamepadInput, () => { ActorMotor.UseAbility(); }, null, null, null, null, true, false);

                    // The right bumper has no chord. A release after 0.4 s or less switches
                    // technique, and a longer hold switches equipment. Example: held for 0.5 s,
                    // the release calls NextRightEquip.
                    HandleButtonInput(GamePadSwitchRightInput, () => { ActorMotor.NextRightTechnique(); }, () => { ActorMotor.NextRightEquip(); }, null, null, "", false, false);
                    // The left bumper takes the right bumper as its chord. Alone it works like the
                    // right bumper. Pressed while the right is held, a quick release calls
                    // NextAbilityEquip and a hold past 0.4 s calls NextAbilityTechnique. The chord
                    // is then marked in chordsInUse, so releasing the right bumper afterwards
                    // switches nothing.
                    HandleButtonInput(GamePadSwitchLeftInput, () => { ActorMotor.NextLeftTechnique(); }, () => { ActorMotor.NextLeftEquip(); }, () => { ActorMotor.NextAbilityEquip(); }, () => { ActorMotor.NextAbilityTechnique(); }, GamePadSwitchRightInput);
                    // A release switches the camera unless the click was held to zoom, which marks
                    // it as a chord.
                    HandleButtonInput(ChangeCameraGamepadInput, () => { CameraManager.SwitchCamera(); }, null, null, null, null, true, false);

                    // Outside the inventory, a fresh activate press leaves the current station
                    // when the inventory's activate flag is not set, a station is in use and no
                    // selectable is in view.
                    if (!InventoryManager.ActivateInputNewState && input_activate && !oldActivateState) {
                        if (ActorMotor.UsingStation && ActorMotor.TargetStation != null) {
                            if (Selector.Target == null) {
                                ActorMotor.StopUsingStation(ActorMotor.TargetStation);
                            }
                        }
                    }

                }
                #endregion
                #region movement
                // Holding the camera stick click while pushing the run axis zooms instead of
                // moving: forward zooms out, back zooms in. oldCameraState requires the click to
                // have been held since the previous frame. A click held to zoom serves as a chord,
                // so its release does not switch the camera.
                if (oldCameraState == true && input_camera != 0 && input_run != 0) {
                    overCamera = true;
                    chordsInUse.Add(ChangeCameraGamepadInput);
                    if (input_run > 0) {
                        CameraManager.ZoomOut(true);
                    } else {
                        CameraManager.ZoomIn();
                    }
                }
                // Run and strafe are sent every frame, with zero when idle, so motion stops as
                // soon as the stick is released; while zooming neither is sent.
                if (!overCamera && (input_run > InputMin || input_run < -InputMin)) {
                    ActorMotor.Run(input_run);
                    moving = true;
                } else if (!overCamera) {
                    ActorMotor.Run(0);
                }
                if (!overCamera && (input_strafe > InputMin || input_strafe < -InputMin)) {
                    ActorMotor.Strafe(input_strafe);
                    moving = true;
                } else if (!overCamera) {
                    ActorMotor.Strafe(0);
                }
                // Camera rotation gets the raw axis with no dead zone, and an explicit 0 when the
                // stick is centred.
                if (input_vertical != 0) {
                    CameraManager.RotateVertical(input_vertical);
                } else {
                    CameraManager.RotateVertical(0);
                }
                if (input_horizontal != 0) {
                    CameraManager.RotateHorizontal(input_horizontal);
                } else {
                    CameraManager.RotateHorizontal(0);
                }
                // The menu up and down flags are level-triggered. They stay true on every frame
                // the D-pad is held past InputMin, and are forced false while zooming.
                if (input_menu_vertical > InputMin && !overCamera) {
                    InventoryManager.UpArrowInputNewState = true;
                } else {
                    InventoryManager.UpArrowInputNewState = false;
                }
                if (input_menu_vertical < -InputMin && !overCamera) {
                    InventoryManager.DownArrowInputNewState = true;
                } else {
                    InventoryManager.DownArrowInputNewState = false;
                }
                // When both axes are inside the dead zone, Stop is sent in addition to Run(0) and
                // Strafe(0).
                if (!overCamera && input_run <= InputMin && input_run >= -InputMin &&
                    input_strafe <= InputMin && input_strafe >= -InputMin) {
                    ActorMotor.Stop();
                }
                #endregion
                // These are saved last, so the next frame's edge tests compare against this
                // frame's values.
                oldCameraState = input_camera != 0;
                oldActivateState = input_activate;
                oldDropState = input_drop;
                oldMenuState = input_menu;
                oldCancelState = input_cancel;



            } else {
                bool forward = Input.GetKey(RunForwardKeyboardInput);
                bool backward = Input.GetKey(RunBackwardKeyboardInput);
                bool left = Input.GetKey(StrafeLeftKeyboardInput);
                bool right = Input.GetKey(StrafeRightKeyboardInput);
                float input_horizontal = Input.GetAxis(RotateCameraHorizontalKeyboardInput);
                float input_vertical = Input.GetAxis(RotateCameraVerticalKeyboardInput);
                // This is true only on the frame f goes down, so a keyboard zoom happens once per
                // press of f, not while it is held.
                bool changeCamera = Input.GetKeyDown(ChangeCameraKeyboardInput);

                // On that frame vertical look is skipped; horizontal look is not.
                if (!changeCamera) {
                    if (input_vertical > InputMin || input_vertical < -InputMin) {
                        CameraManager.RotateVertical(input_vertical);
                    }
                }
                if (input_horizontal > InputMin || input_horizontal < -InputMin) {
                    CameraManager.RotateHorizontal(input_horizontal);
                }
                // Pressing f while w or s is held zooms instead of moving that frame. With both
                // held, ZoomOut and then ZoomIn are both called.
                if (changeCamera && forward | backward) {
                    overCamera = true;
                    if (forward) {
                        CameraManager.ZoomOut(true);
                    }
                    if (backward) {
                        CameraManager.ZoomIn();
                    }
                }


                // Held keys send full-strength ±1 values each frame. When both keys of a pair are
                // held, both calls are made, forward before backward and left before right.
                if (forward && !changeCamera && overCamera == false) {
                    ActorMotor.Run(1);
                    moving = true;
                }
                if (backward && !changeCamera && overCamera == false) {
                    ActorMotor.Run(-1);
                    moving = true;
                }
                if (left && overCamera == false) {
                    ActorMotor.Strafe(-1);
                    moving = true;
                }
                if (right && overCamera == false) {
                    ActorMotor.Strafe(1);
                    moving = true;
                }
                // Stop is sent only when all four keys are up; unlike the gamepad branch, no zero
                // Run or Strafe is sent.
                if (!forward && !backward && !left && !right) {
                    ActorMotor.Stop();
                }
            }


            // This runs in both modes. While moving, the camera is realigned; a first-person
            // camera with nonzero cameraX is also realigned, and Strafe is then called with 0 and
            // true.
            if (moving || (CameraManager.FirstPersonActive && CameraManager.cameraX != 0)) {
                CameraManager.RealignCamera(true);
            }
            if (CameraManager.FirstPersonActive && CameraManager.cameraX != 0) {
                ActorMotor.Strafe(0, true);
            }

        }

        /// <summary>
        /// Must be called once per frame for each input name, since hold time is summed from
        /// Time.deltaTime on each call. Callbacks fire on release, never on press, and shortPress
        /// must be non-null whenever a plain press can occur.
        /// </summary>
        public void HandleButtonInput(string inputName, ShortPress shortPress, LongPress longPress = null,
            ChordedShortPress chordedShortPress = null, ChordedLongPress chordedLongPress = null,
            string chordedInput = "", bool isAxis = false, bool chordIsAxis = false) {

            // The public dictionaries may start null; each one is created on the first call.
            if (HandleButtonInputOldState == null) {
                HandleButtonInputOldState = new Dictionary<string, bool>();
            }
            if (HandleButtonChordedPressed == null) {
                HandleButtonChordedPressed = new Dictionary<string, bool>();
            }
            if (HandleButtonDoublePressStarted == null) {
                HandleButtonDoublePressStarted = new Dictionary<string, bool>();
            }
            if (HandleButtonTimerActive == null) {
                HandleButtonTimerActive = new Dictionary<string, bool>();
            }
            if (HandleButtonChordedTimerActive == null) {
                HandleButtonChordedTimerActive = new Dictionary<string, bool>();
            }
            if (HandleButtonInputInUse == null) {
                HandleButtonInputInUse = new Dictionary<string, bool>();
            }
            if (HandleButtonTimer == null) {
                HandleButtonTimer = new Dictionary<string, float>();
            }
            if (HandleButtonChordedTimer == null) {
                HandleButtonChordedTimer = new Dictionary<string, float>();
            }

            // Each input name gets its default entries on first use and keeps its state across
            // frames after that.
            if (!HandleButtonInputOldState.ContainsKey(inputName)) {
                HandleButtonInputOldState.Add(inputName, false);
            }
            if (!HandleButtonChordedPressed.ContainsKey(inputName)) {
                HandleButtonChordedPressed.Add(inputName, false);
            }
            if (!HandleButtonDoublePressStarted.ContainsKey(inputName)) {
                HandleButtonDoublePressStarted.Add(inputName, false);
            }
            if (!HandleButtonTimerActive.ContainsKey(inputName)) {
                HandleButtonTimerActive.Add(inputName, false);
            }
            if (!HandleButtonChordedTimerActive.ContainsKey(inputName)) {
                HandleButtonChordedTimerActive.Add(inputName, false);
            }
            if (!HandleButtonInputInUse.ContainsKey(inputName)) {
                HandleButtonInputInUse.Add(inputName, false);
            }
            if (!HandleButtonTimer.ContainsKey(inputName)) {
                HandleButtonTimer.Add(inputName, 0);
            }
            if (!HandleButtonChordedTimer.ContainsKey(inputName)) {
                HandleButtonChordedTimer.Add(inputName, 0);
            }

            // Timers advance before input is read, so the release frame's delta is counted.
            // Example: at 60 fps a button held for 25 frames reaches about 0.42 s, past
            // longPressTime, and fires longPress.
            if (HandleButtonChordedTimerActive[inputName]) {
                HandleButtonChordedTimer[inputName] += Time.deltaTime;
            }
            if (HandleButtonTimerActive[inputName]) {
                HandleButtonTimer[inputName] += Time.deltaTime;
            }

            // Axis-read inputs count only above InputMin, so negative axis values never count as
            // held. An empty or null chord name means no chord.
            bool input = isAxis ? Input.GetAxis(inputName) > InputMin : Input.GetButton(inputName);
            bool chordedButtonPressed = (chordedInput != "" && chordedInput != null) ?
                (chordIsAxis ? Input.GetAxis(chordedInput) > InputMin : Input.GetButton(chordedInput)) : false;
            if (input) {
                if (!HandleButtonInputInUse[inputName]) {
                    HandleButtonInputInUse[inputName] = true;
                }
                // While the chord is not held, only start the hold timer on the down edge and
                // return; the callback waits for release. A press that was chorded stays the
                // chord's until release, even if the chord is let go first.
                if (!chordedButtonPressed) {
                    if (!HandleButtonChordedPressed[inputName]) {
                        if (!HandleButtonInputOldState[inputName]) {
                            HandleButtonTimer[inputName] = 0;
                            HandleButtonTimerActive[inputName] = true;
                        }
                        // This stays true while the button is held and marks that a plain press
                        // will fire on release.
                        HandleButtonInputOldState[inputName] = true;
                    }
                    return;
                }
                // With the chord held, start the chord timer on the down edge; the chorded
                // callback waits for release.
                if (!HandleButtonChordedPressed[inputName]) {
                    if (HandleButtonDoublePressStarted[inputName] && HandleButtonChordedTimer[inputName] < doublePressDelayTime) {
                        HandleButtonChordedTimerActive[inputName] = false;
                    }
                    HandleButtonChordedTimer[inputName] = 0;
                    HandleButtonChordedTimerActive[inputName] = true;
                }
                HandleButtonChordedPressed[inputName] = true;
                // A press begun before the chord joined fires no press of its own.
                HandleButtonInputOldState[inputName] = false;
                HandleButtonTimerActive[inputName] = false;
                // Marks the chord button so that its own later release is swallowed in the else
                // branch.
                chordsInUse.Add(chordedInput);
            } else {
                HandleButtonInputInUse[inputName] = false;
                // A button that served as a chord fires no press of its own.
                if (chordsInUse.Remove(inputName)) {
                    HandleButtonInputOldState[inputName] = false;
                    HandleButtonTimerActive[inputName] = false;
                }
                // A plain press that no chord took over fires here once. The flag is then cleared,
                // so the following idle frames fire nothing.
                if (HandleButtonInputOldState[inputName]) {
                    HandleButtonInputOldState[inputName] = false;
                    HandleButtonTimerActive[inputName] = false;
                    // longPress is chosen only when it is given and the hold exceeds
                    // longPressTime. Otherwise shortPress fires, including after a long hold with
                    // no longPress.
                    if (HandleButtonTimer[inputName] > longPressTime && longPress != null) {
                        longPress();
                    } else {
                        shortPress();
                    }
                }

                HandleButtonChordedTimerActive[inputName] = false;
                // A chorded press picks chordedLongPress after a hold past longPressTime when it
                // is given, and otherwise chordedShortPress if given. With neither, the release
                // does nothing.
                if (HandleButtonChordedPressed[inputName]) {
                    if (HandleButtonChordedTimer[inputName] > longPressTime && chordedLongPress != null) {
                        chordedLongPress();
                    } else {
                        if (chordedShortPress != null) {
                            chordedShortPress();
                        }
                    }
                    HandleButtonChordedTimerActive[inputName] = true;
                    HandleButtonDoublePressStarted[inputName] = true;
                }
                // Reset on every released frame, so the chord timer always counts from the next
                // chorded down edge.
                HandleButtonChordedTimer[inputName] = 0;
                HandleButtonChordedPressed[inputName] = false;
            }


        }
    }
}
