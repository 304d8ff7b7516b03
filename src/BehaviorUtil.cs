/*
 * Holds the game's small UI and player-state classes. It covers word-wrapped text paragraphs,
 * three kinds of shop entries, borders and boxes drawn from 8-pixel texture cells, the player's
 * status record, secondary weapons and equipable items. The shop entries and secondary weapons
 * work through the global GameEngine.Game: they read or change the shared PlayerStatus, hand out
 * items and play sounds through GameEngine.Framework. PlayerStatus combines base stats, chosen by
 * the current transform, with the Strength of each equipped EquipableItem. It also saves and
 * restores its core counters as a comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DragonTrap
{
    /// <summary>
    /// Splits a string into GameText lines of at most charLimit characters and keeps them stacked
    /// 16 pixels apart under a shared location and colour.
    /// </summary>
    class GameTextParagraph
    {
        private Color textColor;
        public Color TextColor
        {
            get { return textColor; }
            set
            {
                // Setting the colour or location re-applies both to every line through Update, so
                // textLines must already exist; both constructors build it first through SetText.
                textColor = value;
                Update();
            }
        }


        private Point location;
        public Point Location
        {
            get { return location; }
            set 
            { 
                location = value;
                Update();
            }
        }



        /// <summary>
        /// Rebuilt on every SetText call, so any GameText references held elsewhere go stale after
        /// the text changes.
        /// </summary>
        private GameText[] textLines;
        /// <summary>
        /// Kept so SetText(string) can re-wrap new text with the last limit used.
        /// </summary>
        private int charLimit = 32;

        public GameTextParagraph(string text)
        {            
            // Passes the same default of 32 that the field starts with.
            SetText(text, 32);
        }

        public GameTextParagraph(string text, int p_charLimit)
        {
            SetText(text, p_charLimit);
        }

        public void SetText(string text)
        {
            SetText(text, charLimit);
        }

        /// <summary>
        /// Greedy word wrap on single spaces. Each word adds its length plus one for a space; when
        /// the total passes charLimit, the words before it become a line. Example with limit 10 and
        /// "AB CDE FGHIJ K": after "FGHIJ" the total is 13, so "AB CDE " is emitted and i steps
        /// back. "FGHIJ K" then totals 8 and is closed by the last-word test. Lines keep a trailing
        /// space before a word that moved down. Empty text yields one empty line.
        /// </summary>
        public void SetText(string text, int p_charLimit)
        {
            charLimit = p_charLimit;

            int lastStartPos = 0;
            int curLineLength = 0;

            string[] words = text.Split(' ');
            List<string> lines = new List<string>();

            for (int i = 0; i < words.Length; i++)
            {
                curLineLength += words[i].Length + 1;

                // The last word always closes a line, even when it fits, so no words are left over
                // after the loop.
                if ((curLineLength > charLimit) || 
                    (i == words.Length - 1))
                {
                    string lineTxt = "";
                    for (int j = lastStartPos; j < i; j++)
                        lineTxt += words[j] + " ";

                    // The last word joins the current line only if it fits, and a word that fills a
                    // line by itself stands alone. Otherwise i steps back so the word that
                    // overflowed starts the next line on the next pass.
                    if (((curLineLength <= charLimit) && (i == words.Length - 1)) || (lastStartPos == i))
                        lineTxt += words[i];
                    else
                        i--;
                    lines.Add(lineTxt);
                    curLineLength = 0;
                    // The next line starts after i, which has already stepped back if the
                    // overflowing word was pushed down.
                    lastStartPos = i + 1;
                }
            }

            // New lines take the current location and textColor, so a position or colour set
            // earlier carries over to replaced text.
            textLines = new GameText[lines.Count];

            for (int i = 0; i < lines.Count; i++)
            {
                textLines[i] = new GameText(lines[i]);
                textLines[i].TextColor = textColor;
                textLines[i].Location = new Point(location.X, location.Y + i * 16);
            }
        }

        /// <summary>
        /// Centres the block vertically by total height and lets each line centre itself
        /// horizontally. Example: a container at Y 100, height 64, with two lines gives Y = 100 +
        /// (64 - 32) / 2 = 116, so the lines sit at 116 and 132. location.Y is written to the field
        /// directly, without Update.
        /// </summary>
        public void CenterText(Rectangle container)
        {
            int textHeight = textLines.Length * 16;
            location.Y = container.Y + (container.Height - textHeight) / 2;

            for (int i = 0; i < textLines.Length; i++)
            {
                textLines[i].CenterText(container.X, container.Width);
                textLines[i].Y = location.Y + 16 * i;
            }
        }

        public void RenderText(Color drawColor)
        {
            foreach (GameText line in textLines)
                line.RenderText(drawColor);
        }

        /// <summary>
        /// Lays lines out from location, one every 16 pixels downward, and recolours them.
        /// </summary>
        private void Update()
        {
            for (int i = 0; i < textLines.Length; i++)
            {
                textLines[i].TextColor = textColor;                
                textLines[i].Location = new Point(location.X, location.Y + i * 16);
            }
        }
    }

    /// <summary>
    /// Shop entry that sells a cure. Its price scales with the player's heart count.
    /// </summary>
    class CureItem : ShopItem
    {
        private int price;
        private Point location;
        private GameText cureText;


        /// <summary>
        /// The price is fixed when the entry is built. A base of 10 with 8 hearts gives 80, and
        /// hearts gained later do not change it.
        /// </summary>
        public CureItem(int p_price, Point p_location)
        {
            //Cost is calculated dynamically.
            price = p_price * GameEngine.Game.GetPlayerStats().Hearts;

            location = p_location;
            cureText = new GameText("CURE");
            cureText.Shadow = true;
            cureText.Location = new Point (location.X + 16, location.Y + 8);
        }

        /// <summary>
        /// Succeeds only when the player can pay and is below MaxHP. On success it plays the
        /// heart-refill sound and takes the gold; the HP change is left to the caller.
        /// </summary>
        public bool Buy()
        {
            PlayerStatus stats = GameEngine.Game.GetPlayerStats();

            if ((stats.Gold >= price) && (stats.HP < stats.MaxHP))
            {
                GameEngine.Framework.PlaySound(SoundEffects.HeartRefill);
                stats.GiveGold(-1 * price);
                return true;
            }
            else
            {
                GameEngine.Framework.PlaySound(SoundEffects.CantBuy);
                return false;
            }
        }

        /// <summary>
        /// Draws the icon 8 pixels below the entry's location, with the label 16 to its right.
        /// </summary>
        public void Draw(GameTexture iconTexture, Color drawColor)
        {
            iconTexture.DrawTexture(new Point(3, 3), new Point(location.X, location.Y + 8), drawColor);
            cureText.RenderText(drawColor);
        }

        public int GetPrice()
        {
            return price;
        }

        public Point GetLocation()
        {
            return location;
        }
    }

    /// <summary>
    /// Shop entry for a sword, shield or armor that can be bought once.
    /// </summary>
    class EquipableShopItem : ShopItem
    {
        private EquipableItem item;

        private int price;
        public int Price
        {
            get { return price; }
        }

        private GameText itemName;
        private GameText itemName2;
        private Point icon;
        private Point location;

        public EquipableShopItem(EquipableItem p_item, int p_price, Point p_location)
        {
            item = p_item;
            price = p_price;
            icon = item.Icon;

            // Items the player already has, in any state other than NotFound, show as sold out
            // from the start.
            if (p_item.State == EquipItemState.NotFound)
            {
                string[] twoPart = item.GetTwoPartName();
                itemName = new GameText(twoPart[0]);
                itemName.Shadow = true;
                // GetTwoPartName returns two strings, one for each label line.
                itemName2 = new GameText(twoPart[1]);
                itemName2.Shadow = true;
            }
            else
            {
                itemName = new GameText("SOLD OUT");
                itemName.Shadow = true;

                itemName2 = new GameText(" ");
                itemName2.Shadow = true;
            }
            location = p_location;
            itemName.Location = new Point(location.X + 16, location.Y + 8);
            itemName2.Location = new Point(location.X + 16, location.Y + 16);
        }

        public Point GetLocation()
        {
            return location;
        }

        /// <summary>
        /// Buying needs enough gold and an item still in the NotFound state, so a second purchase
        /// of the same item fails.
        /// </summary>
        public bool Buy()
        {       
            PlayerStatus stats = GameEngine.Game.GetPlayerStats();

            if ((stats.Gold >= price) && (item.State == EquipItemState.NotFound))
            {
                GameEngine.Framework.PlaySound(SoundEffects.BuyItem);
                // Marks the item as owned but not worn; equipping it is a separate step.
                item.State = EquipItemState.NotEquipped;
                stats.GiveGold(-1 * price);

                itemName.SetText("SOLD OUT");
                itemName2.SetText(" ");
                
                return true;
            }
            else
            {
                GameEngine.Framework.PlaySound(SoundEffects.CantBuy);
            }
            return false;
        }

        public void Draw(GameTexture iconTexture, Color drawColor)
        {
            iconTexture.DrawTexture(icon, new Point(location.X, location.Y + 8), drawColor);
            itemName.RenderText(drawColor);
            itemName2.RenderText(drawColor);
        }

        //Same as price, but included here for interface contract
        public int GetPrice()
        {
            return price;
        }  
    }

    /// <summary>
    /// Shop entry for a countable item, with a cap on how many the player may hold.
    /// </summary>
    class UsableShopItem : ShopItem
    {
        private int price;
        private Point location;
        private ObjectType item;
        private GameText itemName;
        private int max;

        public UsableShopItem(ObjectType p_item, int p_price, Point p_location, int p_max)
        {
            location = p_location;
            // The placeholder label is replaced straight away by CheckCanBuy.
            itemName = new GameText("X");
            itemName.Shadow = true;
            itemName.Location = new Point(location.X + 16, location.Y + 8);
            item = p_item;
            price = p_price;
            max = p_max;

            CheckCanBuy();
        }

        /// <summary>
        /// Compares the player's count against max and also refreshes the label, so the label
        /// always tracks the stock check just made.
        /// </summary>
        private bool CheckCanBuy()
        {
            if (GameEngine.Game.GetItemCount(item) < max)
            {
                itemName.SetText(item.ToString().ToUpper());
                return true;
            }

            itemName.SetText("SOLD OUT");
            return false;
        }

        public bool Buy()
        {
            PlayerStatus stats = GameEngine.Game.GetPlayerStats();

            // Gold is checked first, so the stock check and its label refresh are skipped when the
            // player cannot pay.
            if ((stats.Gold >= price) && CheckCanBuy())
            {
                GameEngine.Framework.PlaySound(SoundEffects.BuyItem);
                GameEngine.Game.GiveItem(item);
                stats.GiveGold(-1 * price);
                // Re-checks after handing out the item, so the label turns to SOLD OUT as soon as
                // the count reaches max; with max 1, a single purchase does it.
                CheckCanBuy();
                return true;
            }
            else
                GameEngine.Framework.PlaySound(SoundEffects.CantBuy);

            return false;            
        }

        public void Draw(GameTexture iconTexture, Color drawColor)
        {
            // The icon cell comes from the game for the item type instead of being stored here.
            iconTexture.DrawTexture(GameEngine.Game.GetItemTextureCell(item), new Point(location.X, location.Y + 8), drawColor);
            itemName.RenderText(drawColor);            
        }
        public int GetPrice()
        {
            return price;
        }
        public Point GetLocation()
        {
            return location;
        }
        
    }

    /// <summary>
    /// Draws an outline as a chain of straight 8-pixel runs that turn at each step.
    /// </summary>
    class Border
    {
        private GameTexture borderTexture;
        private Point startLocation;
        public Point Location
        {
            get { return startLocation; }
        }
        /// <summary>
        /// Signed run lengths, one per segment. The sign picks the turn and the magnitude gives the
        /// number of 8-pixel steps.
        /// </summary>
        private int[] border;

        public Border(int[] p_border, Point p_location, GameTexture p_texture)
        {
            startLocation = p_location;
            border = new int[p_border.Length];
            // Copies the caller's array so later changes to it do not alter this border.
            p_border.CopyTo(border, 0);
            borderTexture = p_texture;
        }

        /// <summary>
        /// Traces the outline from startLocation, heading Up before the first entry. Example: {3,
        /// 2} first turns Right, steps to X+8, X+16 and X+24, and draws edge cells at the first
        /// two. It then turns Down, draws a corner at X+24 and steps 16 pixels down with one edge
        /// cell between.
        /// </summary>
        public void DrawBorder(Color drawColor)
        {
            //Draws a border from a series of directions/amounts, and the location of a starting corner.
            //Each border section is drawn 8 pixels wide/long.

            bool isFirst = true;
            Direction curDirection = Direction.Up;
            Point cornerTexture = new Point(0, 0);
            // This local shadows the field of the same name; the field is reached as
            // this.borderTexture below.
            Point borderTexture = new Point(0, 0);
            Point curPos = new Point(startLocation.X, startLocation.Y);

            for (int i = 0; i < border.Length; i++)
            {
                //Calculate the next direction to move
                switch (curDirection)
                {
                    // A positive entry turns clockwise (Up to Right, Right to Down, Down to Left,
                    // Left to Up) and a zero or negative one turns counter-clockwise. Each turn
                    // also picks that segment's corner and edge texture cells.
                    case Direction.Up:
                        if (border[i] > 0)
                        {
                            curDirection = Direction.Right;
                            cornerTexture = new Point(0, 0);
                            borderTexture = new Point(1, 0);
                        }
                        else
                        {
                            curDirection = Direction.Left;
                            cornerTexture = new Point(2, 0);
                            borderTexture = new Point(1, 0);
                        }
                        break;
                    case Direction.Down:

                        if (border[i] > 0)
                        {
                            curDirection = Direction.Left;
                            cornerTexture = new Point(2, 2);
                            borderTexture = new Point(1, 2);
                        }
                        else
                        {
                            curDirection = Direction.Right;
                            cornerTexture = new Point(0, 2);
                            borderTexture = new Point(1, 2);
                        }
                            
                        break;
                    case Direction.Left:

                        if (border[i] > 0)
                        {
                            curDirection = Direction.Up;
                            cornerTexture = new Point(0, 2);
                            borderTexture = new Point(0, 1);
                        }
                        else
                        {
                            curDirection = Direction.Down;
                            cornerTexture = new Point(0, 0);
                            borderTexture = new Point(0, 1);
                        }
                            
                        break;
                    case Direction.Right:

                        if (border[i] > 0)
                        {
                            curDirection = Direction.Down;
                            cornerTexture = new Point(2, 0);
                            borderTexture = new Point(2, 1);
                        }
                        else
                        {
                            curDirection = Direction.Up;
                            cornerTexture = new Point(2, 2);
                            borderTexture = new Point(2, 1);
                        }
                            
                        break;
                }

                //Draw the corner of the border
                if (!isFirst)
                {
                    // The corner goes at the point where the previous segment ended; the first
                    // segment gets none.
                    this.borderTexture.DrawTexture(cornerTexture, curPos, drawColor);
                }
                else
                    isFirst = false;


                // Moves before drawing, so edge cells start one step away from the corner.
                for (int j = 0; j < Math.Abs(border[i]); j++)
                {
                    switch (curDirection)
                    {
                        case Direction.Up:
                            curPos.Y -= 8;
                            break;
                        case Direction.Down:
                            curPos.Y += 8;
                            break;
                        case Direction.Left:
                            curPos.X -= 8;
                            break;
                        case Direction.Right:
                            curPos.X += 8;
                            break;
                    }

                    // Skips the final step's cell, because that spot is where the next segment
                    // draws its corner.
                    if (j < Math.Abs(border[i]) - 1)
                        this.borderTexture.DrawTexture(borderTexture, curPos, drawColor);
                }
            }

        }
    }

    /// <summary>
    /// Rectangle panel tiled from 8-pixel texture cells.
    /// </summary>
    class Box
    {
        private GameTexture texture;

        private Rectangle rec;

        public Box(Rectangle p_rec, GameTexture p_texture)
        {
            texture = p_texture;
            rec = p_rec;  
        }

        /// <summary>
        /// Optionally fills the background on an 8-pixel grid, then draws the top edge and the left
        /// edge. A width of 24 gives fill columns at offsets 0, 8 and 16, with a corner cell at the
        /// rectangle's location.
        /// </summary>
        public void Draw( bool drawBack, Color drawColor)
        {
            //Draw back
            if (drawBack)
            {
                for (int x = 0; x < rec.Width; x += 8)
                {
                    for (int y = 0; y < rec.Height; y += 8)
                        texture.DrawTexture(new Point(5, 2), new Point(rec.X + x, rec.Y + y), drawColor);
                }
            }

            //Draw top
            texture.DrawTexture(new Point(3, 1), rec.Location, drawColor);

            // Starts at 8 because offset 0 already holds the corner cell.
            for (int x = 8; x < rec.Width; x += 8)
            {
                texture.DrawTexture(new Point(4, 1), new Point(rec.X + x, rec.Y), drawColor);
            }
            //Draw left
            for (int y = 8; y < rec.Height; y += 8)
            {
                texture.DrawTexture(new Point(3, 2), new Point(rec.X, rec.Y + y), drawColor);
            }
        }

    }

    /// <summary>
    /// The player's running state: gold, keys, stones, medicine, hearts and HP, transform, stats
    /// and equipment.
    /// </summary>
    class PlayerStatus
    {     
        private int gold;
        public int Gold
        {
            get { return gold; }
        }

        private int stones;
        public int Stones
        {
            get { return stones; }
            set { stones = value; }
        }

        private int keys;
        public int Keys
        {
            get { return keys; }
            set { keys = value; }
        }

        private int medicineContainers;
        public int MedicineContainers
        {
            get { return medicineContainers; }
            // Values above 9 are stored as 9.
            set { medicineContainers = Math.Min(9, value); }
        }

        private int baseAP;
        public int AP
        {
            // Attack, defense and shield power are the transform's base value plus the equipped
            // item's Strength, so they change with both form and gear.
            get { return baseAP + equippedArm.Strength; }
        }

        private int baseDP;
        public int DP
        {
            get { return baseDP + equippedArmor.Strength; }
        }

        private int baseSP;
        public int SP
        {
            get { return baseSP + equippedShield.Strength; }
        }      

        private int hp;
        public int HP
        {
            get { return hp; }
        }        

        private int hearts;
        public int Hearts
        {
            get { return hearts; }
        }

        /// <summary>
        /// Paces DoHeartRefill so HP rises by one each time this countdown fires.
        /// </summary>
        private CountDown heartRefillCountDown = new CountDown(1, true);        

        private ObjectType currentTransform;
        public ObjectType CurrentTransform
        {
            get { return currentTransform; }
        }

        private ObjectType latestTransform;
        public ObjectType LatestTransform 
        {
            get { return latestTransform; }            
        }

        public int MaxHP
        {
            // Each heart is worth HP_Per_Heart points; the 8 starting hearts give 80.
            get { return hearts * HP_Per_Heart; }
        }

        private SecondaryWeapon secondaryWeapon;
        public SecondaryWeapon CurrentSecondaryWeapon
        {
            get { return secondaryWeapon; }
        }      
  
        private EquipableItem equippedArm;
        private EquipableItem equippedShield;
        private EquipableItem equippedArmor;

        /// <summary>
        /// Public and writable, so changing it shifts MaxHP and every full-heal calculation.
        /// </summary>
        public static int HP_Per_Heart = 10;

        private bool underwater;
        public bool IsUnderwater
        {
            get { return underwater; }
            set { underwater = value; }
        }

        private PointF playerEntry;
        public PointF PlayerEntry
        {
            get { return playerEntry; }
            set { playerEntry = value; }
        }

        public PlayerStatus()
        {
            hearts = 8;
            hp = hearts * HP_Per_Heart;

            // Placeholder items with strength 0 keep the AP, DP and SP getters working before any
            // real gear is equipped.
            equippedArm = new EquipableItem("none", 0, EquipItemType.Arm);
            equippedArmor = new EquipableItem("none", 0, EquipItemType.Armor);
            equippedShield = new EquipableItem("none", 0, EquipItemType.Shield);
        }

        /// <summary>
        /// Refills HP to the new heart count. With resetGold it also clears gold, stones and keys;
        /// medicine containers are left as they are.
        /// </summary>
        public void Reset(int p_hearts, bool resetGold)
        {
            if (resetGold)
            {
                this.gold = 0;
                this.stones = 0;
                this.keys = 0;
            }
            hearts = p_hearts;
            hp = hearts * HP_Per_Heart;
            this.IsUnderwater = false;
        }

        /// <summary>
        /// Sets the current form and its base stats. Fox never becomes latestTransform. Another
        /// form replaces it only when it compares greater in ObjectType order, or when setAsLatest
        /// is true. Forms with no case keep the previous base values.
        /// </summary>
        public void SetTransform(ObjectType newType, bool setAsLatest)
        {
            currentTransform = newType;

            if (currentTransform != ObjectType.Fox)
            {
                if ((currentTransform > latestTransform) || setAsLatest)
                    latestTransform = currentTransform;
            }

            switch (newType)
            {
                case ObjectType.Human:
                    baseAP = 70;
                    baseDP = 40;
                    baseSP = 40;
                    break;
                case ObjectType.Lizard:
                    baseAP = 0;
                    baseDP = 0;
                    baseSP = 0;
                    break;
                case ObjectType.Mouse:
                    baseAP = 60;
                    baseDP = 20;
                    baseSP = 20;
                    break;
                case ObjectType.Piranha:
                    baseAP = 50;
                    baseDP = 30;
                    baseSP = 30;
                    break;
                case ObjectType.Tiger:
                    baseAP = 90;
                    baseDP = 50;
                    baseSP = 50;
                    break;
                case ObjectType.Hawk:
                    baseAP = 30;
                    baseDP = 10;
                    baseSP = 10;
                    break;
                case ObjectType.Fox:
                    baseAP = 70;
                    baseDP = 30;
                    baseSP = 30;
                    break;
            }
        }

        public void SelectWeapon(SecondaryWeapon weapon)
        {
            secondaryWeapon = null;
            secondaryWeapon = weapon;
        }

        public void EquipItem(EquipableItem item)
        {
            EquipItem(item, true);
        }
        /// <summary>
        /// Swaps in the item for its slot and marks it Equipped. With unequipPrevious, a previously
        /// Equipped item in that slot goes back to NotEquipped.
        /// </summary>
        public void EquipItem(EquipableItem item, bool unequipPrevious)
        {
            if (item.Type == EquipItemType.Arm)
            {
                if (unequipPrevious && (equippedArm.State == EquipItemState.Equipped))
                    equippedArm.State = EquipItemState.NotEquipped;

                equippedArm = null;
                equippedArm = item;
                equippedArm.State = EquipItemState.Equipped;
                // Only the arm branch copies the new AP onto the player object's AttackDamage.
                GameEngine.Game.GetPlayer().AttackDamage = AP;
            }
            else if (item.Type == EquipItemType.Armor)
            {
                if (unequipPrevious && (equippedArmor.State == EquipItemState.Equipped))
                {
                    equippedArmor.State = EquipItemState.NotEquipped;
                    equippedArmor = null;
                }
                equippedArmor = item;
                equippedArmor.State = EquipItemState.Equipped;
            }
            else if (item.Type == EquipItemType.Shield)
            {
                if (unequipPrevious && (equippedShield.State == EquipItemState.Equipped))
                    equippedShield.State = EquipItemState.NotEquipped;

                equippedShield = null;
                equippedShield = item;
                equippedShield.State = EquipItemState.Equipped;  
            }            
        }

        /// <summary>
        /// Projectiles are reduced by SP, everything else by DP. Each defense point removes 0.12
        /// damage, truncated, but at least a fifth of the hit always lands, and never less than 1
        /// HP. Example: 20 against DP 40 gives 20 - 4 = 16. A hit of 3 against 100 gives the
        /// minimum of 1. HP stops at 0.
        /// </summary>
        public void Damage(int amount, bool projectile)
        {
            int defense = DP;
            if (projectile) defense = SP;

            int damage = amount - (int)(0.12 * defense);
            damage = Math.Max(amount / 5, damage);            
            hp -= Math.Max(1, damage);
            if (hp < 0) hp = 0;
        }

        public void Heal(int amount)
        {
            hp += amount;
            // Caps at MaxHP, so overhealing is discarded.
            hp = Math.Min(hp, hearts * HP_Per_Heart);
        }

        /// <summary>
        /// Negative amounts spend gold with no lower bound check here; only gains notify the status
        /// bar.
        /// </summary>
        public void GiveGold(int amount)
        {
            gold += amount;
            if (amount > 0)
            {
                GameEngine.Game.GetStatusBar().OnGotGold(amount);
            }
        }

        public void AddHeartContainer()
        {
            // The new heart is added before Heal, so the extra 10 HP fits under the raised cap.
            hearts++;
            Heal(PlayerStatus.HP_Per_Heart);
        }

        /// <summary>
        /// Adds 1 HP each time the countdown fires, and reports true, stopping the refill sound,
        /// once HP equals MaxHP.
        /// </summary>
        public bool DoHeartRefill()
        {
            if (heartRefillCountDown.Update())
            {                
                this.Heal(1);
            } 
            
            if (this.HP == this.MaxHP)
            {
                GameEngine.Framework.StopSound(SoundEffects.HeartRefill);
                return true;
            }
            return false;

        }

        /// <summary>
        /// Produces seven comma-separated fields: hearts, gold, keys, stones, medicine containers,
        /// current transform and latest transform. FromString reads them back in the same order.
        /// </summary>
        public override string  ToString()
        {
            string output = "";

            //Get player status.
            //Hearts, gold, etc.          
            output += hearts.ToString() + ",";
            output += gold.ToString() + ",";
            output += keys.ToString() + ",";
            output += stones.ToString() + ",";
            output += medicineContainers.ToString() + ",";
            output += currentTransform.ToString() + ",";
            output += latestTransform.ToString();

            return output;
        }

        public void FromString(string str)
        {
            string[] status = str.Split(',');

            hearts = int.Parse(status[0]);
            gold = int.Parse(status[1]);
            keys = int.Parse(status[2]);
            stones = int.Parse(status[3]);
            // Assigns the field directly, so the setter's cap of 9 is not applied when loading.
            medicineContainers = int.Parse(status[4]);
                        
            //Order is important            
            latestTransform = Utility.ParseObjectTypeString(status[6]);
            // latestTransform must be restored first. SetTransform then keeps it unless the
            // restored current form compares greater, and it also sets the base stats for that
            // form.
            this.SetTransform(Utility.ParseObjectTypeString(status[5]), false);            

            // A load always starts the player at full HP.
            hp = hearts * HP_Per_Heart;
        }
    }

    /// <summary>
    /// Ammo-based extra attack that fires either a map-wide lightning strike or a spawned
    /// projectile.
    /// </summary>
    class SecondaryWeapon
    {
        private int count;
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        private ObjectType projectile;
        public ObjectType Projectile
        {
            get { return projectile; }
        }

        private SoundEffects sound;

        public SecondaryWeapon(ObjectType p_projectile, SoundEffects p_sound)
        {
            projectile = p_projectile;            
            sound = p_sound;
            count = 0;
        }

        /// <summary>
        /// Does nothing, not even play a sound, when count is zero; otherwise it spends one charge
        /// before firing.
        /// </summary>
        public void OnFire()
        {
            if (count > 0)
            {
                this.count--;
                GameEngine.Framework.PlaySound(sound);
                if (projectile == ObjectType.Lightning)
                {
                    GameEngine.Game.CurrentMap.LightningAttack();
                }
                else
                {
                    GameObject projectileToAdd = ObjectFactory.CreateObjectOfType(projectile);
                    // The projectile spawns where the player object places a 16x16 object.
                    projectileToAdd.Location = GameEngine.Game.GetPlayer().GetProjectileSpawnLocation(new SizeF(16, 16));
                    GameEngine.Game.CurrentMap.AddObject(projectileToAdd, false);
                }
            }
        }
    } 

    /// <summary>
    /// Sword, shield or armor with a strength that can switch to a bonus value for one player form.
    /// </summary>
    class EquipableItem
    {
        private ObjectType bonusTransform;
        private int bonusStrength;

        private EquipItemState itemState;
        private string name;
        public string Name
        {
            get { return name; }
        }

        private int strength;

        private EquipItemType type;        
        public EquipItemType Type
        {
            get { return type; }
        }

        /// <summary>
        /// When the player's current type matches bonusTransform, bonusStrength replaces the normal
        /// strength rather than adding to it.
        /// </summary>
        public int Strength
        {
            get
            {
                if (GameEngine.Game.GetPlayer().Type == bonusTransform)
                    return bonusStrength;
                else
                    return strength;
            }
        }

        public EquipItemState State
        {
            get { return itemState; }
            set { itemState = value; }
        }

        private Point iconPoint;
        public Point Icon
        {
            get { return iconPoint; }
        }

        public EquipableItem(string p_name, int p_strength, EquipItemType p_type, ObjectType p_bonusTransform, int p_bonusStrength)
        {
            Init(p_name, p_strength, p_type, p_bonusTransform, p_bonusStrength);
        }

        public EquipableItem(string p_name, int p_strength, EquipItemType p_type)
        {
            // Items built this way use ObjectType.Nothing as the bonus form, with bonus strength
            // 0.
            Init(p_name, p_strength, p_type, ObjectType.Nothing, 0);
        }

        private void Init(string p_name, int p_strength, EquipItemType p_type, ObjectType p_bonusTransform, int p_bonusStrength)
        {
            bonusTransform = p_bonusTransform;
            bonusStrength = p_bonusStrength;

            name = p_name;
            strength = p_strength;
            type = p_type;

            // Every new item starts as not found, which shops read as still for sale.
            this.State = EquipItemState.NotFound;            

            // Picks the icon cell by slot; type None leaves it at (0, 0).
            switch (type)
            {
                case EquipItemType.Arm:
                    iconPoint = new Point(1, 0);
                    break;
                case EquipItemType.Shield:
                    iconPoint = new Point(2, 0);
                    break;
                case EquipItemType.Armor:
                    iconPoint = new Point(3, 0);
                    break;
            }
        }

        /// <summary>
        /// Returns two label lines. A name of exactly two words is split into them. Any other name
        /// is kept whole, and the second line names the slot: "BRONZE" as a shield becomes
        /// ["BRONZE", "SHIELD"]. Type None gives an empty second line.
        /// </summary>
        public string[] GetTwoPartName()
        {
            //Gets the name of the item, but also gets part of the name that we can use to describe the Type.
            string[] splitName = name.Split(' ');

            if (splitName.Length == 2)
                return splitName;
            else
            {
                string secondString = "";

                if (type == EquipItemType.Arm)
                    secondString = "SWORD";
                else if (type == EquipItemType.Shield)
                    secondString = "SHIELD";
                else if (type == EquipItemType.Armor)
                    secondString = "ARMOR";


                return new string[] { name, secondString };
            }
        }
    }
}
