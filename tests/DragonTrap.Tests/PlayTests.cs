/*
 * Plays a new game through the status menu, a secondary weapon, a church save, game over, the quit
 * dialog with its display changes, and the shops. Most steps are key presses. State that would
 * take long to reach by play is set directly, such as marking the mithril sword found, giving a
 * fireball, adding a church door or dealing a 999-damage hit. Kill is shared by the game-over
 * test, and the church test deletes SAVE1.dt before and after.
 */
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace DragonTrap.Tests
{
    public class PlayTests
    {
        [Fact]
        public void TheStatusMenuEquipsAFoundSwordAndClosesBackToTheMap()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                // AP is read before the sword is equipped, as the base for the check below.
                int ap = GameEngine.Game.GetPlayerStats().AP;
                // NotEquipped puts the sword among the owned items without wearing it.
                GameEngine.Game.GetItemByName("MITHRIL SWORD").State = EquipItemState.NotEquipped;
                // Return opens the status menu, and D goes one menu deeper. RunUntil waits for
                // each Menu to be shown.
                engine.Press(Keys.Return);
                engine.RunUntil<Menu>();
                engine.Press(Keys.D);
                engine.RunUntil<Menu>();
                engine.Press(Keys.Down);
                engine.Press(Keys.Down);
                engine.Press(Keys.D);
                // The expected AP is the starting AP less 155 plus 12, so equipping lowers AP by
                // 143.
                Assert.Equal(ap - 155 + 12, GameEngine.Game.GetPlayerStats().AP);
                engine.Press(Keys.S);
                engine.RunUntil<Menu>();
                engine.Press(Keys.S);
                // Closing the menus returns to the same map object, not a reloaded one.
                Assert.Same(map, engine.RunUntil<GameMap>());
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void AChosenSecondaryWeaponFiresOnDownAndJumpUntilItRunsOut()
        {
            GameEngine engine = Harness.Start();
            try
            {
                engine.NewGame();
                GameEngine.Game.GiveItem(ObjectType.Fireball);
                engine.Press(Keys.Return);
                engine.RunUntil<Menu>();
                // Right then D chooses the fireball as the secondary weapon, and S closes the
                // menu.
                engine.Press(Keys.Right);
                engine.Press(Keys.D);
                engine.Press(Keys.S);
                GameMap map = engine.RunUntil<GameMap>();
                // Down stays held across the D press, and that pair fires the secondary weapon.
                engine.KeyDown(Keys.Down);
                engine.Press(Keys.D);
                engine.Frames(2);
                // The only fireball is spent, and its object is now among the map's game objects.
                Assert.Equal(0, GameEngine.Game.GetItemCount(ObjectType.Fireball));
                Assert.Contains((System.Collections.Generic.List<GameObject>)Harness.Get(map, "gameObjects"), o => o.Type == ObjectType.Fireball);
                engine.Frames(30);
                // A second Down and D with none left fires nothing, and the count stays at zero.
                engine.Press(Keys.D);
                engine.KeyUp(Keys.Down);
                Assert.Equal(0, GameEngine.Game.GetItemCount(ObjectType.Fireball));
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void TheChurchSavesToTheChosenSlot()
        {
            File.Delete("SAVE1.dt");
            GameEngine engine = Harness.Start();
            try
            {
                GameMap map = engine.NewGame();
                // A church door with id 9 is added and placed at 128,144, then entered directly.
                map.AddDoor(DoorType.Church, 9, 0, "", false, false);
                Door church = map.FindDoor(9);
                church.Location = new PointF(128, 144);
                engine.EnterDoor(church);
                engine.RunUntil<ChurchScene>();
                engine.Press(Keys.D);
                engine.Press(Keys.D);
                engine.Press(Keys.D);
                // Three D presses choose slot 1 and confirm. The file's first line records CASTLE,
                // where a new game starts.
                Assert.Equal("CASTLE", File.ReadAllLines("SAVE1.dt")[0]);
            }
            finally
            {
                engine.Stop();
                File.Delete("SAVE1.dt");
            }
        }

        [Fact]
        public void GameOverInTheCastleGoesToTheMenuAndElsewhereBackToTownAfterTheRoulette()
        {
            GameEngine engine = Harness.Start();
            try
            {
                engine.NewGame();
                // Dying in the castle goes straight to the options menu; 800 frames cover the
                // death and the fade.
                Kill();
                engine.RunUntil<OptionsScene>(800);

                // With InCastle false, the second death goes to the game over scene instead.
                GameEngine.Game.InCastle = false;
                GameEngine.Game.GotoSpecialScene(SpecialScenes.Town);
                engine.RunUntilMap("town.txt");
                Kill();
                engine.RunUntil<GameOverScene>(800);
                engine.Press(Keys.S);
                // S leaves the game over scene, and the roulette then runs for up to 2000 frames
                // before town loads with HP above zero.
                engine.RunUntilMap("town.txt", 2000);
                Assert.True(GameEngine.Game.GetPlayerStats().HP > 0);
            }
            finally { engine.Stop(); }
        }

        static void Kill()
        {
            // With no medicine left, the hit below ends the game.
            GameEngine.Game.GetPlayerStats().MedicineContainers = 0;
            // A falling block with no map and 999 attack damage is handed to the player's
            // behaviour as a hit.
            GameEngine.Game.GetPlayer().ObjectBehavior.HandleHit(new GameObject(null, ObjectType.FallingBlock) { AttackDamage = 999 });
        }

        [Fact]
        public void TheQuitDialogChangesTheDisplayGoesToTheMenuAndQuits()
        {
            GameEngine engine = Harness.Start();
            try
            {
                engine.NewGame();
                engine.Press(Keys.Escape);
                // Escape opens the quit dialog, which is shown as the Dialog transition state.
                Assert.Equal(TransState.Dialog, Harness.Get(engine, "transState"));
                // Down, Return, Down, Return changes the display. The window ends at 640 by 480
                // and the dialog is closed again.
                engine.Press(Keys.Down);
                engine.Press(Keys.Return);
                engine.Press(Keys.Down);
                engine.Press(Keys.Return);
                engine.Frames(2);
                Assert.Equal(new Size(640, 480), engine.Window().Size);
                Assert.Equal(TransState.Showing, Harness.Get(engine, "transState"));

                // Control is held across the F press, and that pair switches to fullscreen.
                engine.KeyDown(Keys.ControlKey);
                engine.Press(Keys.F);
                engine.KeyUp(Keys.ControlKey);
                engine.Frames(2);
                Assert.True((bool)Harness.Get(engine, "fullScreen"));

                // Escape, two Ups, Return, Down, Return leave the game for the options menu.
                engine.Press(Keys.Escape);
                engine.Press(Keys.Up);
                engine.Press(Keys.Up);
                engine.Press(Keys.Return);
                engine.Press(Keys.Down);
                engine.Press(Keys.Return);
                engine.RunUntil<OptionsScene>();

                // Escape, Up, Return, Down, Return clear the running flag. Stop in finally still
                // runs after that.
                engine.Press(Keys.Escape);
                engine.Press(Keys.Up);
                engine.Press(Keys.Return);
                engine.Press(Keys.Down);
                engine.Press(Keys.Return);
                Assert.False((bool)Harness.Get(engine, "running"));
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void AShopSellsForGoldAndTheCureRefillsHeartsOnlyWhenHurt()
        {
            GameEngine engine = Harness.Start();
            try
            {
                engine.NewGame();
                PlayerStatus stats = GameEngine.Game.GetPlayerStats();
                stats.GiveGold(100);
                int medicine = stats.MedicineContainers;
                // The game has no gold before the 100 given. The first item of townshop costs 10
                // and adds a medicine container.
                GameEngine.Game.GotoShop("townshop");
                engine.RunUntil<Shop>();
                engine.Press(Keys.D);
                Assert.Equal(new[] { 90, medicine + 1 }, new[] { stats.Gold, stats.MedicineContainers });
                engine.Press(Keys.S);
                engine.RunUntil<GameMap>();

                GameEngine.Game.GotoShop("hospital");
                engine.RunUntil<Shop>();
                // With full hearts the cure takes no gold.
                engine.Press(Keys.D);
                Assert.Equal(90, stats.Gold);
                // An 8-damage hit makes the next cure charge gold. After 300 frames the hearts are
                // back at MaxHP.
                GameEngine.Game.GetPlayer().ObjectBehavior.HandleHit(new GameObject(null, ObjectType.FallingBlock) { AttackDamage = 8 });
                engine.Press(Keys.D);
                Assert.True(stats.Gold < 90);
                engine.Frames(300);
                Assert.Equal(stats.MaxHP, stats.HP);
            }
            finally { engine.Stop(); }
        }
    }
}
