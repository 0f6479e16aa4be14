/*
 * Drives the in-game command console through typed keys and mouse clicks, and checks both its
 * editing behaviour and the commands it runs on actors. Command types a line, submits it with
 * return and plays one more empty frame, so the command's effects are in place before the asserts.
 * Commands name actors by their lowercased instance IDs, read from Game.Mira and Game.Player.
 */
using BrireLor.Example;
using UnityEngine;
using Xunit;

namespace BrireLor.Tests
{
    public class ConsoleTests
    {
        /// <summary>
        /// The console is looked up on every access rather than cached, so each test gets the
        /// console of the scene it just started.
        /// </summary>
        private static CommandConsole Console
        {
            get { return Game.Get<CommandConsole>("Console"); }
        }

        private static void Command(string text)
        {
            Game.Type(text);
            Game.Play("return");
            Game.Play("");
        }

        [Fact]
        public void ConsoleTypesClicksRunsAndRemembers()
        {
            Game.Start();
            // The backquote key toggles the console, and one more frame lets its wrapper become
            // active.
            Game.Play("`");
            Game.Play("");
            Assert.True(Console.ConsoleWrapper.activeSelf);

            // With no history yet, the up arrow leaves the input empty, and submitting it answers.
            Game.Play("up");
            Game.Play("return");
            Game.Play("");
            Assert.DoesNotContain(EngineHost.Log, line => line.Contains("Exception"));
            // The empty submission puts the INVALID COMMAND reply in the input box and logs no
            // exception.
            Assert.Equal("INVALID COMMAND", Console.ConsoleInput);

            Game.Type("kill ");
            // Clicking Mira at that screen point completes the partly typed command with her
            // instance ID.
            Game.Play("mouse:1250,540 mouse0");
            Assert.Equal("kill " + Game.Mira.InstanceID, Console.ConsoleInput);
            Game.Play("backspace");
            Game.Play("");
            Game.Type("a");
            Game.Play("return");
            Game.Play("");
            Assert.False(Game.Mira.Alive);
            Assert.Equal("", Console.ConsoleInput);

            Command("dance");
            // History runs newest first: the reply to the invalid dance, then dance, then the kill
            // line as it was edited.
            Assert.StartsWith("INVALID COMMAND\ndance\nkill " + Game.Mira.InstanceID.Substring(0, 4) + "a\n", Console.ConsoleText.text);
            Game.Type("k");
            Assert.Equal("k", Console.ConsoleInput);

            // Up recalls the most recent command and replaces the partly typed k.
            Game.Play("up");
            Assert.Equal("dance", Console.ConsoleInput);
            Game.Play("`");
            Game.Play("");
            Assert.False(Console.ConsoleWrapper.activeSelf);
        }

        [Fact]
        public void ConsoleCommandsActOnTheNamedActor()
        {
            Game.Start();
            string mira = Game.Mira.InstanceID.ToLower();
            InstanceManager instances = Game.Get<InstanceManager>("Instances");
            Console.CommandConsoleOpen = true;

            Command("kill " + mira);
            // resurrect is sent as a member call on her ID and brings her back with 1 health.
            Command(mira + ".resurrect");
            Assert.True(Game.Mira.Alive);
            Assert.Equal(1, Game.Mira.Health, 0);

            Command("tgm " + mira);
            Assert.True(Game.Mira.Invincible);

            // setplayer moves the active PlayerAgent from Vestax Ulix to Mira, and naming the
            // player's own ID moves it back.
            Command("setplayer " + mira);
            Assert.True(Game.Get<Transform>("Mira Hollow/PlayerAgent").gameObject.activeSelf);
            Assert.False(Game.Get<Transform>("Vestax Ulix/PlayerAgent").gameObject.activeSelf);
            Command("setplayer " + Game.Player.InstanceID.ToLower());
            Assert.False(Game.Get<Transform>("Mira Hollow/PlayerAgent").gameObject.activeSelf);
            Assert.True(Game.Get<Transform>("Vestax Ulix/PlayerAgent").gameObject.activeSelf);

            // A spawn with a count of 2 brings the instance list to 4. respawn adds a fifth entry,
            // but only 4 entries are still live objects, so one slot is left empty.
            Command("spawn " + mira + " 2");
            Assert.Equal(4, instances.Instances.Length);
            Command("respawn " + mira);
            Assert.Equal(5, instances.Instances.Length);
            Assert.Equal(4, System.Array.FindAll(instances.Instances, instance => instance).Length);

            // After despawn, a lookup by her ID yields no live object.
            Command("despawn " + mira);
            Assert.False(instances.GetInstanceByID(mira));
        }
    }
}
