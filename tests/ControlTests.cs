/*
 * Plays gamepad and keyboard input into the scene and checks how the player's movement, stamina,
 * camera rig, head turn, stations, grapple and selector respond. Each test starts the scene and
 * fetches components on the player's agent by the Agent path. It then advances frames with
 * Game.Play, which can be given a frame count. Many expected values come from those counts: for
 * example, 60 frames of full stick move the body 1 unit.
 */
using UnityEngine;
using Xunit;

namespace BrireLor.Tests
{
    public class ControlTests
    {
        private const string Agent = "Vestax Ulix/PlayerAgent";

        [Fact]
        public void GamepadAndKeyboardMoveThePlayer()
        {
            Game.Start();
            Transform body = Game.Player.transform;
            Animator animator = Game.Player.GetComponent<Animator>();

            // Sixty frames of full forward stick move the body 1 unit.
            Game.Play("axis:LeftAnalogVertical=1", 60);
            Assert.Equal(1, body.position.z, 2);
            Assert.Equal(1f, animator.Parameters["InputVertical"]);
            Game.Play("axis:LeftAnalogHorizontal=1", 60);
            Assert.Equal(1, body.position.x, 2);
            float x = body.position.x;
            // Both axes at 0.005 fall below the input that moves anything: neither coordinate
            // changes, and the animator sees zero magnitude.
            Game.Play("axis:LeftAnalogVertical=0.005 axis:LeftAnalogHorizontal=0.005", 60);
            Assert.Equal(1, body.position.z, 2);
            Assert.Equal(x, body.position.x);
            Assert.Equal(0f, animator.Parameters["InputMagnitude"]);

            // With gamepad mode off the keys drive the body; a takes back the unit of x that the
            // stick added earlier.
            Game.Get<PlayerInputManager>(Agent).InputModeGamepad = false;
            Game.Play("w", 60);
            Game.Play("a", 60);
            Assert.Equal(2, body.position.z, 2);
            Assert.Equal(0, body.position.x, 2);
            Game.Play("");
            ActorMotor motor = Game.Player.GetComponent<ActorMotor>();
            Assert.False(motor.Moving);

            // Without animation, as after death, a turn is about the up axis, at its rate a second.
            Game.Player.Alive = false;
            Game.Play("");
            for (int i = 0; i < 60; i++)
            {
                motor.Rotate(1);
                Game.Play("");
            }
            Assert.Equal(0, body.eulerAngles.x, 3);
            Assert.Equal(motor.NonAnimatedSpeedMult, body.eulerAngles.y, 3);
        }

        [Fact]
        public void SprintDrainsStamina()
        {
            Game.Start();
            ActorStatistics player = Game.Player;
            ActorMotor motor = player.GetComponent<ActorMotor>();
            // From 10 stamina, the first sprint frame costs 2.
            player.Stamina = 10;
            motor.StartSprint();
            Game.Play("");
            Assert.Equal(8, player.Stamina, 3);

            // The sprint pays its steps down to zero, ends when what is left can't pay a step,
            // and recovery starts again at its rate per second.
            Game.Play("", 5);
            Assert.False(motor.Sprinting);
            float low = player.Stamina;
            Assert.Equal(0, low, 1);
            // Sixty idle frames recover exactly StaminaRecoveryRate, so 60 frames count here as
            // one second of recovery.
            Game.Play("", 60);
            Assert.Equal(low + player.StaminaRecoveryRate, player.Stamina, 3);
        }

        [Fact]
        public void CameraCyclesTurnsZoomsAndHandsItselfOn()
        {
            Game.Start();
            PlayerCameraManager cameras = Game.Get<PlayerCameraManager>(Agent);
            // From the start, one stick click and a frame make the centre camera active, and that
            // camera is handed to both the fog data and the water module.
            Game.Play("axis:RightStickClick=1");
            Game.Play("");
            Assert.Same(cameras.CenterCamera, cameras.ActiveCamera);
            Assert.False(cameras.FirstPersonActive);
            Camera centre = cameras.CenterCamera.GetComponentInChildren<Camera>();
            Assert.Same(centre, Game.Get<FogVolumeData>("FogData").GameCamera);
            Assert.Same(centre.transform, Game.Get<Suimono.Core.SuimonoModule>("Water").setCamera);

            // Holding the stick click while pushing forward zooms out one step, without walking.
            float lensZ = centre.transform.localPosition.z;
            // The first held frame only begins the hold. Body z is read after it, so the second
            // frame's zoom of 0.1 is checked against a body that has not moved.
            Game.Play("axis:RightStickClick=1 axis:LeftAnalogVertical=1");
            float bodyZ = Game.Player.transform.position.z;
            Game.Play("axis:RightStickClick=1 axis:LeftAnalogVertical=1");
            Assert.Equal(lensZ + 0.1f, centre.transform.localPosition.z, 3);
            Assert.Equal(bodyZ, Game.Player.transform.position.z);
            Game.Play("");
            Assert.Same(cameras.CenterCamera, cameras.ActiveCamera);
            // From the centre, one click selects the right camera, and two more clicks reach first
            // person.
            Game.Play("axis:RightStickClick=1");
            Game.Play("");
            Assert.Same(cameras.RightCamera, cameras.ActiveCamera);
            Assert.False(cameras.CenterCamera.activeSelf);
            Game.Play("axis:RightStickClick=1");
            Game.Play("");
            Game.Play("axis:RightStickClick=1");
            Game.Play("");
            Assert.Same(cameras.FirstPersonCamera, cameras.ActiveCamera);
            Assert.True(cameras.FirstPersonActive);

            // Back to the centre: turning right beyond the head's band turns the head with it.
            Game.Play("axis:RightStickClick=1");
            Game.Play("");
            // Thirty-six frames of full right stick give a cameraX of 120, past the head's band,
            // so the head turns too.
            Game.Play("axis:RightAnalogHorizontal=1", 36);
            Assert.Equal(120, cameras.cameraX, 1);
            Assert.Equal(300, Game.Get<Transform>("Vestax Ulix/Head").eulerAngles.y, 1);

            // Moving realigns the body with the camera.
            Game.Play("axis:LeftAnalogVertical=1");
            Assert.Equal(0, cameras.cameraX);
            Assert.Equal(120, Game.Player.transform.eulerAngles.y, 1);

            // Realigning without the body brakes the turn and turns the camera back with it.
            float rest = cameras.ActiveCamera.transform.eulerAngles.y;
            // Nine frames turn the camera away. Twenty RealignCamera calls with no frames between
            // them bring cameraX back to 0 and the camera back to the yaw read before.
            Game.Play("axis:RightAnalogHorizontal=1", 9);
            for (int i = 0; i < 20; i++)
            {
                cameras.RealignCamera();
            }
            Assert.Equal(0, cameras.cameraX);
            Assert.Equal(rest, cameras.ActiveCamera.transform.eulerAngles.y, 1);

            // A look target to the body's right turns the head to it, past the band.
            Transform head = Game.Get<Transform>("Vestax Ulix/Head");
            // The mark is placed one unit to the player's right, level with the head.
            GameObject mark = new GameObject("Mark");
            mark.transform.position = head.position + Game.Player.transform.right;
            Game.Get<HeadTurn>(Agent).LookTarget = mark.transform;
            Game.Play("");
            Assert.Equal(Game.Player.transform.eulerAngles.y + 90 + 180 - 360, head.eulerAngles.y, 1);
        }

        [Fact]
        public void ZoomFollowsTheLensWithinItsLimitsAndASwitchStartsAtRest()
        {
            Game.Start();
            PlayerCameraManager cameras = Game.Get<PlayerCameraManager>(Agent);
            // button:RightStickClick is a press rather than an axis value; one press and a frame
            // select the centre camera.
            Game.Play("button:RightStickClick");
            Game.Play("");
            Transform lens = cameras.CenterCamera.transform.GetChild(0);
            float start = lens.localPosition.z;
            // The lens is turned for 27 frames before zooming, so the test can check that zoom
            // moves it only along z and keeps x at 0.
            Game.Play("axis:RightAnalogHorizontal=1", 27);
            Game.Play("button:RightStickClick");
            // Thirty frames of click held with full forward stick drive the zoom to CameraMaxZoom
            // and no further; full back stick reaches CameraMinZoom.
            Game.Play("button:RightStickClick axis:LeftAnalogVertical=1", 30);
            Assert.Equal(0, lens.localPosition.x, 3);
            Assert.Equal(start + cameras.CameraMaxZoom, lens.localPosition.z, 3);
            Game.Play("button:RightStickClick axis:LeftAnalogVertical=-1", 30);
            Assert.Equal(start + cameras.CameraMinZoom, lens.localPosition.z, 3);

            // A switch undoes the turn and the zoom, so the run that follows goes straight.
            Game.Play("");
            // Switching to the right camera puts the lens back at its starting z and drops the
            // turn, so 40 frames of forward stick keep yaw at 0 and carry the player forward.
            Game.Play("button:RightStickClick");
            Game.Play("");
            Assert.Same(cameras.RightCamera, cameras.ActiveCamera);
            Assert.Equal(start, lens.localPosition.z, 3);
            Game.Play("axis:LeftAnalogVertical=1", 40);
            Assert.Equal(0, Game.Player.transform.eulerAngles.y, 2);
            Assert.True(Game.Player.transform.position.z > 0.5f);
        }

        [Fact]
        public void CameraPitchStopsAtItsLimit()
        {
            Game.Start();
            PlayerCameraManager cameras = Game.Get<PlayerCameraManager>(Agent);
            Game.Play("axis:RightStickClick=1");
            Game.Play("");
            // A hundred and twenty frames of up stick stop the pitch between 85 and CameraMaxY.
            // The 240 frames down cross the whole range and stop between CameraMinY and -65.
            Game.Play("axis:RightAnalogVertical=1", 120);
            Assert.InRange(cameras.cameraY, 85, cameras.CameraMaxY);
            Game.Play("axis:RightAnalogVertical=-1", 240);
            Assert.InRange(cameras.cameraY, cameras.CameraMinY, -65);
        }

        [Fact]
        public void StickDirectionsFollowTheirSigns()
        {
            Game.Start();
            PlayerInputManager input = Game.Get<PlayerInputManager>(Agent);
            // The right stick decides the direction: negative horizontal means left and positive
            // vertical means top. Passing true reads the left stick instead, and no input gives
            // MidMid.
            Game.Play("axis:RightAnalogHorizontal=1");
            Assert.Equal(InputDirection.MidRight, input.GetInputDirection());
            Game.Play("axis:RightAnalogHorizontal=-0.5 axis:RightAnalogVertical=0.5");
            Assert.Equal(InputDirection.TopLeft, input.GetInputDirection());
            Game.Play("axis:LeftAnalogHorizontal=0.5 axis:LeftAnalogVertical=-0.5");
            Assert.Equal(InputDirection.BottomRight, input.GetInputDirection(true));
            Game.Play("");
            Assert.Equal(InputDirection.MidMid, input.GetInputDirection(true));
        }

        [Fact]
        public void StationMountsAtTheAnchorAndActivateDismounts()
        {
            Game.Start();
            ActorMotor motor = Game.Player.GetComponent<ActorMotor>();
            Animator animator = Game.Player.GetComponent<Animator>();
            // StartUsingStation names the Bench object; one frame later the player is mounted at
            // Bench/Seat, even with the stick held forward.
            Assert.Null(Game.Send("Vestax_Ulix.StartUsingStation=Bench"));
            Game.Play("axis:LeftAnalogVertical=1");

            Assert.True(motor.UsingStation);
            Assert.Equal(Game.Get<Transform>("Bench/Seat").position, motor.transform.position);
            Assert.Equal(2, animator.Parameters["MountType"]);
            Assert.Equal(true, animator.Parameters["Mounted"]);
            Assert.Contains("MountingStart", animator.Triggers);
            Assert.Contains("Bench: sat down", EngineHost.Log);
            // Mounting sets cameraX to 15, and five frames later the body's rotation matches the
            // seat's.
            Assert.Equal(15, Game.Get<PlayerCameraManager>(Agent).cameraX);
            Game.Play("", 5);
            Assert.Equal(Game.Get<Transform>("Bench/Seat").eulerAngles, motor.transform.eulerAngles);

            // The A button dismounts, ending the mount state in the animator and in the bench's
            // log.
            Game.Play("button:AButton");
            Assert.False(motor.UsingStation);
            Assert.Equal(false, animator.Parameters["Mounted"]);
            Assert.Contains("MountingEnd", animator.Triggers);
            Assert.Contains("Bench: stood up", EngineHost.Log);

            // Standing up, the stick walks a straight line.
            Game.Play("axis:LeftAnalogVertical=1", 10);
            // Heading is read after 10 frames, so any turn left over from standing up is over; the
            // next 20 frames must keep it, with cameraX back at 0.
            float heading = motor.transform.eulerAngles.y;
            Game.Play("axis:LeftAnalogVertical=1", 20);
            Assert.Equal(heading, motor.transform.eulerAngles.y, 2);
            Assert.Equal(0, Game.Get<PlayerCameraManager>(Agent).cameraX);
        }

        [Fact]
        public void GrappleAttachesSticksAndPullsThenReleasesWhenTooFar()
        {
            Game.Start();
            Grapple grapple = Game.Get<Grapple>(Agent);
            // Fire1 throws the hook, which attaches at once and rests at z 19.5; on the next frame
            // it sticks to what it hit.
            Game.Play("axis:Fire1=1");
            Assert.True(grapple.isAttached);
            Assert.Contains("Attaching", EngineHost.Log);
            GameObject hook = Game.Get<Transform>("Hook(Clone)").gameObject;
            Assert.Equal(19.5f, hook.transform.position.z, 2);
            Game.Play("");
            Assert.True(hook.GetComponent<GrappleAttachment>().CollisionStuck);

            // Input waits a second; then a release and a press within half a second pull. The
            // player's fist, swung on the way, hits Mira as he flies past her.
            ActorStatistics mira = Game.Mira;
            mira.CanHealH = false;
            mira.Health = 100;
            mira.transform.position = new Vector3(0.8f, 0, 5);
            Game.Play("", 53);
            // The trigger swing begins here, so the fist is live while the player flies past Mira
            // at (0.8, 0, 5).
            Game.Play("axis:RightTrigger=1");
            Game.Play("", 8);
            Assert.Contains("Starting Dettachment", EngineHost.Log);
            Game.Play("axis:Fire1=1");
            Assert.Contains("Pulling", EngineHost.Log);
            Game.Play("", 30);
            Assert.True(Game.Player.transform.position.z > 5);
            // The 93 left mean that the fist's pass took 7 from her.
            Assert.Equal(93, mira.Health);

            // A hundred and fifty more frames take the player far enough for the hook to let go;
            // the false check means the hook object was destroyed.
            Game.Play("", 150);
            Assert.False(grapple.isAttached);
            Assert.False(hook);
        }

        [Fact]
        public void GrappleDetachesWithoutASecondPress()
        {
            Game.Start();
            Grapple grapple = Game.Get<Grapple>(Agent);
            LineRenderer chain = Game.Get<LineRenderer>("Chain");

            // Turned to the chest, the hook faces the way the player does.
            Game.Player.transform.eulerAngles = new Vector3(0, 90, 0);
            // StartGrapple throws the hook without any Fire1 input.
            grapple.StartGrapple();
            Game.Play("");
            Assert.True(grapple.isAttached);
            Assert.Equal(90, Game.Get<Transform>("Hook(Clone)").eulerAngles.y, 1);

            // The chain keeps one material while it is drawn, and is hidden once the hook detaches.
            Game.Play("", 62);
            // The material is read while the chain is drawn and compared a frame later, so it must
            // stay the same instance rather than be replaced each frame.
            Material material = chain.material;
            Game.Play("");
            Assert.Same(material, chain.material);
            Assert.Equal(1, chain.startWidth);
            // With no second press, 37 more frames reach detachment: the hook object is gone and
            // the chain width drops to 0.
            Game.Play("", 37);
            Assert.Contains("Detaching", EngineHost.Log);
            Assert.False(grapple.isAttached);
            Assert.Null(BrireLor.Example.ScenePath.Find("Hook(Clone)"));
            Assert.Equal(0, chain.startWidth);

            // Far from the last hook point, a new hook still attaches.
            Game.Player.transform.eulerAngles = Vector3.zero;
            // Sixty frames let the earlier detach settle; then the player moves to z -11.5 and
            // Mira to z -5, in the hook's path.
            Game.Play("", 60);
            Game.Player.transform.position = new Vector3(0, 0, -11.5f);
            Game.Mira.transform.position = new Vector3(0, 0, -5);
            grapple.StartGrapple();
            Game.Play("");
            Assert.True(grapple.isAttached);

            // A hooked actor pulled beyond the break range is let go and forgotten: the next hook
            // sits on the cliff and pulls the player.
            Game.Play("", 62);
            Game.Play("axis:Fire1=1");
            // After the wait, one press and 130 held frames drag Mira beyond the break range.
            Game.Play("axis:Fire1=1", 130);
            Assert.True(grapple.isAttached);
            Assert.NotNull(BrireLor.Example.ScenePath.Find("Hook(Clone)"));
            float before = Game.Player.transform.position.z;
            Game.Play("", 62);
            Game.Play("axis:Fire1=1");
            Game.Play("", 30);
            Assert.True(Game.Player.transform.position.z > before + 5);
        }

        [Fact]
        public void HeldAtTheChainsEndTheRopeFollowsAndABreakLetsGo()
        {
            Game.Start();
            Grapple grapple = Game.Get<Grapple>(Agent);
            GameObject rope = new GameObject("Rope");
            // With ropeSegment set, the grapple has an object to line up with the chain; once
            // attached, its up axis points along +z toward the hook.
            grapple.ropeSegment = rope;
            grapple.StartGrapple();
            Game.Play("", 62);
            Assert.True(grapple.isAttached);
            Assert.Equal(1, rope.transform.up.z, 2);

            // At the end of the chain and moving fast, the player is held back.
            Rigidbody body = Game.Player.GetComponent<Rigidbody>();
            // At z -10.8, with a sideways speed of 30, the player is held by the chain, and the
            // velocity is changed but not zeroed.
            Game.Player.transform.position = new Vector3(0, 0, -10.8f);
            body.velocity = new Vector3(30, 0, 0);
            Game.Play("");
            Assert.NotEqual(Vector3.zero, body.velocity);

            // Beyond the break range the hook goes, and the hold with it.
            Game.Player.transform.position = new Vector3(0, 0, -20);
            Game.Play("");
            Assert.False(grapple.isAttached);
            Vector3 position = Game.Player.transform.position;
            Game.Play("", 10);
            Assert.Equal(Vector3.zero, body.velocity);
            Assert.Equal(position, Game.Player.transform.position);
        }

        [Fact]
        public void SelectorPromptsAndPicksUpOrOpens()
        {
            Game.Start();
            ActorStatistics player = Game.Player;
            Selector selector = Game.Get<Selector>(Agent);
            // At the start the player faces the torch, and the prompt reads Pick up Torch in red.
            Assert.Equal("Pick up Torch", selector.TightSelectorText.text);
            Assert.Equal(Color.red, selector.TightSelectorText.color);

            // A press and two frames pick up the torch: Contents at 5 becomes 2, the torch leaves
            // the scene, and the prompt clears back to the default icon.
            Game.Play("button:AButton");
            Game.Play("", 2);
            Assert.Equal(2, player.Inventory.Inventory.Contents[5]);
            Assert.Null(BrireLor.Example.ScenePath.Find("Torch"));
            Assert.Equal("", selector.TightSelectorText.text);
            Assert.Same(selector.DefaultIcon, selector.TightSelectorIcon.sprite);

            // Turned to 90 degrees the player faces the chest, whose prompt is white with the
            // Chest icon; a press opens the transfer screen with the chest as the other side.
            player.transform.eulerAngles = new Vector3(0, 90, 0);
            Game.Play("");
            Assert.Equal("Open Old Chest", selector.TightSelectorText.text);
            Assert.Equal(Color.white, selector.TightSelectorText.color);
            Assert.Equal("Chest", selector.TightSelectorIcon.sprite.name);
            Game.Play("button:AButton");
            Assert.True(player.Inventory.TransferScreenOpen);
            Assert.Same(Game.Get<Container>("Chest"), player.Inventory.TransferOther);
        }
    }
}
