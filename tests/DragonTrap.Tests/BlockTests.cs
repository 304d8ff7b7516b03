/*
 * Tests of map blocks run against a live GameEngine. Each test starts the engine with
 * Harness.Start and opens a new game on castle1. It then sets tiles or objects directly, often
 * through private fields read by name with Get, advances frames or presses keys, and checks the
 * tile layers, surface types and object counts that result. The Harness extensions here reach into
 * GameMap's private tileMap, objects and gameObjects fields. Strike puts the player beside tile
 * (5,12) and swings. Every test stops the engine in a finally block whatever its assertions do.
 */
using System;
using System.Collections.Generic;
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
        /// Reads GameMap's private tileMap field by reflection. Changes made through the returned
        /// TileMap act on the live map.
        /// </summary>
        public static TileMap Tiles(this GameMap map)
        {
            return (TileMap)Get(map, "tileMap");
        }

        public static List<T> Objects<T>(this GameMap map)
        {
            // Reads the private objects list of BaseObject and keeps only the entries of type T.
            // Callers get a new list, so adding to or removing from it leaves the map alone.
            return ((List<BaseObject>)Get(map, "objects")).OfType<T>().ToList();
        }

        public static int Count(this GameMap map, ObjectType type)
        {
            // Counts by ObjectType in the separate gameObjects list, not the objects list that
            // Objects<T> reads. Objects dropped or spawned at run time are checked here.
            return ((List<GameObject>)Get(map, "gameObjects")).Count(o => o.Type == type);
        }

        /// <summary>
        /// Swings the sword from just left of tile (5,12), facing right.
        /// </summary>
        public static void Strike(this GameEngine engine)
        {
            // The block tests place tile (5,12) at pixel (80,192), so x 72 is 8 pixels left of it,
            // level with the tile's bottom edge.
            GameEngine.Game.GetPlayer().Location = new PointF(72, 208);
            // S is the sword key, and ten frames let the swing reach the block before the caller
            // checks the map.
            engine.Press(Keys.S);
            engine.Frames(10);
        }
    }

    public class BlockTests
    {
        /// <summary>
        /// Tile-sheet cells written into the Fore layer. The magic-block test expects a Magic cell
        /// to turn into the Prize cell once a magical saber reveals it.
        /// </summary>
        static readonly Point Prize = new Point(4, 1), Magic = new Point(3, 1);

        [Fact]
        public void PrizeBlockStruckBySwordDropsItsItemsAndBreaks()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                map.Tiles().SetTile(TileLayer.Fore, 5, 12, Prize);
                // The item data "Key" is what the block drops. The object is placed at tile
                // (5,12)'s pixel position, so it matches the tile set on the line above.
                map.AddObject(ObjectType.PrizeBlock, ColorSwaps.Normal, Direction.Right, "Key", 0).Location = new PointF(80, 192);
                // Checked before the swing, so the later None result shows that breaking the block
                // cleared the surface and not that it was never solid.
                Assert.Equal(SurfaceType.Solid, map.GetSurfaceType(5, 12, false));

                engine.Press(Keys.Right, 30);
                engine.Press(Keys.S);
                engine.Frames(10);

                // A broken block leaves an empty cell and no surface, drops one Key object from
                // its data, and spawns four BrokenBlock pieces.
                Assert.Equal(Point.Empty, map.Tiles().GetTile(TileLayer.Fore, 5, 12));
                Assert.Equal(SurfaceType.None, map.GetSurfaceType(5, 12, false));
                Assert.Equal(1, map.Count(ObjectType.Key));
                Assert.Equal(4, map.Count(ObjectType.BrokenBlock));
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void MagicBlockIsShownByTheMagicalSaberAndBrokenOnlyByTheThunderSaber()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                map.Tiles().SetTile(TileLayer.Fore, 5, 12, Magic);
                // InsertBreakableBlocks is private and is called after the tile is set, so it
                // finds the Magic cell. Single then proves it made exactly one PrizeBlock for it.
                Harness.Call(map, "InsertBreakableBlocks");
                Assert.Single(map.Objects<PrizeBlock>());
                EquipableItem magical = GameEngine.Game.GetItemByName("MAGICAL SABER");
                EquipableItem thunder = GameEngine.Game.GetItemByName("THUNDER SABER");

                // Hidden and passable: a plain sword does nothing.
                engine.Strike();
                // With no saber equipped the cell stays Magic and has no surface, so the player
                // can pass through.
                Assert.Equal(Magic, map.Tiles().GetTile(TileLayer.Fore, 5, 12));
                Assert.Equal(SurfaceType.None, map.GetSurfaceType(5, 12, false));

                magical.State = EquipItemState.Equipped;
                thunder.State = EquipItemState.NotEquipped;
                engine.Strike();
                // The magical saber turns the cell into Prize and makes it Solid without breaking
                // it.
                Assert.Equal(Prize, map.Tiles().GetTile(TileLayer.Fore, 5, 12));
                Assert.Equal(SurfaceType.Solid, map.GetSurfaceType(5, 12, false));

                // The magical saber keeps it; the thunder saber breaks it.
                engine.Strike();
                Assert.Equal(Prize, map.Tiles().GetTile(TileLayer.Fore, 5, 12));
                magical.State = EquipItemState.NotEquipped;
                engine.Strike();
                Assert.Equal(Point.Empty, map.Tiles().GetTile(TileLayer.Fore, 5, 12));
                // The thunder-saber strike clears the cell and leaves the same four BrokenBlock
                // pieces that a prize block gives.
                Assert.Equal(4, map.Count(ObjectType.BrokenBlock));
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void SpringBouncesThePlayer()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                // Cell (2,1) is written at tile (5,12) and the same cell is passed to
                // InsertSpringblocks, so that tile becomes a SpringBlock.
                map.Tiles().SetTile(TileLayer.Fore, 5, 12, new Point(2, 1));
                map.InsertSpringblocks(new Point(2, 1));
                GameObject player = GameEngine.Game.GetPlayer();
                // The player starts above the spring, at x 88 inside tile column 5, and falls onto
                // it.
                player.Location = new PointF(88, 150);

                float lowest = 0;
                // Y grows downward, so the largest Y is the lowest point reached. The loop ends as
                // soon as YSpeed turns negative, which is the bounce, or after 30 frames.
                for (int i = 0; i < 30 && player.YSpeed.CurrentSpeed >= 0; i++)
                {
                    engine.Frames(1);
                    lowest = Math.Max(lowest, player.Y);
                }
                // The bounce is checked at the lowest Y reached, which must be exactly 192, with
                // an upward speed of 7.
                Assert.Equal(192, lowest);
                Assert.Equal(-7, player.YSpeed.CurrentSpeed);
                // The private showing field of the spring is set at the moment of the bounce.
                Assert.True((bool)Harness.Get(map.Objects<SpringBlock>().Single(), "showing"));
                engine.Frames(10);
                // Ten frames after the bounce the player has risen above y 170.
                Assert.True(player.Y < 170);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void PlayerFallingThroughWaterMakesASplash()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                // A row of water cells (0,2) on the Back1 layer, across tiles 3 to 8 of row 10.
                // InsertWaterblocks then turns them into water objects.
                for (int x = 3; x < 9; x++)
                {
                    map.Tiles().SetTile(TileLayer.Back1, x, 10, new Point(0, 2));
                }
                Harness.Call(map, "InsertWaterblocks");
                // One frame with the player nowhere near the water must give no splash.
                engine.Frames(1);
                Assert.Equal(0, map.Count(ObjectType.Watersplash));

                GameObject player = GameEngine.Game.GetPlayer();
                player.Location = new PointF(88, 140);
                // The player falls from y 140 until reaching 170 or 40 frames pass, and one more
                // frame lets the splash objects appear. Two Watersplash objects are expected.
                for (int i = 0; i < 40 && player.Y < 170; i++) engine.Frames(1);
                engine.Frames(1);
                Assert.Equal(2, map.Count(ObjectType.Watersplash));
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void SavedPrizeBlockLoadsBackWithItsDrops()
        {
            // The castle1 map text is written as blocks.txt beside the game assembly, and the
            // engine is started on that map by file name. The finally block deletes the file.
            string file = Path.Combine(Path.GetDirectoryName(typeof(GameEngine).Assembly.Location), "blocks.txt");
            File.WriteAllLines(file, GameEngine.ReadTextFile("Maps.castle1.txt", true, false));
            GameEngine engine = Harness.Start(customMap: "blocks.txt");
            try
            {
                GameMap map = engine.RunUntil<GameMap>();
                // Prize data can hold several fields separated by "|", as in "GOLD|5|9".
                map.AddObject(ObjectType.PrizeBlock, ColorSwaps.Normal, Direction.Right, "GOLD|5|9", 0).Location = new PointF(80, 192);
                map.SaveMap(file);

                // After the save, the map is reloaded from blocks.txt. The reloaded block's
                // ToString must give back the save line: the type, the pixel location and the
                // unchanged data, ending with ";".
                Assert.True(map.LoadMap("blocks.txt", true, true));

                Assert.Equal("PrizeBlock 80,192 GOLD|5|9;", map.Objects<PrizeBlock>().Single().ToString());
            }
            finally { engine.Stop(); File.Delete(file); }
        }
    }
}
