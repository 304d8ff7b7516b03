/*
 * Plays the ending credits. Stars fall, and a column of enemies with names and a set of section
 * headers scroll up the screen. Everything is built in the constructor except the enemy list,
 * which stays empty until InitScene calls CreateObjects. Each Update moves the stars, objects and
 * headers and fades items in from black as they rise past Y 240. The last header stops near the
 * top. Once it is above Y 100, the end timer runs, and when it finishes the music stops and the
 * Hudson logo scene starts.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DragonTrap
{
    internal class CreditsScene : Scene
    {
        private GameTexture starTexture;
        private GameTexture heartTexture;
        private List<SectionHeader> sectionHeaders;
        private List<NamedObject> objects;
        private List<Star> stars;
        /// <summary>
        /// Counts 1800 updates. Update below calls it only after the last header has passed Y 100,
        /// so the count starts then.
        /// </summary>
        private CountDown endTimer = new CountDown(1800, false);

        public CreditsScene()
        {
            // Sets the shared game's current map as a side effect of building this scene.
            GameEngine.Game.CurrentMap = new GameMap("test2.txt", 1);
            drawStatusBar = false;
            heartTexture = new GameTexture("items.bmp", new Size(16, 16), TextureDisposePolicy.NeverDispose);
            starTexture = new GameTexture("stars.bmp", new Size(8, 8), TextureDisposePolicy.DisposeOnSceneChange);

            Star newStar;
            stars = new List<Star>();
            for (int i = 0; i < 50; i++)
            {
                newStar = new Star();
                newStar.loc = new PointF(Utility.RandomInt(0, GameEngine.ScreenWidth), Utility.RandomInt(0, GameEngine.ScreenHeight));
                // Speeds rise by 0.1 per star, from 0.1 for the first to 5.0 pixels per update for
                // the fiftieth.
                newStar.speed = 0.1f * (i + 1);
                newStar.cell = Utility.RandomInt(0, 2);
                stars.Add(newStar);
            }

            objects = new List<NamedObject>();

            sectionHeaders = new List<SectionHeader>();
            // The third argument is the starting Y, below the screen. With scrolling at 0.5 per
            // update, the final header at 1750 reaches Y 96 and stops after 3308 updates.
            sectionHeaders.Add(new SectionHeader("WONDER BOY 3: THE DRAGON'S TRAP", 32, 320, false));
            sectionHeaders.Add(new SectionHeader("CAST", 56, 350, false));
            sectionHeaders.Add(new SectionHeader("ORIGINAL GAME BY WESTONE", 32, 1550, false));
            sectionHeaders.Add(new SectionHeader("COPYRIGHT 1990 HUDSON SOFT", 32, 1650, false));
            sectionHeaders.Add(new SectionHeader("THANK YOU FOR PLAYING ! ! !", 64, 1750, true));
        }

        private void CreateObjects()
        {
            objects.Add(new NamedObject(ObjectType.Snake, "GIANT COBRA"));
            objects.Add(new NamedObject(ObjectType.FireFlower, "FIRE FLOWER"));
            objects.Add(new NamedObject(ObjectType.AntLion, "FIRE ANTLION"));
            objects.Add(new NamedObject(ObjectType.Smog, "HOVERING SMOG"));
            objects.Add(new NamedObject(ObjectType.Goblin, "GOBLIN"));
            objects.Add(new NamedObject(ObjectType.Faerie, "FAERIE ZOMBIE"));
            objects.Add(new NamedObject(ObjectType.FireStone, "FIRE STONE"));
            objects.Add(new NamedObject(ObjectType.Bat, "GIANT BAT"));
            objects.Add(new NamedObject(ObjectType.Roper, "ROPER"));
            objects.Add(new NamedObject(ObjectType.Spark, "SPARK"));
            objects.Add(new NamedObject(ObjectType.Toad, "GIANT TOAD"));
            objects.Add(new NamedObject(ObjectType.Willowisp, "WILL O WISP"));
            objects.Add(new NamedObject(ObjectType.Skeleton, "SKELETON"));
            objects.Add(new NamedObject(ObjectType.MasterSkeleton, "MASTER SKELETON"));
            objects.Add(new NamedObject(ObjectType.Crab, "SIDE CRAWLER"));
            objects.Add(new NamedObject(ObjectType.Octopus, "FIRE OCTOPUS"));
            objects.Add(new NamedObject(ObjectType.Fish, "GIANT FISH"));
            objects.Add(new NamedObject(ObjectType.Shadow, "SHADOW MAN"));
            objects.Add(new NamedObject(ObjectType.Cyclops, "CYCLOPS"));
            objects.Add(new NamedObject(ObjectType.AirGiant, "AIR GIANT"));
            objects.Add(new NamedObject(ObjectType.Ninja, "DEADLY NINJA"));
            objects.Add(new NamedObject(ObjectType.Samurai, "DEADLY SAMURAI"));

            for (int i = 0; i < objects.Count; i++)
            {
                // Spaces the enemies 48 pixels apart, from Y 400 for the first to 400 + 21 * 48 =
                // 1408 for the twenty-second. They all clear the header at 1550.
                objects[i].YPos = 400 + (i * 48);
            }
        }

        public override void InitScene()
        {
            CreateObjects();
        }

        public override void Update(bool inFade)
        {
            float scrollSpeed = 0.5f;
            for (int i = 0; i < stars.Count; i++)
            {
                Star star = stars[i];
                // Changing star.loc.Y here updates the stored star only because Star is a class.
                // With a struct, the loop variable would be a copy.
                star.loc.Y += star.speed;
                // A star that falls past Y 340 goes back above the top at -20, with a new random
                // X.
                if (star.loc.Y > 340)
                {
                    star.loc.Y = -20;
                    star.loc.X = Utility.RandomInt(0, GameEngine.ScreenWidth);
                }
            }

            foreach (NamedObject namedObject in objects)
            {
                namedObject.Update(scrollSpeed);
            }

            foreach (SectionHeader header in sectionHeaders)
            {
                header.Update(scrollSpeed);
            }

            // The && short-circuits, so endTimer.Update only counts down while the last header is
            // above Y 100.
            if (sectionHeaders[sectionHeaders.Count - 1].YPos < 100 && endTimer.Update())
            {
                GameEngine.Framework.PlayMusic(Songs.None);
                GameEngine.Game.GotoSpecialScene(SpecialScenes.HudsonLogo);
            }
        }

        public override void Draw(Color drawColor)
        {
            foreach (Star star in stars)
            {
                starTexture.DrawTexture(new Point(star.cell, 0), star.loc, drawColor);
            }

            foreach (NamedObject namedObject in objects)
            {
                namedObject.Draw(drawColor);
            }

            foreach (SectionHeader header in sectionHeaders)
            {
                header.Draw(heartTexture, drawColor);
            }
        }

        /// <summary>
        /// One scrolling line of credits text, with two heart icons on each side.
        /// </summary>
        private class SectionHeader
        {
            public bool last;
            public GameText text;
            public int width;

            public float YPos
            {
                get { return text.Y; }
                set { text.Y = value; }
            }

            public SectionHeader(string p_text, int p_xPos, int p_yPos, bool isLast)
            {
                last = isLast;
                text = new GameText(p_text);
                text.Shadow = false;
                text.TextColor = Color.White;
                // Assumes 8 pixels per character. The width places the right-hand hearts.
                width = 8 * p_text.Length;
                text.CenterText(0, GameEngine.ScreenWidth);
                text.Y = p_yPos;
            }

            public void Update(float scrollSpeed)
            {
                // The last header stops moving once it reaches Y 96. All other headers keep
                // scrolling.
                if (!last || text.Y > 96)
                {
                    text.Y -= scrollSpeed;
                }

                // Below Y 200 the text is white and above 240 it is black. In between, the fade
                // factor goes from 0 at 240 to 1 at 200, so Y 220 gives 0.5.
                if (text.Y < 200)
                {
                    text.TextColor = Color.White;
                }
                else if (text.Y >= 200 && text.Y <= 240)
                {
                    text.TextColor = Utility.FadeColor(Color.Black, Color.White, (240 - text.Y) / 40);
                }
                else
                {
                    text.TextColor = Color.Black;
                }
            }

            public void Draw(GameTexture heartTexture, Color drawColor)
            {
                // Draws texture cell (5,0) at X-24 and X-16 on the left and at X+width-2 and
                // X+width+6 on the right, all 8 pixels above the text.
                heartTexture.DrawTexture(new Point(5, 0), new PointF(text.X - 16, text.Y - 8), drawColor);
                heartTexture.DrawTexture(new Point(5, 0), new PointF(text.X - 24, text.Y - 8), drawColor);
                heartTexture.DrawTexture(new Point(5, 0), new PointF(text.X + width - 2, text.Y - 8), drawColor);
                heartTexture.DrawTexture(new Point(5, 0), new PointF(text.X + width + 6, text.Y - 8), drawColor);
                text.RenderText(drawColor);
            }
        }

        /// <summary>
        /// An enemy shown in the credits with its name printed beside it. It is frozen in place and
        /// moved only by the scroll.
        /// </summary>
        private class NamedObject
        {
            public Color color;
            public GameObject obj;
            public GameText text;

            public float YPos
            {
                get { return obj.Y; }
                set { obj.Y = value; }
            }

            public NamedObject(ObjectType p_obj, string p_text)
            {
                obj = ObjectFactory.CreateObjectOfType(p_obj);
                // Replaces the enemy's normal behaviour, turns off collision and boundary stops,
                // and zeroes its speeds, so only the scroll code below moves it.
                obj.SetBehavior(new DemoBehavior(obj));
                obj.Solid = false;
                obj.StopsAtBoundries = false;
                obj.StopsAtSides = false;
                obj.XSpeed.SetSpeed(0f);
                obj.YSpeed.SetSpeed(0f);
                // Enemies whose hit type is Ghost are shown in their Attacking animation. Update
                // repeats this check every frame.
                if (obj.CurAnimHitType == AnimHitType.Ghost)
                {
                    obj.CurrentAnimation = AnimType.Attacking;
                }
                obj.Update(null, PointF.Empty, true);

                text = new GameText(p_text);
                text.Shadow = false;
                text.TextColor = Color.White;
            }

            public void Update(float scrollSpeed)
            {
                // Once an enemy has scrolled above Y -16, its update stops, leaving it frozen off
                // the top of the screen.
                if (obj.Y < -16)
                {
                    return;
                }

                if (obj.CurAnimHitType == AnimHitType.Ghost)
                {
                    obj.CurrentAnimation = AnimType.Attacking;
                }

                obj.UpdateFrame(PointF.Empty);
                obj.Y -= scrollSpeed;
                // X is pinned at 48. The name goes 32 pixels to the right and 16 pixels above the
                // sprite.
                obj.X = 48;
                // Uses the same fade as the headers: white below 200, black above 240, blended in
                // between.
                if (obj.Y < 200)
                {
                    color = Color.White;
                }
                else if (obj.Y >= 200 && obj.Y <= 240)
                {
                    color = Utility.FadeColor(Color.Black, Color.White, (240 - obj.Y) / 40);
                }
                else
                {
                    color = Color.Black;
                }
                text.TextColor = color;

                text.X = obj.X + 32;
                text.Y = obj.Y - 16;
            }

            public void Draw(Color drawcolor)
            {
                // Draws only while Y is between -100 and 400. The sprite uses the fade colour, and
                // the text uses its own TextColor, which Update set to that colour.
                if (obj.Y < 400 && obj.Y > -100)
                {
                    obj.Draw(PointF.Empty, color);
                    text.RenderText(drawcolor);
                }
            }
        }

        /// <summary>
        /// A falling background star. Cell is the column in the stars texture.
        /// </summary>
        private class Star
        {
            public int cell;
            public PointF loc;
            public float speed;
        }
    }
}
