/*
 * Checks the main menu scene: an intro fade that runs on real time while the time scale is 0.25,
 * skipping it with the space key, and menu calls that load scenes or ask to quit. The frame counts
 * take 60 frames as one real second, as the 7 * 60 and 6 * 60 steps show.
 */
using BrireLor.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BrireLor.Tests
{
    public class MenuTests
    {
        [Fact]
        public void IntroFadesInOnRealTimeAndSpaceSkipsToTheEnd()
        {
            Game.Open(Scenes.MainMenu);
            Game.Play("");
            Image logo = Game.Get<Image>("Logo");
            Image shadow = Game.Get<Image>("LogoShadow");
            Transform options = Game.Get<Transform>("MenuOptions");
            Assert.Equal(0.25f, Time.timeScale);
            Assert.Equal(0, logo.color.a);
            Assert.False(options.gameObject.activeSelf);

            // Seven seconds of real time: the shadow (6 s) fades in, the logo (8 s) not yet.
            Game.Play("", 7 * 60);
            Assert.True(shadow.color.a > 0);
            Assert.Equal(0, logo.color.a);
            Assert.False(options.gameObject.activeSelf);

            // Six more seconds make thirteen in all, past the logo's 8 s, so the logo has started
            // to show and the options are on.
            Game.Play("", 6 * 60);
            Assert.True(logo.color.a > 0);
            Assert.True(options.gameObject.activeSelf);

            Game.Open(Scenes.MainMenu);
            Game.Play("");
            // Space jumps to the end: the logo is fully opaque and the shadow stops at 0.67 alpha.
            Game.Play("space");
            Assert.Equal(new Color(1, 1, 1, 1), Game.Get<Image>("Logo").color);
            Assert.Equal(0.67f, Game.Get<Image>("LogoShadow").color.a);
            Assert.True(Game.Get<Transform>("MenuOptions").gameObject.activeSelf);
        }

        [Fact]
        public void MenuChoicesAskForTheirScenesOrQuit()
        {
            Game.Open(Scenes.MainMenu);
            Game.Play("");
            // Neither scene can be loaded here, so each request only logs an error and the main
            // menu stays open.
            Assert.Null(Game.Send("MainMenu.LoadGame"));
            Assert.Null(Game.Send("MainMenu.OpenSettings"));
            Game.Play("");
            Assert.Contains(EngineHost.Log, line => line.StartsWith("Scene 'Load Game' couldn't be loaded"));
            Assert.Contains(EngineHost.Log, line => line.StartsWith("Scene 'Settings Menu' couldn't be loaded"));
            Assert.Equal(Scenes.MainMenu, EngineHost.SceneName);

            Assert.Null(Game.Send("MainMenu.QuitGame"));
            Assert.True(EngineHost.QuitRequested);

            // A new game loads the game scene and puts the time scale back to 1.
            Assert.Null(Game.Send("MainMenu.NewGame"));
            Game.Play("");
            Assert.Equal(Scenes.Game, EngineHost.SceneName);
            Assert.Equal(1, Time.timeScale);
        }
    }
}
