/*
 * Tests for the tile map of a new game's first map; each test starts the engine through Harness,
 * works on the map returned by NewGame and stops the engine in a finally block. The first writes
 * the three tile layers back out and compares them with the TILEMAPS segment of the castle1 map
 * text. The second checks how tile lookups behave at and beyond the map's edges, then walks the
 * player off the left side through an edge door.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace DragonTrap.Tests
{
    public class TileMapTests
    {
        [Fact]
        public void AMapsLayersAreWrittenBackAsTheyWereRead()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                string[] text = GameEngine.ReadTextFile("Maps.castle1.txt", true, false);
                StringWriter written = new StringWriter();
                using (StreamWriter writer = new StreamWriter(new MemoryStream()))
                {
                    // The layers are written in this order and joined, so the result must match
                    // the order in which they appear in the map text.
                    foreach (TileLayer layer in new[] { TileLayer.Back2, TileLayer.Back1, TileLayer.Fore })
                    {
                        // One writer and stream serve every layer, so the stream is emptied before
                        // each write and rewound after the flush; only that layer's text is then
                        // read and appended.
                        writer.BaseStream.SetLength(0);
                        map.Tiles().WriteMap(layer, writer);
                        writer.Flush();
                        writer.BaseStream.Position = 0;
                        written.Write(new StreamReader(writer.BaseStream).ReadToEnd());
                    }
                }
                string[] segment = GameEngine.GetSaveFileSegment(text, "TILEMAPS", 0);
                // Index 1 with a count of Length - 2 drops the segment's first and last lines; the
                // rest are joined with \n and end with a trailing newline, matching how the
                // written text ends.
                string read = string.Join("\n", segment, 1, segment.Length - 2) + "\n";
                // Line endings are turned into \n so the comparison does not depend on the
                // platform's newline.
                Assert.Equal(read, written.ToString().Replace("\r\n", "\n"));
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void TheTilesAroundAnObjectStayInsideTheMapSoAnEdgeExitStaysOpen()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                TileMap tiles = map.Tiles();
                // An object that reaches past the top-left corner still gets a tile range that
                // starts at (0,0).
                Assert.Equal(new Rectangle(0, 0, 2, 2), tiles.GetTilesAroundObject(new RectangleF(-20, -20, 36, 36)));
                // A point left of the map reads as solid.
                Assert.Equal(SurfaceType.Solid, map.GetSurfaceType(-1, 5, false));
                Assert.Equal(new Point(-1, -1), tiles.GetTile(TileLayer.Fore, 3, 15));

                // Clears foreground column 0 in rows 1 to 12 so nothing blocks the walk to the
                // left edge.
                for (int y = 1; y < 13; y++) tiles.SetTile(TileLayer.Fore, 0, y, Point.Empty);
                map.AddDoor(DoorType.VerticalEdge, 5, 0, "town", false, false);
                // The door sits left of x = 0, so the player reaches it only by leaving the map.
                map.FindDoor(5).Location = new PointF(-32, 0);
                GameEngine.Game.GetPlayer().Location = new PointF(24, 208);
                engine.KeyDown(Keys.Left);
                // Holding Left must load town.txt within 200 frames.
                engine.RunUntilMap("town.txt", 200);
                engine.KeyUp(Keys.Left);
            }
            finally { engine.Stop(); }
        }
    }
}
