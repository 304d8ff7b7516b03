/*
 * Loads maps and walks the player through them. The tests cover floor heights on the castle and
 * town maps, every map resource loaded by name, the town's doors to jungle1 and back, a shop door,
 * and the target of a transform spirit. UpAt and EnterDoorAt move the player by holding an arrow
 * key one frame at a time and then pressing Up. EnterDoorAt waits until the current map object
 * changes before taking the new one.
 */
using System.Windows.Forms;
using Xunit;

namespace DragonTrap.Tests
{
    public class MapTests
    {
        /// <summary>
        /// A property, not a field, so each use reads the engine's current player.
        /// </summary>
        static GameObject Player { get { return GameEngine.Game.GetPlayer(); } }

        /// <summary>
        /// Walks to x (door + 16 stands in front of a door) and presses UP.
        /// </summary>
        static void UpAt(GameEngine engine, float x)
        {
            // The direction is chosen once, from which side of x the player starts on.
            Keys way = Player.X < x ? Keys.Right : Keys.Left;
            engine.KeyDown(way);
            // The walk stops 12 pixels short of x, or after 600 frames. The 20 frames after the
            // key is let go pass before Up is pressed.
            for (int i = 0; i < 600 && (way == Keys.Right ? Player.X < x - 12 : Player.X > x + 12); i++) engine.Frames(1);
            engine.KeyUp(way);
            engine.Frames(20);
            engine.Press(Keys.Up);
        }

        static string EnterDoorAt(GameEngine engine, float x)
        {
            GameMap left = GameEngine.Game.CurrentMap;
            UpAt(engine, x);
            // The map is compared by reference for up to 300 frames. Then RunUntil waits for the
            // new map to be shown.
            for (int i = 0; i < 300 && GameEngine.Game.CurrentMap == left; i++) engine.Frames(1);
            return engine.RunUntil<GameMap>().MapFilename;
        }

        static void AssertOnFloor(float floorTop)
        {
            Assert.True(Player.IsOnGround);
            // Y is compared exactly with the floor top, so a player still falling or sunk into the
            // floor fails.
            Assert.Equal(floorTop, Player.Y);
        }

        [Fact]
        public void ANewGameStandsOnTheCastleFloorAndTheTownFloor()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameEngine.Game.GotoSpecialScene(SpecialScenes.GameStart);
                Assert.Equal("castle1.txt", engine.RunUntil<GameMap>().MapFilename);
                // Thirty frames let the player settle onto the floor at y 208.
                engine.Frames(30);
                AssertOnFloor(208);
                GameEngine.Game.GotoSpecialScene(SpecialScenes.Town);
                // Without these frames, RunUntil would stop at once on the castle map, which is
                // still a shown GameMap.
                engine.Frames(5);
                Assert.Equal("town.txt", engine.RunUntil<GameMap>().MapFilename);
                engine.Frames(30);
                AssertOnFloor(208);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void EveryMapTheCodeNamesLoadsWithThePlayerOnItsFloor()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameEngine.Game.GotoSpecialScene(SpecialScenes.GameStart);
                engine.RunUntil<GameMap>();
                // These names are checked for standing on their floor. Their spelling, SKYDUNGEON1
                // in upper case for example, is the one passed to ChangeScene.
                string[] named = { "castle6b", "crossroom", "transformroom", "townreturn", "test2", "underdesert3",
                    "jungle10", "ocean5", "cave12", "skyfall", "SKYDUNGEON1" };
                foreach (string resource in typeof(GameEngine).Assembly.GetManifestResourceNames())
                {
                    if (!resource.StartsWith("DragonTrap.Resources.Maps.")) continue;
                    string file = resource.Substring("DragonTrap.Resources.Maps.".Length);
                    // For example, a resource named ...Maps.skydungeon1.txt matches "SKYDUNGEON1"
                    // lower-cased and is loaded under that spelling. An unnamed jungle1.txt is
                    // loaded as "jungle1".
                    string name = System.Array.Find(named, n => n.ToLower() + ".txt" == file) ?? file.Replace(".txt", "");
                    GameEngine.Framework.ChangeScene(name, 1);
                    engine.Frames(5);
                    Assert.Equal(name + ".txt", engine.RunUntil<GameMap>().MapFilename);
                    engine.Frames(30);
                    // Any message box raised while loading would show up here.
                    Assert.Empty(Harness.Messages);
                    Assert.Equal(TextureDisposePolicy.DisposeOnTileChange, ((GameTexture)Harness.Get(GameEngine.Game.CurrentMap, "tileTexture")).DisposePolicy);
                    // Only the named maps are checked for a floor; transformroom's floor is at
                    // 144, the others at 208.
                    if (System.Array.IndexOf(named, name) >= 0) AssertOnFloor(name == "transformroom" ? 144 : 208);
                }
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void TheTownsDoorsReachTheirMapAndShops()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameEngine.Game.GotoSpecialScene(SpecialScenes.Town);
                engine.RunUntil<GameMap>();
                // The door at x 432 leads to jungle1, and the door at 32 there leads back, leaving
                // the player at x 432 in town.
                Assert.Equal("jungle1.txt", EnterDoorAt(engine, 432));
                Assert.Equal("town.txt", EnterDoorAt(engine, 32));
                Assert.Equal(432, Player.X);
                UpAt(engine, 176);
                // The door at 176 opens the shop whose owner cell is 2.
                Assert.Equal(2, Harness.Get(engine.RunUntil<Shop>(), "shopOwnerCell"));
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void ASpiritPastTheHawkGivesTheHawkAndSendsToItsMap()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameEngine.Game.GotoSpecialScene(SpecialScenes.Town);
                engine.RunUntil<GameMap>();
                // The hawk is given before the spirit is built, so the spirit picks the hawk and
                // cave12 as its next map.
                GameEngine.Game.GetPlayerStats().SetTransform(ObjectType.Hawk, true);
                GameObject spirit = ObjectFactory.CreateObjectOfType(ObjectType.TransformSpirit, ColorSwaps.Normal, Direction.Right, "", 0);
                Assert.Equal(ObjectType.Hawk, Harness.Get(spirit.ObjectBehavior, "transform"));
                Assert.Equal("cave12", Harness.Get(spirit.ObjectBehavior, "nextMap"));
            }
            finally { engine.Stop(); }
        }
    }
}
