/*
 * Tests of the debug tools reached with Ctrl chords on castle1. StartMap sets the static
 * GameEngine.AllowDebug before the engine starts. Ctrl holds Left Control around a key press and
 * then runs a frame. The tests check that the gold and editor keys act only with the flag on. They
 * drive the music tool and the editor form through their private controls, fetched by name. They
 * also check a saved map against its tiles and its new door. Every finally block sets AllowDebug
 * back to false, since the static value would otherwise carry into later tests.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DragonTrap.Tests
{
    static partial class Harness
    {
        /// <summary>
        /// A new game on castle1, with the debug flag as settings.ini would set it.
        /// </summary>
        public static GameEngine StartMap(bool debug)
        {
            // Set before Start and before the game begins, so the engine and the map run with the
            // flag from the first frame.
            GameEngine.AllowDebug = debug;
            GameEngine engine = Start();
            GameEngine.Game.GotoSpecialScene(SpecialScenes.GameStart);
            engine.RunUntil<GameMap>();
            return engine;
        }

        /// <summary>
        /// Presses Left Ctrl + key in the game window.
        /// </summary>
        public static void Ctrl(this GameEngine engine, Keys key)
        {
            // Left Control is held down around the press, so the engine sees both keys at once.
            // The frame after the release lets it act on the chord.
            engine.KeyDown(Keys.LControlKey);
            engine.Press(key);
            engine.KeyUp(Keys.LControlKey);
            engine.Frames(1);
        }

        public static void ClickButton(this Form form, string button)
        {
            // Single throws when no button, or more than one, has that exact text.
            form.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
        }
    }

    public class EditorTests
    {
        [Theory, InlineData(true), InlineData(false)]
        public void OnlyTheDebugFlagOpensTheGoldKeyAndTheEditor(bool flag)
        {
            GameEngine engine = Harness.StartMap(flag);
            try
            {
                GameMap map = (GameMap)engine.Scene();
                engine.Ctrl(Keys.G);
                engine.Ctrl(Keys.E);
                // With the flag, Ctrl+G sets gold to 9999 and Ctrl+E switches the map to the
                // Editor state. Without it, neither chord changes anything.
                Assert.Equal(flag ? 9999 : 0, GameEngine.Game.GetPlayerStats().Gold);
                Assert.Equal(flag ? SceneState.Editor : SceneState.Normal, Harness.Get(map, "state"));
                Assert.Equal(flag, engine.InEditorMode);
            }
            finally { engine.Stop(); GameEngine.AllowDebug = false; }
        }

        [Fact]
        public void CtrlMOpensTheMusicToolOnThePlayingSongAndItsButtonsActOnIt()
        {
            GameEngine engine = Harness.StartMap(true);
            try
            {
                engine.Ctrl(Keys.M);
                // Ctrl+M opens exactly one MusicUtility form. That form holds the same Music
                // object as the engine's currentSong, which is the Castle song on this map.
                MusicUtility tool = Application.OpenForms.OfType<MusicUtility>().Single();
                Music song = (Music)Harness.Get(engine, "currentSong");
                Assert.Equal(Songs.Castle, song.Song);
                Assert.Same(song, Harness.Get(tool, "song"));
                tool.ClickButton("Pause");
                // Pause acts on the song's audio object directly.
                Assert.True(((Microsoft.DirectX.AudioVideoPlayback.Audio)Harness.Get(song, "audio")).Paused);
                ((TextBox)Harness.Get(tool, "txtLoop")).Text = "1";
                ((TextBox)Harness.Get(tool, "txtEnd")).Text = "3";
                // Update copies the two text boxes into the song's LoopPosition and EndPosition.
                tool.ClickButton("Update");
                Assert.Equal(1, song.LoopPosition);
                Assert.Equal(3, song.EndPosition);
                tool.Close();
            }
            finally { engine.Stop(); GameEngine.AllowDebug = false; }
        }

        [Fact]
        public void CtrlEAgainOrClosingTheFormLeavesTheEditorAndANewFormStartsItOver()
        {
            GameEngine engine = Harness.StartMap(true);
            try
            {
                GameMap map = (GameMap)engine.Scene();
                engine.Ctrl(Keys.E);
                // Counted while the editor is open. The second Ctrl+E must return the map to
                // Normal and leave the number of open forms the same.
                int forms = Application.OpenForms.Count;
                engine.Ctrl(Keys.E);
                Assert.Equal(SceneState.Normal, Harness.Get(map, "state"));
                Assert.Equal(forms, Application.OpenForms.Count);
                Form first = (Form)Harness.Get(engine, "editor");
                ((ComboBox)Harness.Get(first, "cboEditLayer")).SelectedItem = "Doors";
                // Doors is chosen before the form is closed. After the next Ctrl+E the map's edit
                // mode is Tiles, so the new editor starts from its defaults.
                first.Close();
                engine.Ctrl(Keys.E);
                Assert.Equal("Tiles", Harness.Get(map, "curEditMode").ToString());
                Form editor = (Form)Harness.Get(engine, "editor");
                // The Exit editor button leaves the editor just as Ctrl+E does, and clears
                // InEditorMode too.
                editor.ClickButton("Exit editor");
                Assert.Equal(SceneState.Normal, Harness.Get(map, "state"));
                Assert.False(engine.InEditorMode);
            }
            finally { engine.Stop(); GameEngine.AllowDebug = false; }
        }

        /// <summary>
        /// LoadMap reads embedded maps only, so the saved file goes back through its steps: the
        /// segments, the TileMap built from the three MAP blocks, and the door's line.
        /// </summary>
        [Fact]
        public void APaintedMapWithANewDoorSavesAndReadsBackTheSame()
        {
            GameEngine engine = Harness.StartMap(true);
            // A temporary file takes the save and is deleted in finally.
            string file = Path.GetTempFileName();
            try
            {
                GameMap map = (GameMap)engine.Scene();
                engine.Ctrl(Keys.E);
                Form editor = (Form)Harness.Get(engine, "editor");
                ((ComboBox)Harness.Get(editor, "cboDoorType")).SelectedItem = DoorType.Shop;
                ((NumericUpDown)Harness.Get(editor, "numDoorID")).Value = 7;
                ((TextBox)Harness.Get(editor, "txtDestMap")).Text = "town";
                ((CheckBox)Harness.Get(editor, "chkFlipped")).Checked = true;
                editor.ClickButton("Add door");
                TileMap tiles = (TileMap)Harness.Get(map, "tileMap");
                // One painted cell on Back2 and one on Fore, so the comparison below covers
                // changes on two layers.
                tiles.SetTile(TileLayer.Back2, 3, 4, new Point(2, 1));
                tiles.SetTile(TileLayer.Fore, 5, 12, new Point(4, 0));
                map.SaveMap(file);

                string[] text = GameEngine.ReadTextFile(file, false, false);
                // The MAP segments follow LEVELDATA. Each one is read from the running index,
                // which then moves past that segment's lines, so the three blocks come out in the
                // order the TileMap constructor takes them.
                int index = GameEngine.GetSaveFileSegment(text, "LEVELDATA", 0).Length;
                string[][] layers = new string[3][];
                for (int i = 0; i < 3; i++)
                {
                    layers[i] = GameEngine.GetSaveFileSegment(text, "MAP", index);
                    index += layers[i].Length;
                }
                TileMap saved = new TileMap((GameTexture)Harness.Get(map, "tileTexture"), layers[0], layers[1], layers[2]);
                // castle1 is 20 by 15 tiles. The loops compare every cell of every layer from
                // Back2 to Fore, which relies on that enum order.
                Assert.Equal(new Size(20, 15), saved.MapSize);
                for (TileLayer layer = TileLayer.Back2; layer <= TileLayer.Fore; layer++)
                    for (int x = 0; x < 20; x++)
                        for (int y = 0; y < 15; y++)
                            Assert.Equal(tiles.GetTile(layer, x, y), saved.GetTile(layer, x, y));

                // Entries in the OBJECTS line are separated by ";" and fields by spaces. The door
                // with ID 7 is the one whose third field is "7".
                string[] door = GameEngine.GetSaveFileSegment(text, "OBJECTS", 0)[1].Split(';')
                    .Single(s => s.StartsWith("Door ") && s.Split(' ')[2] == "7").Split(' ');
                // Fields [2], [4], [5] and [7] hold the ID, the destination map, the door type and
                // the flipped flag.
                Door read = new Door(int.Parse(door[2]), Utility.ParseDoorTypeString(door[5]), "castle1.txt");
                read.DestinationMap = door[4];
                read.Flipped = bool.Parse(door[7]);
                Assert.Equal(DoorType.Shop, read.TypeOfDoor);
                Assert.Equal("town", read.DestinationMap);
                Assert.True(read.Flipped);
            }
            finally { engine.Stop(); GameEngine.AllowDebug = false; File.Delete(file); }
        }

        [Fact]
        public void AltClickedObjectsShowTheirTypeAndFields()
        {
            GameEngine engine = Harness.StartMap(true);
            try
            {
                engine.Ctrl(Keys.E);
                Form editor = (Form)Harness.Get(engine, "editor");
                ComboBox type = (ComboBox)Harness.Get(editor, "cboObjectType");
                ComboBox color = (ComboBox)Harness.Get(editor, "cboColor");
                NumericUpDown delay = (NumericUpDown)Harness.Get(editor, "numDelay");

                // A Bat made by the factory fills the type, color, direction and delay boxes from
                // its own values.
                engine.SetEditorObjectInfo(ObjectFactory.CreateObjectOfType(ObjectType.Bat, ColorSwaps.Blue, Direction.Right, "", 12));
                Assert.Equal(ObjectType.Bat, type.SelectedItem);
                Assert.Equal(ColorSwaps.Blue, color.SelectedItem);
                Assert.Equal(Direction.Right, ((ComboBox)Harness.Get(editor, "cboDirection")).SelectedItem);
                Assert.Equal(12, delay.Value);

                // A FallingBlock built with a delay of 30 shows that delay and the Green color.
                engine.SetEditorObjectInfo(new FallingBlock("castle1.txt", FallingBlockTrigger.PlayerNear, 30));
                Assert.Equal(ObjectType.FallingBlock, type.SelectedItem);
                Assert.Equal(ColorSwaps.Green, color.SelectedItem);
                Assert.Equal(30, delay.Value);
            }
            finally { engine.Stop(); GameEngine.AllowDebug = false; }
        }
    }
}
