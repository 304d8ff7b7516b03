/*
 * Holds the state of one play-through and switches between scenes. InitGame must run first. It
 * builds the five secondary weapons, the thirty equipment items kept in three arrays of ten, and
 * the four menus that list them, and the other methods work on those objects. ResetStats,
 * GotoSpecialScene and LoadGame rewrite that shared state, and inCastle decides between the castle
 * start and the town start. Global flags are a list of key/value pairs that CheckGlobal and
 * SetGlobal fill and that the save file carries after its fixed lines. SaveGame and LoadGame agree
 * on a line layout that depends on the array lengths.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Collections.Generic;

namespace DragonTrap
{
    class GameData
    {
        //Testing info
        public bool AllowDebug { get { return GameEngine.AllowDebug; } }

        /// <summary>
        /// Map loaded by the GameStart scene when a new game begins.
        /// </summary>
        private string startmap = "castle1";
        /// <summary>
        /// Map loaded by the Town scene, unless the final area has been reached; in that case
        /// "crossroom" is loaded instead.
        /// </summary>
        private string townMap = "town";
        /// <summary>
        /// Scene that Init falls back to when no external map is in use.
        /// </summary>
        private SpecialScenes initScene = SpecialScenes.HudsonLogo;
        /// <summary>
        /// Form in which InitGame creates the player object and the stats.
        /// </summary>
        private ObjectType initialTransform = ObjectType.Human;

        private PlayerStatus playerStats;
        private StatusBar statusBar;
        private GameObject player;

        private SecondaryWeapon[] secondaryWeapons = new SecondaryWeapon[5];
        /// <summary>
        /// Each equipment array has ten entries. Index order is the order of the comma-separated
        /// states in the save file. The first five entries fill the left menu column and the last
        /// five the right.
        /// </summary>
        private EquipableItem[] arms = new EquipableItem[10];
        private EquipableItem[] shields = new EquipableItem[10];
        private EquipableItem[] armor = new EquipableItem[10];

        /// <summary>
        /// Sends the Town scene to "crossroom". ResetStats and the Options scene clear it.
        /// </summary>
        private bool inFinalArea = false;
        /// <summary>
        /// Starts true and is cleared by the AfterCastle scene and by loading a save. It picks the
        /// legendary or the ivory starting kit in ResetStats, and makes GameOver return to the
        /// options scene.
        /// </summary>
        private bool inCastle = true;
        private int bossHP;
        private int baseDifficulty = 3;
        private GameMap currentMap;
        /// <summary>
        /// Flags keyed by GlobalObject.GenerateKey. InitGame creates the list empty, and a new game
        /// or a loaded save clears it.
        /// </summary>
        private List<GlobalVar> globals;
        /// <summary>
        /// Status menu; the three equipment menus return to it.
        /// </summary>
        private Menu menu;
        private Menu armMenu;
        private Menu shieldMenu;
        private Menu armorMenu;

        public StatusBar StatBar { get { return statusBar; } }

        public bool InFinalArea
        {
            get { return inFinalArea; }
            set { inFinalArea = value; }
        }

        public bool InCastle
        {
            get { return inCastle; }
            set { inCastle = value; }
        }

        public int BossHP
        {
            get { return bossHP; }
            set { bossHP = value; }
        }

        public GameMap CurrentMap
        {
            get { return currentMap; }
            set { currentMap = value; }
        }

        public int BaseDifficulty
        {
            get { return baseDifficulty; }
            set { baseDifficulty = value; }
        }

        public Menu GMenu { get { return menu; } }

        /// <summary>
        /// Builds every data object; the other methods index these arrays and menus, so this must
        /// run before them.
        /// </summary>
        public void InitGame()
        {
            player = ObjectFactory.CreateObjectOfType(initialTransform);
            globals = new List<GlobalVar>();
            statusBar = new StatusBar();
            playerStats = new PlayerStatus();
            playerStats.SetTransform(initialTransform, true);
            playerStats.MedicineContainers = 1;

            //Create all the secondary weapons
            //FireBall
            secondaryWeapons[0] = new SecondaryWeapon(ObjectType.Fireball, SoundEffects.Fireball);
            //Tornado
            secondaryWeapons[1] = new SecondaryWeapon(ObjectType.Tornado, SoundEffects.Tornado);
            //Arrow
            secondaryWeapons[2] = new SecondaryWeapon(ObjectType.Arrow, SoundEffects.Arrow);
            //Boomerang
            secondaryWeapons[3] = new SecondaryWeapon(ObjectType.Boomerang, SoundEffects.Boomerang);
            //Thunder
            secondaryWeapons[4] = new SecondaryWeapon(ObjectType.Lightning, SoundEffects.GotHit);

            //For testing purposes
            secondaryWeapons[0].Count = 2;
            secondaryWeapons[1].Count = 0;
            secondaryWeapons[2].Count = 0;
            secondaryWeapons[3].Count = 0;
            secondaryWeapons[4].Count = 0;

            //Create all the weapons
            //SWORDS
            arms[0] = new EquipableItem("LEGENDARY", 155, EquipItemType.Arm);
            arms[1] = new EquipableItem("IVORY", 08, EquipItemType.Arm);
            arms[2] = new EquipableItem("MITHRIL", 12, EquipItemType.Arm);
            arms[3] = new EquipableItem("SHOGUN BLADE", 35, EquipItemType.Arm);
            arms[4] = new EquipableItem("CRYSTAL", 100, EquipItemType.Arm);
            arms[5] = new EquipableItem("MAGICAL SABER", 000, EquipItemType.Arm);
            arms[6] = new EquipableItem("THUNDER SABER", 000, EquipItemType.Arm);
            arms[7] = new EquipableItem("LUCKY", 040, EquipItemType.Arm);
            arms[8] = new EquipableItem("MURAMASA BLADE", 025, EquipItemType.Arm, ObjectType.Tiger, 58);
            arms[9] = new EquipableItem("TASMANIAN", 085, EquipItemType.Arm);
            
            //SHIELDS
            shields[0] = new EquipableItem("LEGENDARY", 180, EquipItemType.Shield);
            shields[1] = new EquipableItem("IVORY", 003, EquipItemType.Shield);
            shields[2] = new EquipableItem("MITHRIL", 010, EquipItemType.Shield);
            shields[3] = new EquipableItem("SHOGUN", 030, EquipItemType.Shield);
            shields[4] = new EquipableItem("CRYSTAL", 150, EquipItemType.Shield);
            shields[5] = new EquipableItem("KNIGHT", 000, EquipItemType.Shield);
            shields[6] = new EquipableItem("DANCING", 040, EquipItemType.Shield);
            shields[7] = new EquipableItem("AQUA", 015, EquipItemType.Shield, ObjectType.Piranha, 50);
            shields[8] = new EquipableItem("MASTER", 070, EquipItemType.Shield);
            shields[9] = new EquipableItem("HEAVENLY", 000, EquipItemType.Shield, ObjectType.Hawk, 200);
            
            //ARMOR
            armor[0] = new EquipableItem("LEGENDARY", 185, EquipItemType.Armor);
            armor[1] = new EquipableItem("IVORY", 003, EquipItemType.Armor);
            armor[2] = new EquipableItem("MITHRIL", 012, EquipItemType.Armor);
            armor[3] = new EquipableItem("SHOGUN LAMELLAR", 035, EquipItemType.Armor);
            armor[4] = new EquipableItem("CRYSTAL", 160, EquipItemType.Armor);
            armor[5] = new EquipableItem("CRYSTAL BREAKER", 000, EquipItemType.Armor);
            armor[6] = new EquipableItem("SAMURAI", 057, EquipItemType.Armor);
            armor[7] = new EquipableItem("DRAGON MAIL", 040, EquipItemType.Armor);
            armor[8] = new EquipableItem("PRINCE", 075, EquipItemType.Armor);
            armor[9] = new EquipableItem("HADES", 120, EquipItemType.Armor);
            
            //Create all the menu options

            Menu ArmMenu = new Menu("ARM", new Point(1, 0), new Point(5, 0));
            Menu ShieldMenu = new Menu("SHIELD", new Point(2, 0), new Point(5, 0));
            Menu ArmorMenu = new Menu("ARMOR", new Point(3, 0), new Point(5, 0));
            Menu StatusMenu = new Menu("STATUS", new Point(0, 0), new Point(4, 0));
            
            armMenu = ArmMenu;
            shieldMenu = ShieldMenu;
            armorMenu = ArmorMenu;
            menu = StatusMenu;
            // Lays out ten options top to bottom in steps of 24 pixels. y runs 88, 112, 136, 160,
            // 184; the next step gives 208, which is over 200, so the sixth item starts a second
            // column at x 153, y 88. The shield and armor loops repeat the same reset.
            int curX = 58;
            int curY = 88;
            foreach (EquipableItem item in arms)
            {
                ArmMenu.AddMenuOption(new EquipMenuOption(new Point(curX, curY), item));
                curY += 24;
                if (curY > 200)
                {
                    curY = 88;
                    curX = 153;
                }
            }
            ArmMenu.GobackScene = StatusMenu;

            curX = 58;
            curY = 88;
            foreach (EquipableItem item in shields)
            {
                ShieldMenu.AddMenuOption(new EquipMenuOption(new Point(curX, curY), item));
                curY += 24;
                if (curY > 200)
                {
                    curY = 88;
                    curX = 153;
                }
            }
            ShieldMenu.GobackScene = StatusMenu;

            curX = 58;
            curY = 88;
            foreach (EquipableItem item in armor)
            {
                ArmorMenu.AddMenuOption(new EquipMenuOption(new Point(curX, curY), item));
                curY += 24;
                if (curY > 200)
                {
                    curY = 88;
                    curX = 153;
                }
            }
            ArmorMenu.GobackScene = StatusMenu;

            // The status rows use the same grid: the left column at x 58 holds the three submenus,
            // the stone and the key, and the right column at x 153 holds the five weapons. The
            // first point of each item option equals the cell GetItemTextureCell returns for that
            // type, e.g. (0, 1) for the fireball.
            StatusMenu.AddMenuOption(new ListMenuOption(new Point(1, 0), "ARM", new Point(58, 88), ArmMenu));
            StatusMenu.AddMenuOption(new ListMenuOption(new Point(2, 0), "SHIELD", new Point(58, 88+24), ShieldMenu));
            StatusMenu.AddMenuOption(new ListMenuOption(new Point(3, 0), "ARMOR", new Point(58, 88+48), ArmorMenu));
            StatusMenu.AddMenuOption(new ItemMenuOption(new Point(0, 2), "STONE", 05, new Point(58, 088+72), ObjectType.Stone));
            StatusMenu.AddMenuOption(new ItemMenuOption(new Point(1, 1), "KEY", 01, new Point(58, 088+96), ObjectType.Key));
            StatusMenu.AddMenuOption(new ItemMenuOption(new Point(0, 1), "FIRE BALL", 10, new Point(153, 88), secondaryWeapons[0]));
            StatusMenu.AddMenuOption(new ItemMenuOption(new Point(2, 1), "TORNADO", 10, new Point(153,88+24), secondaryWeapons[1]));
            StatusMenu.AddMenuOption(new ItemMenuOption(new Point(3, 1), "ARROW", 10, new Point(153,88+48), secondaryWeapons[2]));
            StatusMenu.AddMenuOption(new ItemMenuOption(new Point(1, 2), "BOOMERANG", 10, new Point(153,88+72), secondaryWeapons[3]));
            StatusMenu.AddMenuOption(new ItemMenuOption(new Point(2, 2), "THUNDER", 10, new Point(153,88+96), secondaryWeapons[4]));
            

            ArmMenu.GobackScene = StatusMenu;
            ShieldMenu.GobackScene = StatusMenu;
            ArmorMenu.GobackScene = StatusMenu;

            //If you start in the castle all the stats get initialized for you
            //when the game is loaded, or starts from the beginning. When you reset
            //on the beginning screens, it should do this.
            if (!inCastle)
                ResetStats();
        }

        /// <summary>
        /// Marks every item not yet found as owned but unequipped, and leaves equipped items as
        /// they are.
        /// </summary>
        private void GiveAll()
        {
            foreach(EquipableItem item in arms)
            {
                if (item.State == EquipItemState.NotFound)
                    item.State = EquipItemState.NotEquipped;
            }
            foreach(EquipableItem item in armor)
            {
                if (item.State == EquipItemState.NotFound)
                    item.State = EquipItemState.NotEquipped;
            }
            foreach(EquipableItem item in shields)
            {
                if (item.State == EquipItemState.NotFound)
                    item.State = EquipItemState.NotEquipped;
            }
        }

        /// <summary>
        /// Puts the player back to a starting kit. It stops movement, empties the weapons, marks
        /// all thirty items NotFound and clears gold, then resets the stats and equips the castle
        /// or the town set depending on inCastle.
        /// </summary>
        public void ResetStats()
        {
            // The player is read through the engine's game object, not through the player field.
            GameObject player = GameEngine.Game.GetPlayer();
            player.XSpeed.SetSpeed(0);
            player.YSpeed.SetSpeed(0);
            foreach (SecondaryWeapon item in secondaryWeapons)
            {
                item.Count = 0;
            }
            // The items are marked NotFound before the EquipItem calls below, so those calls act
            // on items that all start as NotFound.
            foreach (EquipableItem item in arms)
            {
                item.State = EquipItemState.NotFound;
            }
            foreach (EquipableItem item in armor)
            {
                item.State = EquipItemState.NotFound;
            }
            foreach (EquipableItem item in shields)
            {
                item.State = EquipItemState.NotFound;
            }

            // Gold is cleared here through GiveGold with minus the current gold.
            playerStats.GiveGold(-playerStats.Gold);

            if (inCastle)
            {
                // Castle start: Reset gets 8 and true, and the legendary set is equipped. The town
                // start below passes 1 and false and equips the ivory set.
                playerStats.Reset(8, true);
                playerStats.MedicineContainers = 1;
                playerStats.EquipItem(GameEngine.Game.GetItemByName("LEGENDARY SWORD"), false);
                playerStats.EquipItem(GameEngine.Game.GetItemByName("LEGENDARY SHIELD"), false);
                playerStats.EquipItem(GameEngine.Game.GetItemByName("LEGENDARY ARMOR"), false);
            }
            else
            {
                playerStats.Reset(1, false);
                playerStats.MedicineContainers = 1;
                playerStats.EquipItem(GameEngine.Game.GetItemByName("IVORY SWORD"), false);
                playerStats.EquipItem(GameEngine.Game.GetItemByName("IVORY SHIELD"), false);
                playerStats.EquipItem(GameEngine.Game.GetItemByName("IVORY ARMOR"), false);
            }
            inFinalArea = false;
        }

        /// <summary>
        /// Zeroes only the weapon counts; equipment, keys and gold stay.
        /// </summary>
        public void ClearSecondaryWeapons()
        {
            foreach (SecondaryWeapon item in secondaryWeapons)
            {
                item.Count = 0;
            }
        }

        //Determines whether you will spawn a magic block or destroy existing blocks
        public bool CanSpawnBlocks()
        {
            // Only the Equipped state counts; holding the magical saber unequipped does not let
            // blocks spawn.
            EquipableItem item = GetItemByName("MAGICAL SABER");

            return (item.State == EquipItemState.Equipped);
        }

        /// <summary>
        /// Breaking needs the thunder saber found, whether equipped or not, while the magical saber
        /// is not equipped, so the two abilities never hold together. For example, with both sabers
        /// equipped the player only spawns blocks.
        /// </summary>
        public bool CanBreakBlocks()
        {
            return (!CanSpawnBlocks() &&
                    (GetItemByName("THUNDER SABER").State != EquipItemState.NotFound)
                    );
        }

        /// <summary>
        /// Adds one of the given pickup. Keys and medicine containers are counted on the player
        /// stats; other types go to the secondary weapon whose projectile matches. A type with no
        /// match is ignored.
        /// </summary>
        public void GiveItem(ObjectType type)
        {
            if (type == ObjectType.Key)
            {
                playerStats.Keys += 1;
            }
            else if (type == ObjectType.Medicine)
            {
                playerStats.MedicineContainers += 1;
            }
            else
            {
                SecondaryWeapon weapon = GetSecondaryWeapon(type);
                if (weapon != null)
                    weapon.Count += 1;
            }
        }

        /// <summary>
        /// Routes the same way as GiveItem and returns 0 for any type it does not track.
        /// </summary>
        public int GetItemCount(ObjectType type)
        {
            if (type == ObjectType.Key)
            {
                return playerStats.Keys;
            }
            else if (type == ObjectType.Medicine)
            {
                return playerStats.MedicineContainers;
            }
            else
            {
                SecondaryWeapon weapon = GetSecondaryWeapon(type);
                if (weapon != null)
                    return weapon.Count;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Linear search over the five weapons by projectile type; the first match wins, and null
        /// means none.
        /// </summary>
        private SecondaryWeapon GetSecondaryWeapon(ObjectType type)
        {
            foreach (SecondaryWeapon item in secondaryWeapons)
            {
                if (item.Projectile == type)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// Passes the player stats to the status bar's frame update.
        /// </summary>
        public void UpdateStatsBar()
        {
            statusBar.FrameMove(playerStats);
        }

        /// <summary>
        /// index must be 0 to 9, or the array access throws IndexOutOfRangeException. Item types
        /// other than the three return null.
        /// </summary>
        public EquipableItem GetItemByIndex(EquipItemType type, int index)
        {
            switch (type)
            {
                case EquipItemType.Arm:
                    return arms[index];
                case EquipItemType.Armor:
                    return armor[index];
                case EquipItemType.Shield:
                    return shields[index];
                default:
                    return null;
            }
        }

        //Mainly used for loading game saves
        public EquipableItem GetItemByName(String name)
        {
            // Underscores become spaces, e.g. "LEGENDARY_SWORD" becomes "LEGENDARY SWORD".
            name = name.Replace('_', ' ');
            // Only the first two words are compared with the item's two-part name, so the name
            // needs at least two words and any further words are ignored. Arms are searched before
            // shields and armor, the first match is returned, and null means no match.
            String[] names = name.Split(' ');

            foreach (EquipableItem item in arms)
            {
                String[] itemNames = item.GetTwoPartName();
                if (names[0].Equals(itemNames[0]) && names[1].Equals(itemNames[1]))
                {
                    return item;
                }
            }

            foreach (EquipableItem item in shields)
            {
                String[] itemNames = item.GetTwoPartName();
                if (names[0].Equals(itemNames[0]) && names[1].Equals(itemNames[1]))
                {
                    return item;
                }
            }

            foreach (EquipableItem item in armor)
            {
                String[] itemNames = item.GetTwoPartName();
                if (names[0].Equals(itemNames[0]) && names[1].Equals(itemNames[1]))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Cell in the item texture for each pickup type; unknown types fall back to (0, 0). The
        /// status menu options use the same cells.
        /// </summary>
        public Point GetItemTextureCell(ObjectType type)
        {
            switch (type)
            {
                case ObjectType.Fireball:
                    return new Point(0, 1);
                case ObjectType.Tornado:
                    return new Point(2, 1);
                case ObjectType.Arrow:
                    return new Point(3, 1);
                case ObjectType.Boomerang:
                    return new Point(1, 2);
                case ObjectType.Lightning:
                    return new Point(2, 2);
                case ObjectType.Medicine:
                    return new Point(2, 3);
                case ObjectType.Key:
                    return new Point(1, 1);
                case ObjectType.Stone:
                    return new Point(0, 2);
                case ObjectType.ExtraHeart:
                    return new Point(4, 2);
                default:
                    return new Point(0, 0);
            }
        }

        /// <summary>
        /// Updates the stats and the transform text of all four menus together. Changing the
        /// transform through the stats alone would leave the menus showing the old text.
        /// </summary>
        public void OnSetTransform(ObjectType t, bool setAsLatest)
        {
            playerStats.SetTransform(t, setAsLatest);
            menu.UpdateTransformText(t);
            armMenu.UpdateTransformText(t);
            shieldMenu.UpdateTransformText(t);
            armorMenu.UpdateTransformText(t);
        }

        public void SetPlayer(GameObject p_player)
        {
            player = p_player;
        }

        public PlayerStatus GetPlayerStats()
        {
            return playerStats;
        }

        public StatusBar GetStatusBar()
        {
            return statusBar;
        }

        /// <summary>
        /// Pauses the song and points the return scene of the status menu (as exposed by GMenu) at
        /// the current map, so leaving the menu goes back to where the player was.
        /// </summary>
        public void OpenMenu()
        {
            GameEngine.Framework.PauseCurrentSong(true);
            GameEngine.Game.GMenu.GobackScene = currentMap;
            GameEngine.Framework.ChangeScene(menu);
        }

        /// <summary>
        /// Shop music starts before the scene change, and a new Shop is built from the given name
        /// on each visit.
        /// </summary>
        public void GotoShop(string shopName)
        {
            GameEngine.Framework.PlayMusic(Songs.Shop);
            Shop shop = new Shop(shopName);
            GameEngine.Framework.ChangeScene(shop);
        }

        /// <summary>
        /// Switch for the scenes that are not ordinary maps. Some cases change state first, e.g.
        /// clearing inCastle before the castle crumble scene.
        /// </summary>
        public void GotoSpecialScene(SpecialScenes scene)
        {
            switch (scene)
            {
                case SpecialScenes.UserMap:
                    // The custom map starts from a reset kit that inCastle chooses, like any other
                    // start.
                    GameEngine.Game.ResetStats();
                    GameEngine.Framework.ChangeScene(GameEngine.Framework.CustomMap, 1);
                    // The custom map is the first scene, shown without the fade that places the player.
                    player.Location = playerStats.PlayerEntry;
                    break;
                // initScene is never set to Init here, so this recursion ends after one step.
                case SpecialScenes.Init:
                    // A custom map chosen in the Loader is played at once.
                    GotoSpecialScene(GameEngine.Framework.UsingExternalMaps ? SpecialScenes.UserMap : initScene);
                    break;
                case SpecialScenes.HudsonLogo:
                    GameEngine.Framework.ChangeScene(new LogoScene());
                    break;
                case SpecialScenes.Title:
                    GameEngine.Framework.ChangeScene(new TitleScene());
                    break;
                case SpecialScenes.Options:
                    inFinalArea = false;
                    GameEngine.Framework.ChangeScene(new OptionsScene());
                    break;
                case SpecialScenes.BeforeCastle:
                    GameEngine.Framework.ChangeScene(new BeforeCastleScene());
                    break;
                case SpecialScenes.AfterCastle:
                    inCastle = false;
                    GameEngine.Framework.ChangeScene(new CastleCrumbleScene());
                    break;
                // A new game forgets all flags, resets the kit and then loads startmap.
                case SpecialScenes.GameStart:
                    globals.Clear();
                    GameEngine.Game.ResetStats();
                    GameEngine.Framework.ChangeScene(startmap, 1);
                    break;
                // Once the final area is reached, "crossroom" takes the place of the town.
                case SpecialScenes.Town:
                    if (inFinalArea)
                        GameEngine.Framework.ChangeScene("crossroom", 1);
                    else
                        GameEngine.Framework.ChangeScene(townMap, 1);
                    break;
                // Dying in the castle returns to the options scene instead of the game over
                // screen.
                case SpecialScenes.GameOver:
                    if (inCastle)
                        GameEngine.Framework.ChangeScene(new OptionsScene());
                    else
                        GameEngine.Framework.ChangeScene(new GameOverScene());
                    break;
                case SpecialScenes.Church:
                    GameEngine.Framework.ChangeScene(new ChurchScene());
                    break;
                case SpecialScenes.Ending:
                    GameEngine.Framework.ChangeScene(new EndingScene());
                    break;
                case SpecialScenes.Credits:
                    GameEngine.Framework.ChangeScene(new CreditsScene());
                    break;
                case SpecialScenes.HelpScreen:
                    GameEngine.Framework.ChangeScene(new HelpScene());
                    break;
            }
        }

        /// <summary>
        /// Returns the flag's value. A key seen for the first time is added as false, so it is
        /// written into the next save even if it is never set.
        /// </summary>
        public bool CheckGlobal(GlobalObject obj)
        {
            string key = obj.GenerateKey();
            foreach (GlobalVar item in globals)
            {
                if (item.key.Equals(key))
                    return item.value;
            }
            globals.Add(new GlobalVar(key, false));
            return false;
        }

        /// <summary>
        /// Updates the matching entry in place, since the list holds GlobalVar references; an
        /// unknown key is appended.
        /// </summary>
        public void SetGlobal(GlobalObject obj, bool value)
        {
            string key = obj.GenerateKey();
            for (int i = 0; i < globals.Count; i++)
            {
                if (globals[i].key.Equals(key))
                {
                    GlobalVar gv = globals[i];
                    gv.value = value;
                    return;
                }
            }
            globals.Add(new GlobalVar(key, value));
        }

        #region Save/Load Functions

        /// <summary>
        /// Slot 2 gives "SAVE2.dt", a path relative to the working directory.
        /// </summary>
        private string GetSaveFile(int slot)
        {
            return "SAVE" + slot + ".dt";
        }

        /// <summary>
        /// The description is the file's first line, the region name SaveGame writes from the
        /// latest transform. A slot with no file reads as "EMPTY".
        /// </summary>
        public string GetSaveDescript(int slot)
        {
            string file = GetSaveFile(slot);
            FileInfo saveFile = new FileInfo(file);
            if (saveFile.Exists)
            {
                string[] save = GameEngine.ReadTextFile(file, false, false);
                return save[0];
            }
            else
            {
                return "EMPTY";
            }
        }

        //Saves all the game data to the save file of the given slot
        public void SaveGameToSlot(int slot)
        {
            SaveGame(GetSaveFile(slot));
        }

        private void SaveGame(string filename)
        {
            string armStr = "";
            string shieldStr = "";
            string armorStr = "";
            FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
            StreamWriter writer = new StreamWriter(fs);

            switch (playerStats.LatestTransform)
            {
                case ObjectType.Lizard: writer.WriteLine("DESERT"); break;
                case ObjectType.Mouse: writer.WriteLine("JUNGLE"); break;
                case ObjectType.Piranha: writer.WriteLine("SEA"); break;
                case ObjectType.Tiger: writer.WriteLine("CAVE"); break;
                case ObjectType.Hawk: writer.WriteLine("SKY FORTRESS"); break;
                case ObjectType.Human: writer.WriteLine("CASTLE"); break;
                case ObjectType.Fox: writer.WriteLine("SNOW TOWN"); break;
            }

            // Each state is its enum name followed by a comma, e.g. "Equipped,NotFound,...,".
            // Splitting the line on load therefore leaves an empty eleventh field after the
            // trailing comma.
            for (int i = 0; i < arms.Length; ++i)
            {
                armStr += arms[i].State.ToString() + ",";
            }

            for (int i = 0; i < shields.Length; ++i)
            {
                shieldStr += shields[i].State.ToString() + ",";
            }

            for (int i = 0; i < armor.Length; ++i)
            {
                armorStr += armor[i].State.ToString() + ",";
            }

            writer.WriteLine(armStr);
            writer.WriteLine(shieldStr);
            writer.WriteLine(armorStr);
            writer.WriteLine(playerStats.ToString());
            for (int i = 0; i < secondaryWeapons.Length; i++)
            {
                writer.WriteLine(secondaryWeapons[i].Count.ToString());
            }

            // The blank line ends the fixed part; the flags follow it.
            writer.WriteLine();

            foreach (GlobalVar globalVar in globals)
            {
                writer.WriteLine(globalVar.ToString());
            }

            writer.Close();
            fs.Close();
        }

        public void LoadGameFromSlot(int slot)
        {
            LoadGame(GetSaveFile(slot));
        }

        /// <summary>
        /// Restores the item states, stats, weapon counts and flags from a save, rebuilds the
        /// player object for the saved form and enters the town.
        /// </summary>
        private void LoadGame(string file)
        {

            String[] lines = GameEngine.ReadTextFile(file, false, false);

            //Since we haven't actually started the game yet, we need to create a bunch
            //of stuff
            String[] arms = lines[1].Split(',');
            // Only the first ten fields are read, which skips the empty field after the trailing
            // comma. All three loops use the length of arms, so the three arrays must stay the
            // same length.
            for (int i = 0; i < this.arms.Length; i++)
            {
                LoadItem(this.arms[i], arms[i]);
            }

            String[] shields = lines[2].Split(',');
            for (int i = 0; i < this.arms.Length; i++)
            {
                LoadItem(this.shields[i], shields[i]);
            }

            String[] armor = lines[3].Split(',');
            for (int i = 0; i < this.arms.Length; i++)
            {
                LoadItem(this.armor[i], armor[i]);
            }

            playerStats.FromString(lines[4]);

            for (int i = 0; i < secondaryWeapons.Length; i++)
            {
                secondaryWeapons[i].Count = Int32.Parse(lines[i + 5]);
            }

            int pos = 10;
            globals.Clear();
            for(; pos < lines.Length; pos++)
            {
                if(!lines[pos].Equals(""))
                    globals.Add(GlobalVar.FromString(lines[pos]));                
            }

            // The player object is recreated for the saved current form and given the saved attack
            // power; OnSetTransform below receives false for setAsLatest.
            player = ObjectFactory.CreateObjectOfType(playerStats.CurrentTransform);
            player.AttackDamage = playerStats.AP;
            playerStats.IsUnderwater = false;
            OnSetTransform(playerStats.CurrentTransform, false);
            // A loaded game is outside the castle, so the Town scene then picks the town map or
            // "crossroom" from inFinalArea.
            inCastle = false;
            GotoSpecialScene(SpecialScenes.Town);
        }

        /// <summary>
        /// Matches the enum names SaveGame writes. "Equipped" goes through EquipItem, and any other
        /// text, including an empty field, becomes NotFound.
        /// </summary>
        private void LoadItem(EquipableItem item, string state)
        {
            if (state.Equals("Equipped"))
            {
                playerStats.EquipItem(item);
            }
            else if (state.Equals("NotEquipped"))
            {
                item.State = EquipItemState.NotEquipped; ;
            }
            else
            {
                item.State = EquipItemState.NotFound;
            }
        }

        #endregion

        public GameObject GetPlayer()
        {
            return player;
        }
    }
}
