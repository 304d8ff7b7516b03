/*
 * Tests the start-up path around the game loop: the Loader dialog and its Play button, a custom
 * map file beside the exe, settings.ini with and without its skiploader line, and the Managed
 * DirectX check under windir. The game loop blocks the calling code, so a WinForms timer set up
 * before the start ends it from the inside. Its tick records what it needs and then swaps in
 * QuitScene, whose Update reads the window size and quits.
 */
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
            /// <summary>
            /// Static, because the scene is made inside a timer tick and read only after ShowDialog
            /// returns.
            /// </summary>
            public static Size WindowSize;

            public override void Update(bool inFade)
            {
                // The size is read before Quit, while the game window is still up.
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
            // A WinForms timer ticks on the dialog's message loop, so its first tick comes while
            // the game started by Play is running. Stop keeps it to one tick.
            Timer quit = new Timer();
            quit.Tick += delegate
            {
                quit.Stop();
                // Read during play; by the time ShowDialog returns, the loader has closed.
                loaderVisible = loader.Visible;
                GameEngine.Framework.ChangeScene(new QuitScene());
            };
            // Play is clicked only once the dialog is shown. ShowDialog returns when the loader
            // closes after the game ends.
            loader.Shown += delegate { quit.Start(); ((Button)Harness.Get(loader, "play")).PerformClick(); };
            loader.ShowDialog();
            // With double size checked before Play, the game window is 640 by 480.
            Assert.Equal(new Size(640, 480), QuitScene.WindowSize);
            Assert.False(loaderVisible);
        }

        [Fact]
        public void ACustomMapBesideTheExeIsTheFirstMapPlayedAndANameWithoutExtensionIsRefused()
        {
            // The castle1 map resource is copied beside the game assembly, where the custom map
            // name is looked up.
            string file = Path.Combine(Path.GetDirectoryName(typeof(GameEngine).Assembly.Location), "mymap.txt");
            using (Stream map = typeof(GameEngine).Assembly.GetManifestResourceStream("DragonTrap.Resources.Maps.castle1.txt"))
            using (Stream copy = File.Create(file)) map.CopyTo(copy);
            GameEngine engine = Harness.Start(customMap: "mymap.txt");
            try
            {
                GameMap map = engine.RunUntil<GameMap>(60);
                Assert.Equal("mymap.txt", map.MapFilename);
                engine.Frames(10);
                // After ten frames the player stands 16 pixels right of door 1 on the floor at y
                // 208, as on the castle map itself.
                Assert.Equal(new PointF(map.FindDoor(1).X + 16, 208), GameEngine.Game.GetPlayer().Location);
            }
            finally { engine.Stop(); File.Delete(file); }
            // A name with no extension makes the constructor throw a plain Exception with this
            // message.
            Assert.Equal("Could not load map.", Assert.Throws<Exception>(() => new GameEngine(false, false, "mymap")).Message);
        }

        [Fact]
        public void SkipLoaderStartsTheGameFullscreenWithoutTheDialog()
        {
            string settings = Path.Combine(Path.GetDirectoryName(typeof(GameEngine).Assembly.Location), "settings.ini");
            // The skiploader line makes Main start the game at once in fullscreen.
            File.WriteAllText(settings, "skiploader\n");
            bool fullScreen = false;
            bool loaderShown = true;
            Timer quit = new Timer();
            quit.Tick += delegate
            {
                quit.Stop();
                fullScreen = (bool)Harness.Get(GameEngine.Framework, "fullScreen");
                // OpenForms is copied to an array before searching it for a Loader.
                loaderShown = Array.Exists(new System.Collections.ArrayList(Application.OpenForms).ToArray(), f => f is Loader);
                GameEngine.Framework.ChangeScene(new QuitScene());
            };
            quit.Start();
            try { GameEngine.Main(); }
            finally { File.WriteAllText(settings, ""); }
            Assert.True(fullScreen);
            Assert.False(loaderShown);

            // Without settings.ini the start says so and ends.
            File.Delete(settings);
            // A fresh watch clears Messages, so the list holds only the boxes from this second
            // start.
            Harness.WatchMessageBoxes();
            try { GameEngine.Main(); }
            finally { File.WriteAllText(settings, ""); }
            // The expected text is the second message box collected; the first is not checked.
            Assert.Equal("Could not read file: " + Utility.FindMediaFile("settings.ini"), Harness.Messages[1]);
        }

        [Fact]
        public void WithoutManagedDirectXTheInstallIsOfferedAndDecliningEndsTheStart()
        {
            // Environment variables are process-wide, so windir is saved here and restored in
            // finally.
            string windir = Environment.GetEnvironmentVariable("windir");
            Harness.WatchMessageBoxes();
            try
            {
                // A windir with no Managed DirectX folder makes the check return false after one
                // message box, which the watcher closes.
                Environment.SetEnvironmentVariable("windir", Path.GetTempPath());
                Assert.False(GameEngine.CheckForManagedDirectX(true));
                Assert.Single(Harness.Messages);
                string installed = Path.Combine(Path.GetTempPath(), "windir");
                // Creating windir\Microsoft.NET\DirectX for Managed Code is enough for the check
                // to return true.
                Directory.CreateDirectory(Path.Combine(installed, "Microsoft.NET", "DirectX for Managed Code"));
                Environment.SetEnvironmentVariable("windir", installed);
                Assert.True(GameEngine.CheckForManagedDirectX(true));
            }
            finally { Environment.SetEnvironmentVariable("windir", windir); }
        }
    }
}
