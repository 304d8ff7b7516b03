/*
 * Shows 14 pages of instructions in turn. The constructor builds every page at once. Each page has
 * a yellow centred title and a few components. Each component holds a graphic, a red title and a
 * white wrapped paragraph. The typed overloads of CreatePageComponent, for objects, equipment and
 * doors, all end in the BaseObject overload, which does the layout. In Update, Escape leaves for
 * the Options scene and any key turns the page, leaving after the last page. Only the current
 * page's graphics are updated and drawn.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DragonTrap
{
    internal class HelpScene : Scene
    {
        private int currentPage;

        private HelpPage[] pages;

        public HelpScene()
        {
            drawStatusBar = false;
            // The size must equal the number of CreatePage calls below, which is 14. An extra page
            // would throw IndexOutOfRangeException, and a missing one would leave a null page that
            // fails once it is reached.
            pages = new HelpPage[14];
            // Starts at -1 so that the first ++pageIndex stores at 0.
            int pageIndex = -1;

            //Transformations 1
            pages[++pageIndex] = CreatePage("TRANSFORMATIONS");

            // A texture cell of (0,0) keeps the object's own animation. Only a non-zero cell
            // overrides it.
            pages[pageIndex].pageComponents.Add(CreatePageComponent(40,
                "WONDER BOY",
                " IS THE HERO OF THIS ADVENTURE, BUT NOT FOR LONG!",
                ObjectType.Human,
                AnimType.Stopped2,
                new Point(0, 0)));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(128,
                "LIZARD MAN",
                " HAS NO SHEILD, BUT HE CAN BREATH FIRE. HE CAN ALSO FALL INTO LAVA WITHOUT TAKING DAMAGE.",
                ObjectType.Lizard,
                AnimType.Stopped2,
                new Point(0, 0)));


            //Transformations 2
            pages[++pageIndex] = CreatePage("TRANSFORMATIONS");

            // Uses index 1 rather than pageIndex; this works only while this block is the second page.
            pages[1].pageComponents.Add(CreatePageComponent(40,
                "MOUSE MAN",
                " CAN FIT INTO TINY SPACES. HE CAN STICK TO CHECKERED BLOCKS BY JUMPING TOWARD THEM WHILE HOLDING DOWN THE JUMP BUTTON.",
                ObjectType.Mouse,
                AnimType.Stopped2,
                new Point(0, 0)));

            pages[1].pageComponents.Add(CreatePageComponent(128, "PIRANHA MAN",
                " IS A LOT LIKE WONDER BOY, IF WONDER BOY HAD GILLS AND NO KNEES. HE CAN SWIM BY TAPPING THE JUMP BUTTON WHILE UNDERWATER.",
                ObjectType.Piranha, AnimType.Special, new Point(0, 0)));


            //Transformations 3
            pages[++pageIndex] = CreatePage("TRANSFORMATIONS");

            pages[pageIndex].pageComponents.Add(CreatePageComponent(40,
                "TIGER MAN", " SWINGS HIS SWORD IN AN ARC TO HIT THINGS ABOVE AND BELOW HIM.", ObjectType.Tiger,
                AnimType.Stopped2, new Point(0, 0)));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(128, "HAWK MAN",
                " IS THE LAST FORM YOU WILL OBTAIN. HE CAN FLY BY PRESSING THE JUMP KEY IN THE AIR.", ObjectType.Hawk,
                AnimType.Special, new Point(0, 0)));


            //Equipment 1
            pages[++pageIndex] = CreatePage("EQUIPMENT");

            // The equipment overload maps Arm, Shield and Armor to item cells 1, 2 and 3.
            pages[pageIndex].pageComponents.Add(CreatePageComponent(40, "SWORDS",
                " ARE YOUR ALL PURPOSE MONSTER POKING DEVICES.", EquipItemType.Arm));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(112, "SHIELDS",
                " DETERMINE HOW MUCH DAMAGE YOU'LL TAKE FROM PROJECTILES. ", EquipItemType.Shield));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(184, "ARMOR",
                " DETERMINES HOW MUCH DAMAGE YOU'LL TAKE FROM RUNNING INTO ENEMIES AND TRAPS. ", EquipItemType.Armor));


            //Equipment 2
            pages[++pageIndex] = CreatePage("SPECIAL SWORDS");

            // All three special swords use the Arm type, so they show the same icon.
            pages[pageIndex].pageComponents.Add(CreatePageComponent(40, "THUNDER SABER",
                " IF YOU FIND THIS SWORD, YOU CAN BREAK CERTAIN BLOCKS.", EquipItemType.Arm));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(112, "MAGICAL SABER",
                " THIS SWORD WILL CREATE BLOCKS IF YOU STRIKE SPECIAL TILES.", EquipItemType.Arm));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(176, "LUCKY SWORD",
                " WHEN YOU USE THIS SWORD, ENEMIES WILL GIVE YOU MORE MONEY ON AVERAGE WHEN DEFEATED.",
                EquipItemType.Arm));


            //Equipment 3
            pages[++pageIndex] = CreatePage("SPECIAL ARMOR");

            pages[pageIndex].pageComponents.Add(CreatePageComponent(40, "HADES ARMOR",
                " WITH THIS ARMOR YOU HAVE A SMALL CHANCE OF GETTING EXTRA LIFE IF YOU RUN OUT OF HEALTH.",
                EquipItemType.Armor));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(112, "DRAGON MAIL",
                " EQUIP THIS ARMOR AND YOU WON'T TAKE DAMAGE FROM LAVA.", EquipItemType.Armor));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(176, "CRYSTAL BREAKER",
                " DESTROYS BLUE CRYSTALS ON CONTACT.", EquipItemType.Armor));


            //Items 1
            pages[++pageIndex] = CreatePage("ITEMS");

            pages[pageIndex].pageComponents.Add(CreatePageComponent(40, "HEARTS",
                " RESTORE ONE QUARTER OF YOUR HEALTH.", ObjectType.Heart, AnimType.Stopped, new Point(0, 0)));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(112, "LARGE HEARTS",
                " WILL FILL YOUR HEALTH TO THE MAXIMUM.", ObjectType.LargeHeart, AnimType.Stopped, new Point(0, 0)));

            // The texture cell comes from the game's item table. If it is (0,0), the ItemPickup
            // keeps its default Stopped animation.
            pages[pageIndex].pageComponents.Add(CreatePageComponent(184, "MEDICINE",
                " GIVES YOU EXTRA LIFE IF YOU RUN OUT OF HEALTH.", ObjectType.ItemPickup, AnimType.Stopped,
                GameEngine.Game.GetItemTextureCell(ObjectType.Medicine)));


            //Items 2
            pages[++pageIndex] = CreatePage("ITEMS");

            pages[pageIndex].pageComponents.Add(CreatePageComponent(40, "KEYS", " USE THESE TO UNLOCK DOORS.",
                ObjectType.ItemPickup, AnimType.Stopped, GameEngine.Game.GetItemTextureCell(ObjectType.Key)));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(112, "MAGIC STONES",
                " COLLECT THESE IN ORDER TO OPEN NUMBERED DOORS. TRY TO FIND ALL 5O!", ObjectType.Stone,
                AnimType.Stopped, new Point(0, 0)));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(184, "MONEY",
                " SWORDS AND SHEILDS AREN'T FREE YOU KNOW!", ObjectType.Coin, AnimType.Stopped, new Point(0, 0)));


            //Doors 1
            pages[++pageIndex] = CreatePage("DOORS");

            // Door components are placed by the door overload, at X 8 and 16 pixels above the text
            // line.
            pages[pageIndex].pageComponents.Add(CreatePageComponent(40, "NORMAL DOORS",
                " PRESS UP WHILE STANDING IN FRONT OF THE DOOR TO OPEN IT.", DoorType.Normal));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(112, "GREEN DOORS",
                " YOU CAN ONLY OPEN THESE DOORS IF YOU HAVE A KEY.", DoorType.LockedGreen));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(184, "RED DOORS",
                " THESE LEAD TO DUNGEONS. DON'T ENTER THEM UNTIL YOU'RE READY!", DoorType.LockedRed));


            //Doors 2
            pages[++pageIndex] = CreatePage("DOORS");

            pages[pageIndex].pageComponents.Add(CreatePageComponent(40, "SHOPS",
                "  BUY HEALTH AND EQUIPMENT FROM THESE FINE VENDORS.", DoorType.Shop));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(112, "NUMBER DOORS",
                " YOU CAN ONLY OPEN THESE DOORS IF YOU HAVE AT LEAST AS MANY MAGIC STONES IN YOUR INVENTORY. ",
                DoorType.StoneLocked));


            //Special Weapons 1
            pages[++pageIndex] = CreatePage("SPECIAL WEAPONS");

            // An empty title gives the paragraph the full 38-character width, starting at X 16. A
            // plain BaseObject fills the graphic slot.
            pages[pageIndex].pageComponents.Add(CreatePageComponent(40, "",
                "SOMETIMES, YOUR SWORD ALONE JUST ISN'T ENOUGH TO TAKE DOWN THE ENEMY.", new BaseObject()));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(112, "",
                "YOU HAVE FIVE SPECIAL WEAPONS YOU CAN SELECT FROM THE EQUIPMENT MENU. USE THEM BY HOLDING THE DOWN ARROW AND PRESSING THE JUMP KEY.",
                new BaseObject()));


            //Special Weapons 2
            pages[++pageIndex] = CreatePage("SPECIAL WEAPONS");

            pages[pageIndex].pageComponents.Add(CreatePageComponent(40, "FIREBALLS",
                " POWERFUL PROJECTILES WITH GOOD REACH.", ObjectType.ItemPickup, AnimType.Stopped,
                GameEngine.Game.GetItemTextureCell(ObjectType.Fireball)));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(112, "TORNADO",
                " BOUNCES OFF WALLS AND CAN HIT TARGETS FAR AWAY.", ObjectType.ItemPickup, AnimType.Stopped,
                GameEngine.Game.GetItemTextureCell(ObjectType.Tornado)));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(184, "ARROWS",
                " USE THESE TO TAKE DOWN ENEMIES ABOVE YOU.", ObjectType.ItemPickup, AnimType.Stopped,
                GameEngine.Game.GetItemTextureCell(ObjectType.Arrow)));


            //Special Weapons 3
            pages[++pageIndex] = CreatePage("SPECIAL WEAPONS");

            pages[pageIndex].pageComponents.Add(CreatePageComponent(40, "BOOMERANGS",
                " THEY MAY BE WEAK, BUT YOU CAN CATCH THEM TO USE AGAIN!", ObjectType.ItemPickup, AnimType.Stopped,
                GameEngine.Game.GetItemTextureCell(ObjectType.Boomerang)));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(112, "LIGHTNING",
                " DAMAGES ALL NEARBY ENEMIES. SAVE THIS FOR WHEN YOU REALLY NEED IT!", ObjectType.ItemPickup,
                AnimType.Stopped, GameEngine.Game.GetItemTextureCell(ObjectType.Lightning)));


            //Hints
            pages[++pageIndex] = CreatePage("HINTS");

            // A single-space title makes the paragraph 37 characters wide and starts it at X 24.
            pages[pageIndex].pageComponents.Add(CreatePageComponent(40, " ",
                "IF YOU'RE HAVING TROUBLE WITH AN AREA, GO EXPLORING! YOU NEVER KNOW WHAT HELPFUL ITEMS YOU MAY FIND.",
                new BaseObject()));

            pages[pageIndex].pageComponents.Add(CreatePageComponent(112, " ",
                "DON'T ENTER DUNGEONS UNTIL YOU'VE FOUND ALL THE EXTRA HEARTS IN THE AREA! YOU SHOULD BE ABLE TO FIND AT LEAST ONE EXTRA HEART IN EACH ZONE.",
                new BaseObject()));
        }

        public override void InitScene()
        {
            // Runs one update so the first page's graphics are updated before the first Draw.
            Update(true);
        }

        private HelpPage CreatePage(string title)
        {
            HelpPage page = new HelpPage();
            page.pageTitle = new GameText(title);
            page.pageTitle.TextColor = Color.Yellow;
            page.pageTitle.Shadow = false;
            // Title at Y 16, centred across the full screen width.
            page.pageTitle.Y = 16f;
            page.pageTitle.CenterText(0, GameEngine.ScreenWidth);
            page.pageComponents = new List<HelpPageComponent>();
            return page;
        }

        private HelpPageComponent CreatePageComponent(int yPosition, string title, string paragraph, BaseObject graphicObject)
        {
            HelpPageComponent newComponent = new HelpPageComponent();

            newComponent.sectionGraphic = graphicObject;
            newComponent.sectionGraphic.X = 32f;
            // Places the graphic below the text line by its hitbox height plus 16. For a 16-pixel
            // hitbox at yPosition 40, it lands at Y 72.
            newComponent.sectionGraphic.Y = yPosition + newComponent.sectionGraphic.GetCollisionRectangle().Height + 16f;

            newComponent.sectionTitle = new GameText(title);
            newComponent.sectionTitle.TextColor = Color.Red;
            newComponent.sectionTitle.Shadow = false;
            newComponent.sectionTitle.X = 16f;
            newComponent.sectionTitle.Y = yPosition;

            // The wrap width is 38 minus the title length, and the paragraph starts 8 pixels per
            // title character after X 16. The right edge is always 16 + 8 * 38 = 320. For example,
            // "SWORDS" gives a width of 32 starting at X 64. The title must be shorter than 38
            // characters for the width to stay positive.
            newComponent.sectionParagraph = new GameTextParagraph(paragraph, (38 - title.Length));
            newComponent.sectionParagraph.TextColor = Color.White;
            newComponent.sectionParagraph.Location = new Point((int)newComponent.sectionTitle.X + 8 * title.Length,
                yPosition);


            return newComponent;
        }

        private HelpPageComponent CreatePageComponent(int yPosition, string title, string paragraph, ObjectType graphic,
            AnimType animation, Point textureCell)
        {
            GameObject newObject = ObjectFactory.CreateObjectOfType(graphic);
            newObject.Solid = false;
            // Behaviour is ignored and collision is turned off, so the graphic only animates in
            // place.
            newObject.IgnoreBehavior = true;
            newObject.CurrentAnimation = animation;
            newObject.StopsAtBoundries = false;
            newObject.StopsAtSides = false;

            HelpPageComponent component = CreatePageComponent(yPosition, title, paragraph, newObject);
            // Only a non-zero cell replaces the Stopped animation with a single 16x16 frame and a
            // 16x16 hitbox. The Y placement above has already used the hitbox from before this
            // change.
            if (textureCell.X > 0 || textureCell.Y > 0)
            {
                newObject.DefineAnimation(AnimType.Stopped, new Animation(textureCell, new Size(16, 16)));
                newObject.GetAnimation(AnimType.Stopped).HitboxSize = new SizeF(16f, 16f);
            }

            return component;
        }

        private HelpPageComponent CreatePageComponent(int yPosition, string title, string paragraph,
            EquipItemType type)
        {
            Point textureCell = new Point(0, 0);
            // Any other equipment type keeps (0,0), so the pickup's own animation is left
            // unchanged.
            switch (type)
            {
                case EquipItemType.Arm:
                    textureCell = new Point(1, 0);
                    break;
                case EquipItemType.Shield:
                    textureCell = new Point(2, 0);
                    break;
                case EquipItemType.Armor:
                    textureCell = new Point(3, 0);
                    break;
            }

            return CreatePageComponent(yPosition, title, paragraph, ObjectType.ItemPickup, AnimType.Stopped, textureCell);
        }

        private HelpPageComponent CreatePageComponent(int yPosition, string title, string paragraph, DoorType doorType)
        {
            Door newdoor = new Door(1, doorType, "");
            // Only StoneLocked doors get DestinationDoor set to 50.
            if (doorType == DoorType.StoneLocked)
            {
                newdoor.DestinationDoor = 50;
            }

            HelpPageComponent component = CreatePageComponent(yPosition, title, paragraph, newdoor);
            // Overrides the base layout so the door sits 16 pixels above the text line, at X 8.
            component.sectionGraphic.Y = yPosition - 16;
            component.sectionGraphic.X = 8f;

            return component;
        }

        public override void Update(bool inFade)
        {
            if (GameEngine.Framework.KeyPressed("Escape"))
            {
                GameEngine.Game.GotoSpecialScene(SpecialScenes.Options);
            }
            // Any pressed key turns the page. After the last page, control returns to Options.
            if (GameEngine.Framework.GetFirstPressedKey() > 0)
            {
                if (currentPage < pages.Length - 1)
                {
                    currentPage++;
                }
                else
                {
                    GameEngine.Game.GotoSpecialScene(SpecialScenes.Options);
                }
            }

            foreach (HelpPageComponent component in pages[currentPage].pageComponents)
            {
                // Only the current page's graphics are advanced each frame.
                component.sectionGraphic.Update(null, new PointF(0f, 0f), true);
            }
        }

        public override void Draw(Color drawColor)
        {
            pages[currentPage].pageTitle.RenderText(drawColor);

            foreach (HelpPageComponent component in pages[currentPage].pageComponents)
            {
                component.sectionGraphic.Draw(new PointF(0f, 0f), drawColor);
                component.sectionTitle.RenderText(drawColor);
                component.sectionParagraph.RenderText(drawColor);
            }
        }

        /// <summary>
        /// A page title and its components, in drawing order.
        /// </summary>
        private class HelpPage
        {
            public GameText pageTitle;
            public List<HelpPageComponent> pageComponents;
        }

        /// <summary>
        /// One row of a help page. Graphic, title and paragraph are drawn in that order.
        /// </summary>
        private class HelpPageComponent
        {
            public GameText sectionTitle;
            public GameTextParagraph sectionParagraph;
            public BaseObject sectionGraphic;
        }
    }
}
