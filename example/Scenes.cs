/*
 * Registers the two scenes with EngineHost by name, each paired with the method that builds its
 * objects, and builds the main menu. The menu holds a logo, its shadow, and a MenuOptions parent
 * with one child per option. A MainMenu component is then handed the logo, the shadow and that
 * parent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrireLor.Example
{
    /// <summary>
    /// Registers the game's scenes with the engine, as the build settings do in Unity, and builds
    /// the main menu.
    /// </summary>
    public static class Scenes
    {
        public const string MainMenu = "Main Menu";
        public const string Game = "New Game Demo Scene";

        public static void Register()
        {
            EngineHost.RegisterScene(MainMenu, BuildMainMenu);
            EngineHost.RegisterScene(Game, GameScene.Build);
        }

        private static void BuildMainMenu()
        {
            GameObject logo = new GameObject("Logo");
            logo.AddComponent<Image>();
            GameObject logoShadow = new GameObject("LogoShadow");
            logoShadow.AddComponent<Image>();
            GameObject options = new GameObject("MenuOptions");
            foreach (string option in new[] { "New Game", "Load Game", "Settings", "Quit" })
            {
                GameObject button = new GameObject(option);
                button.transform.parent = options.transform;
                // Each button's path is MenuOptions/label, so a command can reach
                // MenuOptions/New_Game by writing underscores for spaces.
                button.AddComponent<Text>().text = option;
            }
            MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
            menu.Logo = logo;
            menu.LogoShadow = logoShadow;
            menu.MenuOptions = options;
        }
    }
}
