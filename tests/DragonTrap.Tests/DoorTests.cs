/*
 * Tests of doors on castle1. The Harness extensions here start a new game, find a door by ID in
 * the map's private doors list, and run frames until a named map is fully shown. EnterDoor puts
 * the player in front of a door and presses Up. The tests read the map's private state: it turns
 * to DoorIn only when the player stands in front of the door and has what the door needs. They
 * also check the keys or stones taken and that the embedded map's OBJECTS line holds the door's
 * ToString text.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace DragonTrap.Tests
{
    static partial class Harness
    {
        /// <summary>
        /// A new game, played until castle1 is shown and the player stands on its floor.
        /// </summary>
        public static GameMap NewGame(this GameEngine engine)
        {
            // Jumps to the game-start scene and runs until a GameMap is the scene. Ten more frames
            // let the player land on the floor before the test moves it.
            GameEngine.Game.GotoSpecialScene(SpecialScenes.GameStart);
            GameMap map = engine.RunUntil<GameMap>();
            engine.Frames(10);
            return map;
        }

        public static Door FindDoor(this GameMap map, int id)
        {
            // Find gives null when no door has the ID, so a missing door shows up as a
            // NullReferenceException in the caller.
            return ((List<Door>)Get(map, "doors")).Find(d => d.ID == id);
        }

        /// <summary>
        /// Runs frames until the named map is shown.
        /// </summary>
        public static GameMap RunUntilMap(this GameEngine engine, string mapFilename, int limit = 600)
        {
            // The loop stops once the scene is a GameMap with that file name and the private
            // transState is Showing, or after limit frames (600 by default). The Assert then fails
            // if the map never appeared. If the scene is not a GameMap at all, the cast throws
            // instead.
            for (int i = 0; i < limit && !(engine.Scene() is GameMap && ((GameMap)engine.Scene()).MapFilename == mapFilename &&
                Get(engine, "transState").Equals(TransState.Showing)); i++) engine.Frames(1);
            Assert.Equal(mapFilename, ((GameMap)engine.Scene()).MapFilename);
            return (GameMap)engine.Scene();
        }

        /// <summary>
        /// Puts the player on the floor in front of the door and presses UP.
        /// </summary>
        public static void EnterDoor(this GameEngine engine, Door door)
        {
            // The player is placed 16 pixels right of and 64 pixels below the door's location. Two
            // frames let it settle before Up is pressed.
            GameEngine.Game.GetPlayer().Location = new PointF(door.X + 16, door.Y + 64);
            engine.Frames(2);
            engine.Press(Keys.Up);
        }
    }

    public class DoorTests
    {
        [Fact]
        public void ADoorIsEnteredOnUpInFrontOfItAndNotElsewhere()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap castle = engine.NewGame();
                Door door = castle.FindDoor(2);
                // 64 pixels left of the door is not in front of it, so Up must leave the state
                // Normal.
                GameEngine.Game.GetPlayer().Location = new PointF(door.X - 64, door.Y + 64);
                engine.Press(Keys.Up);
                Assert.Equal(SceneState.Normal, Harness.Get(castle, "state"));

                engine.EnterDoor(door);
                Assert.Equal(SceneState.DoorIn, Harness.Get(castle, "state"));
                engine.RunUntilMap("castle2.txt");
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void AGreenDoorNeedsAKeyAndUsesIt()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap castle = engine.NewGame();
                castle.AddDoor(DoorType.LockedGreen, 7, 1, "town", false, false);
                Door door = castle.FindDoor(7);
                // The added door is moved to (128,144) so that EnterDoor puts the player at
                // (144,208).
                door.Location = new PointF(128, 144);

                engine.EnterDoor(door);
                // With no keys, pressing Up at a LockedGreen door does nothing.
                Assert.Equal(SceneState.Normal, Harness.Get(castle, "state"));

                GameEngine.Game.GetPlayerStats().Keys = 2;
                engine.EnterDoor(door);
                Assert.Equal(SceneState.DoorIn, Harness.Get(castle, "state"));
                // Entering takes one key, so 2 goes to 1. The private lockTimer starts, and
                // CheckGlobal reports the door as recorded.
                Assert.Equal(1, GameEngine.Game.GetPlayerStats().Keys);
                Assert.True((int)Harness.Get(engine, "lockTimer") > 0);
                Assert.True(GameEngine.Game.CheckGlobal(door));
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void ANumberDoorOpensWithAtLeastItsNumberOfStones()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap castle = engine.NewGame();
                castle.AddDoor(DoorType.StoneLocked, 7, 3, "town", false, false);
                Door door = castle.FindDoor(7);
                door.Location = new PointF(128, 144);

                GameEngine.Game.GetPlayerStats().Stones = 2;
                engine.EnterDoor(door);
                // The door was added with 3 stones, so 2 stones keep it shut and 3 open it.
                Assert.Equal(SceneState.Normal, Harness.Get(castle, "state"));

                GameEngine.Game.GetPlayerStats().Stones = 3;
                engine.EnterDoor(door);
                Assert.Equal(SceneState.DoorIn, Harness.Get(castle, "state"));
                // Stones are only checked and not spent: the count stays 3 after entering.
                Assert.Equal(3, GameEngine.Game.GetPlayerStats().Stones);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void ADoorWritesTheLineThatLoadMapReadItFrom()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap castle = engine.NewGame();
                string[] map = GameEngine.ReadTextFile("Maps.castle1.txt", true, false);
                // Entry [1] of the OBJECTS segment holds the object text that door 2's ToString
                // must be found in.
                string objects = GameEngine.GetSaveFileSegment(map, "OBJECTS", 0)[1];
                Assert.Contains(castle.FindDoor(2).ToString(), objects);
            }
            finally { engine.Stop(); }
        }
    }
}
