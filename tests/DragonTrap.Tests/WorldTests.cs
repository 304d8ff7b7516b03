/*
 * Whole-game tests that start the engine, begin a new game, change the player, tiles and objects
 * directly, then advance frames and key presses and assert on the game's state, stopping the
 * engine in finally. The Harness extensions here read private fields by name through Harness.Get,
 * and one replays the steps needed to set off a transformer. The tests cover player forms, items
 * and revival, chests and save slots, falling blocks, background scrolling, enemies and
 * generators, bosses, the transform rooms, the intro and the cross. Positions are pixels and tiles
 * are 16 pixels square, so y = 208 is the floor the tests start the player on.
 */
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
        /// Returns the map's private state field as an object, so callers compare it with
        /// SceneState values.
        /// </summary>
        public static object State(this GameMap map)
        {
            return Get(map, "state");
        }

        public static GameObject Single(this GameMap map, ObjectType type)
        {
            // Single throws when there is no object of the type or more than one, so each call
            // also asserts there is exactly one.
            return ((List<GameObject>)Get(map, "gameObjects")).Single(o => o.Type == type);
        }

        /// <summary>
        /// Steps off and back onto the transformer at (160,140), then waits out the flash.
        /// </summary>
        public static void TouchTransformer(this GameEngine engine, GameMap room)
        {
            // The player first stands clear of the transformer so the next move counts as a fresh
            // touch.
            GameEngine.Game.GetPlayer().Location = new PointF(48, 144);
            engine.Frames(2);
            GameEngine.Game.GetPlayer().Location = new PointF(160, 144);
            engine.Frames(2);
            // Two frames on it must start the transformation; the 181 frames after it are the wait
            // the callers rely on before they check the new form.
            Assert.Equal(SceneState.Transforming, room.State());
            engine.Frames(181);
        }
    }

    public class WorldTests
    {
        /// <summary>
        /// The seven forms are tested in this order on one map, each taking over from the last.
        /// </summary>
        static readonly ObjectType[] Forms = { ObjectType.Human, ObjectType.Lizard, ObjectType.Mouse, ObjectType.Piranha,
            ObjectType.Tiger, ObjectType.Hawk, ObjectType.Fox };

        [Fact]
        public void EachFormIsMadeThePlayerAndWalksJumpsAttacksAndDucksOnKeys()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                foreach (ObjectType form in Forms)
                {
                    // ResetPlayer replaces the player, so the player object is fetched again
                    // afterwards.
                    map.ResetPlayer(form);
                    GameObject player = GameEngine.Game.GetPlayer();
                    player.Location = new PointF(48, 208);
                    // Twenty frames of Right must carry the form more than 16 pixels from x = 48.
                    engine.Press(Keys.Right, 20);
                    Assert.True(player.X > 64, form + " walks");
                    engine.Press(Keys.D);
                    Assert.True(player.Y < 208, form + " jumps");
                    // Sixty frames let the jump land before the attack.
                    engine.Frames(60);
                    engine.Press(Keys.S);
                    Assert.Equal(AnimType.Attacking, player.CurrentAnimation);
                    // Only the lizard's attack spawns LizardFire, and exactly one of it.
                    Assert.Equal(form == ObjectType.Lizard ? 1 : 0, map.Count(ObjectType.LizardFire));
                    // Twenty frames let the attack end so the duck is not masked by it.
                    engine.Frames(20);
                    engine.KeyDown(Keys.Down);
                    engine.Frames(2);
                    engine.KeyUp(Keys.Down);
                    // Only these three forms duck; for every other form the test expects Down not
                    // to give the Ducking animation.
                    bool ducks = form == ObjectType.Human || form == ObjectType.Lizard || form == ObjectType.Fox;
                    Assert.Equal(ducks, player.CurrentAnimation == AnimType.Ducking);
                    // The stats must record the form set by ResetPlayer.
                    Assert.Equal(form, GameEngine.Game.GetPlayerStats().CurrentTransform);
                }
            }
            finally { engine.Stop(); }
        }

        /// <summary>
        /// Presses jump every 6 frames for 60 frames from the floor; the highest point reached.
        /// </summary>
        static float Rise(GameEngine engine)
        {
            GameObject player = GameEngine.Game.GetPlayer();
            player.Location = new PointF(48, 208);
            float top = 208;
            for (int i = 0; i < 10; i++)
            {
                engine.Press(Keys.D, 5);
                // A smaller Y is higher on screen, so the minimum is the peak.
                top = System.Math.Min(top, player.Y);
            }
            return top;
        }

        [Fact]
        public void TheHawkFliesThePiranhaSwimsAndTheMouseClimbsAMouseBlockWall()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                // The starting form rises less than 48 pixels above the floor at 208; the hawk
                // must rise more than 108.
                Assert.True(Rise(engine) > 160);
                map.ResetPlayer(ObjectType.Hawk);
                Assert.True(Rise(engine) < 100);
                // The underwater flag is set before the piranha is made so that it swims; it is
                // cleared afterwards so the mouse is tested on dry land.
                GameEngine.Game.GetPlayerStats().IsUnderwater = true;
                map.ResetPlayer(ObjectType.Piranha);
                Assert.True(Rise(engine) < 140);
                GameEngine.Game.GetPlayerStats().IsUnderwater = false;

                // Builds a wall in foreground column 8, rows 6 to 12, which spans x 128 to 144 and
                // y 96 to 208.
                for (int y = 6; y < 13; y++) map.Tiles().SetTile(TileLayer.Fore, 8, y, new Point(1, 1));
                map.ResetPlayer(ObjectType.Mouse);
                GameObject mouse = GameEngine.Game.GetPlayer();
                mouse.Location = new PointF(110, 208);
                engine.Frames(5);
                // Holding D while walking right into the wall turns the mouse onto it, shown by
                // StopsAtLedges and a Left rotation.
                engine.KeyDown(Keys.D);
                engine.Press(Keys.Right, 20);
                engine.KeyUp(Keys.D);
                Assert.True(mouse.StopsAtLedges);
                Assert.Equal(Direction.Left, mouse.CurrentRotation);
                engine.Press(Keys.Up, 90);
                // Ninety frames of Up must bring the mouse to (128, 96): the wall's left side at
                // column 8 and its top at row 6.
                Assert.Equal(new PointF(128, 96), mouse.Location);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void TouchedItemsAreTakenAndMedicineRevivesAtZeroHP()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                GameObject player = GameEngine.Game.GetPlayer();
                PlayerStatus stats = GameEngine.Game.GetPlayerStats();
                // HP is lowered first so the HEALTH item's gain shows; the expected 7 + 20 is what
                // remains after this damage plus 20 from HEALTH.
                stats.Damage(100, false);
                foreach (string item in new[] { "GOLD|5|5", "HEALTH", "Key", "Stone", "MEDICINE", "FIREBALL", "EQUIPMENT|MITHRIL_SWORD" })
                {
                    // Every item is created 16 pixels above the player, so each is touched and
                    // taken within three frames.
                    ItemDropProfile.FromString(item).CreateObject(player.X, player.Y - 16);
                }
                engine.Frames(3);
                // Expected: 5 gold, 27 HP, one key, one stone, two medicine containers and one
                // fireball.
                Assert.Equal(new[] { 5, 7 + 20, 1, 1, 2, 1 }, new[] { stats.Gold, stats.HP, stats.Keys, stats.Stones,
                    stats.MedicineContainers, GameEngine.Game.GetItemCount(ObjectType.Fireball) });
                // The equipment is taken into the inventory but left unequipped.
                Assert.Equal(EquipItemState.NotEquipped, GameEngine.Game.GetItemByName("MITHRIL SWORD").State);

                // A falling block with 999 attack damage drops HP to 0.
                player.ObjectBehavior.HandleHit(new GameObject(null, ObjectType.FallingBlock) { AttackDamage = 999 });
                Assert.Equal(0, stats.HP);
                // Within 250 frames one medicine container is used up and HP refilled to MaxHP,
                // while the scene stays a GameMap.
                engine.Frames(250);
                Assert.Equal(1, stats.MedicineContainers);
                Assert.Equal(stats.MaxHP, stats.HP);
                Assert.IsType<GameMap>(engine.Scene());
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void AChestOpensOnTouchLetsItsItemsOutOnceAndItsFlagIsSaved()
        {
            // Slot 4's file is deleted before and after so a file from an earlier run cannot
            // decide the result.
            File.Delete("SAVE4.dt");
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                PlayerStatus stats = GameEngine.Game.GetPlayerStats();
                string[] items = { "GOLD|5|5", "MEDICINE" };
                // The chest has id 3 and is tied to the current map's file name.
                TreasureChest chest = new TreasureChest(3, items, map.MapFilename, Direction.Right);
                map.AddChest(chest);
                chest.Location = new PointF(120, 176);
                // The player stands beside the chest at x = 130 so touching it opens it.
                GameEngine.Game.GetPlayer().Location = new PointF(130, 208);
                engine.Frames(100);
                Assert.Equal(new[] { 5, 2 }, new[] { stats.Gold, stats.MedicineContainers });
                // CheckGlobal shows the chest's flag is set once it has opened.
                Assert.True(GameEngine.Game.CheckGlobal(chest));

                // Saving and loading slot 4 lands the player in town.
                GameEngine.Game.SaveGameToSlot(4);
                GameEngine.Game.LoadGameFromSlot(4);
                GameMap town = engine.RunUntilMap("town.txt");
                // A second chest with the same id and items, tied to castle1.txt.
                TreasureChest again = new TreasureChest(3, items, "castle1.txt", Direction.Right);
                town.AddChest(again);
                // Placed 16 pixels left of and 32 above the player so he touches it at once.
                again.Location = PointF.Subtract(GameEngine.Game.GetPlayer().Location, new SizeF(16, 32));
                engine.Frames(100);
                // It is already opened from the loaded flag, and gold and medicine stay at 5 and
                // 2, so nothing drops a second time.
                Assert.True((bool)Harness.Get(again, "opened"));
                Assert.Equal(new[] { 5, 2 }, new[] { stats.Gold, stats.MedicineContainers });
            }
            finally
            {
                engine.Stop();
                File.Delete("SAVE4.dt");
            }
        }

        /// <summary>
        /// The colour swap sets the block's trigger and delay is passed as the last AddObject
        /// argument; x and y are tile coordinates, multiplied by 16 into pixels.
        /// </summary>
        static FallingBlock Block(GameMap map, ColorSwaps trigger, int x, int y, int delay)
        {
            FallingBlock block = (FallingBlock)map.AddObject(ObjectType.FallingBlock, trigger, Direction.Left, "", delay);
            block.Location = new PointF(x * 16, y * 16);
            return block;
        }

        [Fact]
        public void FallingBlocksFallWhenStruckWhenNearAndWhenStoodOn()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                TileMap tiles = map.Tiles();
                PlayerStatus stats = GameEngine.Game.GetPlayerStats();
                GameObject player = GameEngine.Game.GetPlayer();
                player.Location = new PointF(290, 208);
                // Solid tiles under the Red and Green blocks' spots, so a fall can be seen to
                // clear them.
                tiles.SetTile(TileLayer.Fore, 12, 8, new Point(1, 0));
                tiles.SetTile(TileLayer.Fore, 4, 2, new Point(1, 0));
                // Red falls when stood on, Green when the player is near and Normal when struck,
                // as the steps below check.
                FallingBlock on = Block(map, ColorSwaps.Red, 12, 8, 10);
                FallingBlock near = Block(map, ColorSwaps.Green, 4, 2, 5);
                FallingBlock hit = Block(map, ColorSwaps.Normal, 5, 12, 0);
                engine.Frames(5);
                // After five frames all three blocks must be Resting.
                Assert.All(new[] { on, near, hit }, b => Assert.Equal("Resting", Harness.Get(b, "state").ToString()));

                // The sword hits the block at tile (5,12); the Green block at (4,2) falls as well,
                // and its tile is cleared.
                engine.Strike();
                Assert.Equal("Falling", Harness.Get(hit, "state").ToString());
                Assert.Equal("Falling", Harness.Get(near, "state").ToString());
                Assert.Equal(Point.Empty, tiles.GetTile(TileLayer.Fore, 4, 2));
                engine.Frames(40);
                // Within 40 frames the player must have taken damage.
                Assert.True(stats.HP < stats.MaxHP);

                // Puts the player on top of the Red block at tile (12,8), whose top edge is y =
                // 128.
                player.Location = new PointF(200, 128);
                engine.Frames(60);
                Assert.Equal("Fallen", Harness.Get(on, "state").ToString());
                Assert.Equal(Point.Empty, tiles.GetTile(TileLayer.Fore, 12, 8));
                // The fallen block leaves tile (3,0) at (12,12), its landing place.
                Assert.Equal(new Point(3, 0), tiles.GetTile(TileLayer.Fore, 12, 12));
                // The map saves a fallen block where it started.
                Assert.StartsWith("FallingBlock 12,8 ", on.ToString());
                // The player rode the block down and stands on row 12's top edge, y = 192.
                Assert.Equal(192, player.Y);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void OnlySkyfallScrollsItsBackgroundAndShakes()
        {
            GameEngine engine = Harness.Start();
            try
            {
                engine.NewGame();
                // ChangeScene with a map name loads skyfall, which RunUntilMap then waits for.
                GameEngine.Framework.ChangeScene("skyfall", 1);
                GameMap sky = engine.RunUntilMap("skyfall.txt");
                Assert.True((bool)Harness.Get(sky, "castleTremor"));
                float scroll = (float)Harness.Get(sky.Tiles(), "backgroundScroll");
                engine.Frames(5);
                // Five frames must change the background scroll offset.
                Assert.NotEqual(scroll, (float)Harness.Get(sky.Tiles(), "backgroundScroll"));

                GameEngine.Framework.ChangeScene("town", 1);
                GameMap town = engine.RunUntilMap("town.txt");
                // Town must not scroll its background.
                Assert.False((bool)Harness.Get(town.Tiles(), "scrollBackground"));
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void EnemiesDieOnTheSwordDropTheirItemsAndGeneratorsSendMoreWhileThePlayerIsNear()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                GameEngine.Game.InCastle = false;
                // The snake carries a Key drop and stands close enough to the starting player to
                // be struck.
                map.AddObject(ObjectType.Snake, ColorSwaps.Red, Direction.Left, "Key", 0).Location = new PointF(96, 208);
                engine.Strike();
                Assert.Equal(AnimType.Dying, map.Single(ObjectType.Snake).CurrentAnimation);
                engine.Frames(60);
                // Sixty frames after dying the snake is gone and its Key lies on the map.
                Assert.Equal(0, map.Count(ObjectType.Snake));
                Assert.Equal(1, map.Count(ObjectType.Key));

                // A bat generator with 30 as its last argument; the loop waits up to 30 frames for
                // the first bat.
                map.AddEnemyGenerator(ObjectType.Bat, ColorSwaps.Red, 30).Location = new PointF(200, 150);
                GameEngine.Game.GetPlayer().Location = new PointF(100, 208);
                for (int i = 0; i < 30 && map.Count(ObjectType.Bat) == 0; i++) engine.Frames(1);
                // A spawn faces the player from where it appears.
                Assert.Equal(Direction.Left, map.Single(ObjectType.Bat).CurrentDirection);
                engine.Frames(70);
                // Seventy more frames with the player near bring the bats to three.
                Assert.Equal(3, map.Count(ObjectType.Bat));
                GameEngine.Game.GetPlayer().Location = new PointF(24, 208);
                engine.Frames(60);
                // With the player moved to x = 24, the count stays at three for another 60 frames.
                Assert.Equal(3, map.Count(ObjectType.Bat));

                map.AddObject(ObjectType.ExplosionGenerator, ColorSwaps.Normal, Direction.Left, "", 0);
                engine.Frames(25);
                // An explosion generator must have produced explosions within 25 frames.
                Assert.True(map.Count(ObjectType.Explosion) > 0);

                // An air giant sinks 40 below where it woke, hovers, then its near actions start
                // again: back up to its home height.
                GameEngine.Game.GetPlayerStats().MedicineContainers = 9;
                // The -40 passed at creation is the sink distance the comment above describes;
                // nine medicine containers keep the player alive meanwhile.
                GameObject giant = (GameObject)map.AddObject(ObjectType.AirGiant, ColorSwaps.Red, Direction.Left, "", -40);
                giant.Location = new PointF(150, 100);
                GameEngine.Game.GetPlayer().Location = new PointF(100, 208);
                engine.Frames(30);
                // After 30 frames the giant has sunk at least 40 pixels from y = 100.
                Assert.True(giant.Y >= 140);
                float top = giant.Y;
                // Tracks the giant's highest point over 380 frames; it must climb back above 100.
                for (int i = 0; i < 380; i++, top = System.Math.Min(top, giant.Y)) engine.Frames(1);
                Assert.True(top < 100);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void ADragonStruckOnTheHeadShowsItsHPDiesInStarsAndItsSpiritTransformsThePlayerAndSendsHimOn()
        {
            GameEngine engine = Harness.Start();
            try
            {
                // Door 2 of the first map leads to castle2.
                engine.EnterDoor(engine.NewGame().FindDoor(2));
                GameMap map = engine.RunUntilMap("castle2.txt");
                GameObject dragon = map.Single(ObjectType.MechaDragon);
                GameObject player = GameEngine.Game.GetPlayer();
                // Medicine, so that the fireballs he walks into while chasing cannot end the game.
                GameEngine.Game.GetPlayerStats().MedicineContainers = 9;
                // Each round walks toward the dragon until within 28 pixels or 30 frames have
                // passed, jumps for six frames and strikes; it ends when BossHP reaches 0 or after
                // 1000 rounds.
                for (int i = 0; i < 1000 && GameEngine.Game.BossHP > 0; i++)
                {
                    Keys toward = dragon.X > player.X ? Keys.Right : Keys.Left;
                    engine.KeyDown(toward);
                    for (int f = 0; f < 30 && System.Math.Abs(dragon.X - player.X) > 28; f++) engine.Frames(1);
                    engine.KeyUp(toward);
                    engine.Press(Keys.D, 6);
                    engine.Press(Keys.S);
                    engine.Frames(12);
                    // Once the boss is hurt, the stat bar must have set its boss text.
                    if (GameEngine.Game.BossHP < 100 && GameEngine.Game.BossHP > 0)
                        Assert.True((bool)Harness.Get(GameEngine.Game.StatBar, "bossTextSet"));
                }
                engine.Frames(61);
                Assert.Equal(0, map.Count(ObjectType.MechaDragon));
                // Sixty-one frames after death the dragon is gone and eight death stars are out;
                // 40 frames later coins or money bags have dropped.
                Assert.Equal(8, map.Count(ObjectType.BossDieStar));
                engine.Frames(40);
                Assert.True(map.Count(ObjectType.Coin) + map.Count(ObjectType.MoneyBag) > 0);

                GameObject spirit = map.Single(ObjectType.TransformSpirit);
                // Ten pixels below the spirit, so the player touches it and the map starts
                // Transforming.
                GameEngine.Game.GetPlayer().Location = new PointF(spirit.X, spirit.Y + 10);
                engine.Frames(1);
                Assert.Equal(SceneState.Transforming, map.State());
                // The transformation ends in castle6b with the player a Lizard, which is also
                // recorded as the latest form.
                engine.RunUntilMap("castle6b.txt");
                Assert.Equal(ObjectType.Lizard, GameEngine.Game.GetPlayer().Type);
                Assert.Equal(ObjectType.Lizard, GameEngine.Game.GetPlayerStats().LatestTransform);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void TheTransformRoomStepsThroughTheFormsUpToTheLatestTheFoxRoomMakesAFoxAndReturnGoesBack()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap castle = engine.NewGame();
                castle.ResetPlayer(ObjectType.Piranha);
                // The transform room remembers the map to go back to as NextMap, written with a
                // leading asterisk.
                GameEngine.Framework.ChangeScene("*TRANSFORMROOM", 0);
                GameMap room = engine.RunUntilMap("transformroom.txt");
                Assert.Equal("*castle1.txt", room.NextMap);
                // Starting as Piranha, each touch gives the next form in Lizard, Mouse, Piranha
                // order and wraps to Lizard after Piranha.
                foreach (ObjectType form in new[] { ObjectType.Lizard, ObjectType.Mouse, ObjectType.Piranha, ObjectType.Lizard })
                {
                    engine.TouchTransformer(room);
                    Assert.Equal(form, GameEngine.Game.GetPlayer().Type);
                }
                GameEngine.Framework.ChangeScene("*RETURN", 0);
                engine.RunUntilMap("castle1.txt");

                // The fox room makes a Fox but leaves the recorded latest form at Piranha.
                GameEngine.Framework.ChangeScene("*FOXTRANSFORM", 0);
                room = engine.RunUntilMap("transformroom.txt");
                engine.TouchTransformer(room);
                Assert.Equal(ObjectType.Fox, GameEngine.Game.GetPlayer().Type);
                Assert.Equal(ObjectType.Piranha, GameEngine.Game.GetPlayerStats().LatestTransform);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void TheIntroDoorCrumblesTheCastleThenFourParagraphsLeadToTown()
        {
            GameEngine engine = Harness.Start();
            try
            {
                engine.NewGame();
                // Gold given here must be gone, at 0, once the intro reaches town.
                GameEngine.Game.GetPlayerStats().GiveGold(25);
                GameEngine.Framework.ChangeScene("*INTRO", 0);
                engine.RunUntil<CastleCrumbleScene>();
                // The crumble scene has taken the player out of the castle with one heart.
                Assert.False(GameEngine.Game.InCastle);
                Assert.Equal(1, GameEngine.Game.GetPlayerStats().Hearts);
                // After 500 frames, four Space presses 45 frames apart each find the crumble scene
                // still showing.
                engine.Frames(500);
                for (int i = 0; i < 4; i++)
                {
                    Assert.IsType<CastleCrumbleScene>(engine.Scene());
                    engine.Press(Keys.Space);
                    engine.Frames(45);
                }
                // After the fourth, town.txt must load within 60 frames.
                engine.RunUntilMap("town.txt", 60);
                Assert.Equal(0, GameEngine.Game.GetPlayerStats().Gold);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void TheSalamanderCrossBurstsTheFormsMakesThePlayerHumanAndTownBecomesTheCrossRoom()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                // The player is a hawk holding an arrow when he touches the cross at (160, 200).
                GameEngine.Game.InCastle = false;
                map.ResetPlayer(ObjectType.Hawk);
                GameEngine.Game.GiveItem(ObjectType.Arrow);
                map.AddObject(ObjectType.SalamanderCross, ColorSwaps.Normal, Direction.Right, "", 0).Location = new PointF(160, 200);
                GameEngine.Game.GetPlayer().Location = new PointF(160, 208);
                engine.Frames(10);
                // The touch makes him Human, removes his arrows and releases eight Lizard objects.
                Assert.Equal(ObjectType.Human, GameEngine.Game.GetPlayer().Type);
                Assert.Equal(0, GameEngine.Game.GetItemCount(ObjectType.Arrow));
                Assert.Equal(8, ((List<GameObject>)Harness.Get(map, "gameObjects")).Count(o => o.Type == ObjectType.Lizard));

                engine.Frames(520);
                Assert.Equal(0, map.Count(ObjectType.SalamanderCross));
                // After 520 frames the cross is gone, the player's behaviour runs again and the
                // game is in the final area.
                Assert.False((bool)Harness.Get(GameEngine.Game.GetPlayer(), "ignoreBehavior"));
                Assert.True(GameEngine.Game.InFinalArea);
                // Once in the final area, the Town special scene leads to crossroom.txt, and the
                // player is still Human.
                GameEngine.Game.GotoSpecialScene(SpecialScenes.Town);
                engine.RunUntilMap("crossroom.txt");
                Assert.Equal(ObjectType.Human, GameEngine.Game.GetPlayerStats().CurrentTransform);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void MechaDragonXBecomesTheFinalDragonWhoseDeathExplodesAndRevealsDoor100()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                GameEngine.Game.InCastle = false;
                // Door 100 starts invisible; the final dragon's death is expected to change it.
                map.AddDoor(DoorType.Invisible, 100, 1, "town", false, false);
                GameObject mecha = (GameObject)map.AddObject(ObjectType.MechaDragonX, ColorSwaps.Red, Direction.Left, "", 0);
                mecha.Location = new PointF(250, 208);
                engine.Frames(2);
                ((EnemyBehavior)mecha.ObjectBehavior).Damage(2000, true);
                engine.Frames(61);
                Assert.Equal(SceneState.FinalBossTransform, map.State());
                Assert.Equal(0, map.Count(ObjectType.MechaDragonX));
                engine.Frames(180);
                // After 180 frames the map is Normal again with one FinalDragon on it.
                Assert.Equal(SceneState.Normal, map.State());

                ((EnemyBehavior)map.Single(ObjectType.FinalDragon).ObjectBehavior).Damage(5000, true);
                engine.Frames(61);
                // Killing the final dragon puts the map in FinalBossDeath after 61 frames;
                // explosions follow while door 100 is still invisible.
                Assert.Equal(SceneState.FinalBossDeath, map.State());
                engine.Frames(60);
                Assert.True(map.Count(ObjectType.Explosion) > 0);
                Assert.Equal(DoorType.Invisible, map.FindDoor(100).TypeOfDoor);
                engine.Frames(200);
                // Two hundred frames later door 100 is a normal door, and neither the dragon nor
                // any ExplosionPoint remains.
                Assert.Equal(DoorType.Normal, map.FindDoor(100).TypeOfDoor);
                Assert.Equal(0, map.Count(ObjectType.FinalDragon));
                Assert.Empty(map.Objects<ExplosionPoint>());
            }
            finally { engine.Stop(); }
        }
    }
}
