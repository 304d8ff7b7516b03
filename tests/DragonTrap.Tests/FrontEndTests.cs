/*
 * Drives the front end by key presses and single frames, from the logo through the title to the
 * menu, then into a new game, the key definition, the help pages and the continue list. Each test
 * starts its own engine and stops it in finally, so the engine and the message box watcher end
 * even when an assertion fails. Tests that write config.txt or a save file delete it when done.
 * ToMenu is the common path into the menu.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace DragonTrap.Tests
{
    public class FrontEndTests
    {
        /// <summary>
        /// From the start to the main menu by keys, the hand on NEW GAME.
        /// </summary>
        static OptionsScene ToMenu(GameEngine engine)
        {
            // Start only asks for the Init scene, so two frames are run before the logo is
            // expected to be current.
            engine.Frames(2);
            Assert.IsType<LogoScene>(engine.Scene());
            engine.Press(Keys.Space);
            // The limit covers the fade between scenes. RunUntil checks the type when it stops, so
            // a scene that never comes fails as a type mismatch rather than hanging.
            engine.RunUntil<TitleScene>(200);
            engine.Press(Keys.Return);
            return engine.RunUntil<OptionsScene>(60);
        }

        [Fact]
        public void LogoComesFirstAndAKeyLeadsToTheTitleAndTheMenu()
        {
            GameEngine engine = Harness.Start();
            try { ToMenu(engine); }
            finally { engine.Stop(); }
        }

        [Fact]
        public void NewGameTellsTheIntroThenStartsInTheCastle()
        {
            GameEngine engine = Harness.Start();
            try
            {
                ToMenu(engine);
                // With the hand on NEW GAME, Return starts the intro scene.
                engine.Press(Keys.Return);
                engine.RunUntil<BeforeCastleScene>(60);
                // Five Space presses, each followed by 45 frames, step through the intro text
                // until the castle map loads.
                for (int i = 0; i < 5; i++)
                {
                    engine.Press(Keys.Space);
                    engine.Frames(45);
                }
                GameMap map = engine.RunUntilMap("castle1.txt");
                PlayerStatus stats = GameEngine.Game.GetPlayerStats();
                // A new game has no gold and one medicine container. Both values go in one array,
                // so a failure shows them together.
                Assert.Equal(new[] { 0, 1 }, new[] { stats.Gold, stats.MedicineContainers });
                // The player starts 16 pixels right of door 1, the same offset MapTests uses for
                // standing in front of a door.
                Assert.Equal(map.FindDoor(1).X + 16, GameEngine.Game.GetPlayer().X);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void DefinedKeysAreSavedAndReadAtTheNextStart()
        {
            GameEngine engine = Harness.Start();
            try
            {
                ToMenu(engine);
                // Two Ups from NEW GAME reach the key definition entry, one step above the help
                // entry used in the help test.
                engine.Press(Keys.Up);
                engine.Press(Keys.Up);
                engine.Press(Keys.Return);
                engine.Press(Keys.Return);
                // W is given where the keys are asked for; the second engine below checks that Up
                // now maps to it.
                engine.Press(Keys.W);
                engine.Press(Keys.W);
                engine.Press(Keys.Return);
                // The file is looked for in the working directory, the same place it is deleted
                // from below.
                Assert.True(File.Exists("config.txt"));
            }
            finally { engine.Stop(); }
            engine = Harness.Start();
            // A fresh engine reads config.txt as it starts, and the mapping is compared as the
            // DirectInput key code cast to int.
            try { Assert.Equal((int)Microsoft.DirectX.DirectInput.Key.W, engine.GetKeyMapping(GameKey.Up)); }
            finally
            {
                engine.Stop();
                // Deleted in finally so the defined keys never reach later tests, which run one at
                // a time because parallel runs are turned off for the assembly.
                File.Delete("config.txt");
            }
        }

        [Fact]
        public void HelpTurnsItsPagesThenReturnsToTheMenu()
        {
            GameEngine engine = Harness.Start();
            try
            {
                ToMenu(engine);
                engine.Press(Keys.Up);
                engine.Press(Keys.Return);
                engine.RunUntil<HelpScene>(60);
                // Thirteen presses turn pages without leaving help. The fourteenth press, below,
                // leads back to the menu.
                for (int i = 0; i < 13; i++) engine.Press(Keys.Space);
                Assert.IsType<HelpScene>(engine.Scene());
                engine.Press(Keys.Space);
                engine.RunUntil<OptionsScene>(60);
                // A word as long as a line stands alone on its own line.
                System.Threading.Tasks.Task<GameTextParagraph> wrap = System.Threading.Tasks.Task.Run(() => new GameTextParagraph("AB " + new string('C', 32) + " D"));
                // The paragraph is built on a task with a five-second wait, so a wrap that never
                // finishes fails the test instead of stalling the run.
                Assert.True(wrap.Wait(5000));
                // "AB", the 32-C word and "D" give three lines, with the long word alone on the
                // middle one.
                Assert.Equal(3, ((GameText[])Harness.Get(wrap.Result, "textLines")).Length);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void ContinueListsTheSavedSlotsAndLoadsTheChosenOneInTown()
        {
            // Old saves are removed first so the continue list holds only the slot written here.
            foreach (string f in Directory.GetFiles(".", "SAVE*.dt")) File.Delete(f);
            GameEngine engine = Harness.Start();
            try
            {
                engine.NewGame();
                GameEngine.Game.GetPlayerStats().GiveGold(123);
                GameEngine.Game.SaveGameToSlot(2);
                GameEngine.Game.GotoSpecialScene(SpecialScenes.Options);
                OptionsScene menu = engine.RunUntil<OptionsScene>();
                // Down from NEW GAME selects the continue entry.
                engine.Press(Keys.Down);
                engine.Press(Keys.Return);
                // With only SAVE2.dt present, the menu lists slot 2 first and leaves its other
                // three entries at zero.
                Assert.Equal(new[] { 2, 0, 0, 0 }, (int[])Harness.Get(menu, "slots"));
                // Return loads the listed slot. The game resumes in town with the 123 gold given
                // before saving.
                engine.Press(Keys.Return);
                engine.RunUntilMap("town.txt");
                Assert.Equal(123, GameEngine.Game.GetPlayerStats().Gold);
            }
            finally
            {
                engine.Stop();
                File.Delete("SAVE2.dt");
            }
        }
    }
}
