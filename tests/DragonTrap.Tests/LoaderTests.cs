using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace DragonTrap.Tests
{
    public class LoaderTests
    {
        /// <summary>
        /// Ends the game from inside the loop, as the quit dialog does.
        /// </summary>
        class QuitScene : Scene
        {
            public static Size WindowSize;

            public override void Update(bool inFade)
            {
                WindowSize = GameEngine.Framework.Window().Size;
                GameEngine.Framework.Quit();
            }
        }

        [Fact]
        public void PlayHidesTheLoaderStartsTheGameWithTheOptionsChosenAndClosesTheLoaderWhenItEnds()
        {
            Loader loader = new Loader();
            ((CheckBox)Harness.Get(loader, "doubleSize")).Checked = true;
            bool loaderVisible = true;
            Timer quit = new Timer();
            quit.Tick += delegate
            {
                quit.Stop();
                loaderVisible = loader.Visible;
                GameEngine.Framework.ChangeScene(new QuitScene());
            };
            loader.Shown += delegate { quit.Start(); ((Button)Harness.Get(loader, "play")).PerformClick(); };
            loader.ShowDialog();
            Assert.Equal(new Size(640, 480), QuitScene.WindowSize);
            Assert.False(loaderVisible);
        }

        [Fact]
        public void ACustomMapBesideTheExeIsTheFirstMapPlayedAndANameWithoutExtensionIsRefused()
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(GameEngine).Assembly.Location), "mymap.txt");
            using (Stream map = typeof(GameEngine).Assembly.GetManifestResourceStream("DragonTrap.Resources.Maps.castle1.txt"))
            using (Stream copy = File.Create(file)) map.CopyTo(copy);
            GameEngine engine = Harness.Start(customMap: "mymap.txt");
            try
            {
                GameMap map = engine.RunUntil<GameMap>(60);
                Assert.Equal("mymap.txt", map.MapFilename);
                engine.Frames(10);
                Assert.Equal(new PointF(map.FindDoor(1).X + 16, 208), GameEngine.Game.GetPlayer().Location);
            }
            finally { engine.Stop(); File.Delete(file); }
            Assert.Equal("Could not load map.", Assert.Throws<Exception>(() => new GameEngine(false, false, "mymap")).Message);
        }
    }
}
