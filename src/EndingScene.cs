/*
 * Plays a scripted ending in which parallax layers scroll, then a player form and a dragon are
 * spawned and run through a short routine until one reaches a mark. Update runs a state machine
 * whose changes go through nextState and take effect at the start of the next frame. Scrolling
 * waits on stateTimer and calls PlaceObjects, UpdateObjects queues Expanding, Expanding grows two
 * black panels, ShowingNames labels them, and Contracting shrinks them. PlaceObjects advances
 * transform on each call, and once it has passed Hawk, the end of Contracting leaves for the
 * credits scene.
 */
using System;
using System.Drawing;

namespace DragonTrap
{
    class EndingScene : Scene
    {
        /// <summary>
        /// None serves as the idle value of nextState and as the state before InitScene; Update's
        /// switch has no case for it.
        /// </summary>
        enum EndingStates
        {
            None,
            Scrolling,
            Expanding,
            ShowingNames,
            Contracting
        }
        EndingStates state;
        /// <summary>
        /// A state queued mid-frame. It is applied at the top of the next Update, so the current
        /// switch finishes in the old state.
        /// </summary>
        EndingStates nextState;
        /// <summary>
        /// Form to place on the next PlaceObjects call. It is incremented there after each pair is
        /// spawned.
        /// </summary>
        ObjectType transform = ObjectType.Human;
        /// <summary>
        /// Starts at 120 and is reset to 120 before ShowingNames and before each return to
        /// Scrolling. This sets the wait before the names close and before the next pair appears.
        /// </summary>
        CountDown stateTimer = new CountDown(120, false);
        GameObject playerObj;
        GameObject dragonObj;
        DemoBehavior playerBehavior;
        DemoBehavior dragonBehavior;
        /// <summary>
        /// Script position of the current pair, read by UpdateObjects and Draw. PlaceObjects sets
        /// it to 0.
        /// </summary>
        int actionStep;
        GameText playerName;
        /// <summary>
        /// The boss name is split over two lines, at Y 32 and 48, both centred over the same panel.
        /// </summary>
        GameText bossNameTop;
        GameText bossNameBottom;
        ScrollLayer cloudLayer;
        ScrollLayer castleLayer;
        ScrollLayer[] waterLayer;
        ScrollLayer grassLayer;
        GameTexture blackTexture;
        /// <summary>
        /// Index 0 is the left panel and 1 the right. A Height of 0 means not shown: Draw skips it
        /// and ExpandRectangle treats it as the starting point.
        /// </summary>
        Rectangle[] blackRec;
        public EndingScene()
        {
            drawStatusBar = false;
            playerName = new GameText("HARVEY BIRDMAN");
            playerName.Shadow = false;
            playerName.TextColor = Color.White;
            playerName.Y = 32;
            bossNameTop = new GameText("VAMPIRE");
            bossNameTop.Shadow = false;
            bossNameTop.TextColor = Color.White;
            bossNameTop.Y = 32;
            bossNameBottom = new GameText("VAMPIRE");
            bossNameBottom.Shadow = false;
            bossNameBottom.TextColor = Color.White;
            bossNameBottom.Y = 48;
            blackTexture = new GameTexture(@"border.bmp",
                    new Size(8, 8),
                    TextureDisposePolicy.DisposeOnSceneChange);
            blackRec = new Rectangle[2];
            blackRec[0].Height = 0;
            blackRec[1].Height = 0;
            BackColor = Color.FromArgb(0, 222, 255);
            // The third ScrollLayer argument is true for the clouds, water and grass, and false
            // only for the castle, which also starts at X 400.
            GameTexture layerTexture = new GameTexture(@"layercloud.bmp",
                new Size(458, 160),
                TextureDisposePolicy.DisposeOnSceneChange);
            cloudLayer = new ScrollLayer(layerTexture, layerTexture.getCell(0, 0), true);
            cloudLayer.Y = 16;
            cloudLayer.ScrollSpeed = -(.5F);
            layerTexture = new GameTexture(@"layercastle.bmp",
                new Size(458, 160),
                TextureDisposePolicy.DisposeOnSceneChange);
            castleLayer = new ScrollLayer(layerTexture, layerTexture.getCell(0, 0), false);
            castleLayer.Y = 16;
            castleLayer.X = 400;
            castleLayer.ScrollSpeed = -1;
            waterLayer = new ScrollLayer[4];
            // Four water strips, each a different cell of its own texture, stacked 16 pixels apart
            // from Y 165. Their speeds run from -1 to -4, so lower strips move faster.
            for (int a = 0; a < 4; a++)
            {
                layerTexture = new GameTexture(@"layerwater.bmp",
                    new Size(32, 16),
                    TextureDisposePolicy.DisposeOnSceneChange);
                waterLayer[a] = new ScrollLayer(layerTexture, layerTexture.getCell(a,0), true);
                waterLayer[a].Y = 165 + (16 * a);
                waterLayer[a].ScrollSpeed = -(a+1);
            }
            layerTexture = new GameTexture(@"layergrass.bmp",
                new Size(350, 64),
                TextureDisposePolicy.DisposeOnSceneChange);
            grassLayer = new ScrollLayer(layerTexture, layerTexture.getCell(0, 0), true);
            grassLayer.Y = 176;
            // Grass is the fastest layer. Its ScrollSpeed of -5 is also added to actors' X in
            // UpdateObjects, which makes them drift with the ground.
            grassLayer.ScrollSpeed = -(5);
        }
        /// <summary>
        /// Until this runs, state is None and Update does nothing.
        /// </summary>
        public override void InitScene()
        {
            GameEngine.Framework.PlayMusic(Songs.Credits);
            state = EndingStates.Scrolling;
        }
        public override void Update(bool inFade)
        {
            // Applies the queued change first, so a state set by UpdateObjects or by a case below
            // takes effect next frame.
            if (nextState != EndingStates.None)
            {
                state = nextState;
                nextState = EndingStates.None;
            }
            switch (state)
            {
                case EndingStates.Scrolling:
                    // Layers move only while Scrolling, so the background freezes while the panels
                    // open, show the names and close.
                    cloudLayer.Update(null, Point.Empty, false);
                    castleLayer.Update(null, Point.Empty, false);
                    foreach (ScrollLayer layer in waterLayer)
                        layer.Update(null, Point.Empty, false);
                    grassLayer.Update(null, Point.Empty, false);
                    // A new pair is spawned once playerObj is null and the timer reports done. The
                    // timer is not advanced again until ShowingNames resets it.
                    if ((playerObj==null) && stateTimer.Update())
                    {
                        PlaceObjects();
                    }//end if
                    if (playerObj!=null)
                        UpdateObjects();
                    break;
                case EndingStates.ShowingNames:
                    UpdateObjects();
                    // Each name goes over the panel on its actor's side. With the player right of
                    // the dragon, the player's name is centred on the right panel and the boss
                    // name on the left.
                    if (playerObj.X > dragonObj.X)
                    {
                        playerName.CenterText(blackRec[1].Left,blackRec[1].Width);
                        bossNameTop.CenterText(blackRec[0].Left, blackRec[0].Width);
                        bossNameBottom.CenterText(blackRec[0].Left, blackRec[0].Width);
                    }
                    else
                    {
                        playerName.CenterText(blackRec[0].Left,blackRec[0].Width);
                        bossNameTop.CenterText(blackRec[1].Left, blackRec[1].Width);
                        bossNameBottom.CenterText(blackRec[1].Left, blackRec[1].Width);
                    }
                    if (stateTimer.Update())
                    {
                        nextState = EndingStates.Contracting;
                        // Clearing playerObj stops both actors being updated and drawn, since Draw
                        // checks only playerObj, and lets Scrolling spawn the next pair.
                        playerObj = null;
                    }
                    
                    break;
                case EndingStates.Expanding:
                    UpdateObjects();
                    // Both panels start and grow in step, so only the right one's result decides
                    // when to move on.
                    ExpandRectangle(ref blackRec[0], Direction.Left);
                    if (ExpandRectangle(ref blackRec[1], Direction.Right))
                    {                      
                        stateTimer.Max = 120;
                        stateTimer.Timer = stateTimer.Max;
                        nextState = EndingStates.ShowingNames;
                        
                    }
                    break;

                // UpdateObjects is not called here, because playerObj is already null.
                case EndingStates.Contracting:
                    ContractRectangle(ref blackRec[0]);
                    if (ContractRectangle(ref blackRec[1]))
                    {
                        // PlaceObjects has already advanced transform, so a value past Hawk means
                        // the pair just shown was the last.
                        if (transform > ObjectType.Hawk)
                        { 
                            GameEngine.Game.GotoSpecialScene(SpecialScenes.Credits);
                            return;
                        }
                        nextState = EndingStates.Scrolling;
                        stateTimer.Max = 120;
                        stateTimer.Timer = stateTimer.Max;
                    }
                    break;
            }
        }
        /// <summary>
        /// Spawns the pair for the current transform under DemoBehavior control, sets start
        /// positions, speeds and facing, and loads the three name strings. Several actors start at
        /// X -64 or at X 350 to 400.
        /// </summary>
        private void PlaceObjects()
        {
            actionStep = 0;
            switch (transform)
            {
                case ObjectType.Human:
                    playerObj = ObjectFactory.CreateObjectOfType(ObjectType.Human);
                    playerBehavior = new DemoBehavior(playerObj);
                    playerObj.SetBehavior(playerBehavior);
                    playerBehavior.Walk(2);
                    playerObj.Y = 220;
                    playerObj.X = 360;
                    dragonObj = ObjectFactory.CreateObjectOfType(ObjectType.MechaDragon);
                    dragonBehavior = new DemoBehavior(dragonObj);
                    dragonObj.SetBehavior(dragonBehavior);
                    dragonObj.XSpeed.SetSpeed(0);
                    dragonObj.Y = 220;
                    dragonObj.X = 400;
                    SetText(@"PERSON MAN", @"MECHA", @"DRAGON");
                    break;

                case ObjectType.Lizard:
                    playerObj = ObjectFactory.CreateObjectOfType(ObjectType.Lizard);
                    playerBehavior = new DemoBehavior(playerObj);
                    playerObj.SetBehavior(playerBehavior);
                    playerBehavior.Walk(2);
                    actionStep = 0;
                    playerObj.Y = 220;
                    playerObj.X = 360;
                    dragonObj = ObjectFactory.CreateObjectOfType(ObjectType.MummyDragon);
                    dragonBehavior = new DemoBehavior(dragonObj);
                    dragonObj.SetBehavior(dragonBehavior);
                    dragonObj.CurrentDirection = Direction.Right;
                    dragonObj.XSpeed.SetSpeed(0);
                    dragonObj.Y = 180;
                    dragonObj.X = -64;
                    SetText(@"LIZARD MAN", @"MUMMY", @"DRAGON");
                    break;
                case ObjectType.Mouse:
                    playerObj = ObjectFactory.CreateObjectOfType(ObjectType.Mouse);
                    playerBehavior = new DemoBehavior(playerObj);
                    playerObj.SetBehavior(playerBehavior);
                    actionStep = 0;
                    playerObj.Y = 250;
                    playerObj.X = 360;
                    playerObj.CurrentDirection = Direction.Right;
                    playerObj.CurrentRotation = Direction.Down;
                    dragonObj = ObjectFactory.CreateObjectOfType(ObjectType.ZombieDragon);
                    dragonBehavior = new DemoBehavior(dragonObj);
                    dragonObj.SetBehavior(dragonBehavior);
                    dragonObj.CurrentDirection = Direction.Right;
                    dragonObj.XSpeed.SetSpeed(0);
                    dragonObj.Y = 250;
                    dragonObj.X = -64;
                    SetText(@"MOUSE MAN", @"ZOMBIE", @"DRAGON");
                    break;
                case ObjectType.Piranha:
                    playerObj = ObjectFactory.CreateObjectOfType(ObjectType.Piranha);
                    playerBehavior = new DemoBehavior(playerObj);
                    playerObj.SetBehavior(playerBehavior);
                    actionStep = 0;
                    playerObj.Y = 180;
                    playerObj.X = 100;
                    playerObj.CurrentDirection = Direction.Left;
                    playerObj.XSpeed.SetSpeed(0);
                    playerObj.YSpeed.SetSpeed(0);
                    // Both speeds are zeroed before the jump, and the horizontal speed is set to 2
                    // only after it.
                    playerBehavior.DoJump();
                    playerObj.XSpeed.SetSpeed(2);
                    dragonObj = ObjectFactory.CreateObjectOfType(ObjectType.PirateDragon);
                    dragonBehavior = new DemoBehavior(dragonObj);
                    dragonObj.SetBehavior(dragonBehavior);
                    dragonObj.CurrentDirection = Direction.Right;
                    dragonObj.XSpeed.SetSpeed(0);
                    dragonObj.Y = 210;
                    dragonObj.X = 350;
                    SetText(@"PIRANHA MAN", @"CAPTAIN", @"DRAGON");
                    break;
                case ObjectType.Tiger:
                    playerObj = ObjectFactory.CreateObjectOfType(ObjectType.Tiger);
                    playerBehavior = new DemoBehavior(playerObj);
                    playerObj.SetBehavior(playerBehavior);
                    actionStep = 0;
                    playerObj.Y = 230;
                    playerObj.X = 350;
                    playerObj.CurrentDirection = Direction.Left;
                    playerObj.XSpeed.SetSpeed(0);
                    playerObj.YSpeed.SetSpeed(0);
                    dragonObj = ObjectFactory.CreateObjectOfType(ObjectType.DaiymoDragon);
                    dragonBehavior = new DemoBehavior(dragonObj);
                    dragonObj.SetBehavior(dragonBehavior);
                    dragonObj.IsOnGround = true;
                    
                    dragonObj.CurrentDirection = Direction.Right;
                    dragonObj.XSpeed.SetSpeed(0);
                    dragonObj.YSpeed.SetSpeed(0);
                    dragonObj.Y = 230;
                    dragonObj.X = 380;
                    SetText(@"TIGER MAN", @"DAIYMO", @"DRAGON");
                    break;
                case ObjectType.Hawk:
                    playerObj = ObjectFactory.CreateObjectOfType(ObjectType.Hawk);
                    playerBehavior = new DemoBehavior(playerObj);
                    playerObj.SetBehavior(playerBehavior);
                    actionStep = 0;
                    playerObj.Y = 190;
                    playerObj.X = 350;
                    playerObj.CurrentDirection = Direction.Right;
                    playerObj.XSpeed.SetSpeed(0);
                    playerObj.YSpeed.SetSpeed(0);
                    dragonObj = ObjectFactory.CreateObjectOfType(ObjectType.VampireDragon);
                    dragonBehavior = new DemoBehavior(dragonObj);
                    dragonObj.SetBehavior(dragonBehavior);
                    dragonObj.IsOnGround = true;
                    
                    dragonObj.CurrentDirection = Direction.Right;
                    dragonObj.XSpeed.SetSpeed(0);
                    dragonObj.YSpeed.SetSpeed(0);
                    dragonObj.Y = 180;
                    dragonObj.X = -64;
                    SetText(@"HAWK MAN", @"VAMPIRE", @"DRAGON");
                    break;
            }
            // Both actors get the same four flags cleared for every form.
            playerObj.StopsAtBoundries = false;
            playerObj.StopsAtSides = false;
            playerObj.Solid = false;
            playerObj.DeactivateIfFar = false;
            dragonObj.StopsAtBoundries = false;
            dragonObj.StopsAtSides = false;
            dragonObj.Solid = false;
            dragonObj.DeactivateIfFar = false;
            // Moves to the next ObjectType value, so the next Scrolling pass places the next form.
            transform++;
        }
        /// <summary>
        /// Per-form choreography driven by actionStep. When an actor reaches its mark it queues
        /// Expanding, then later steps freeze the actors in attack poses.
        /// </summary>
        private void UpdateObjects()
        {
            switch (playerObj.Type)
            {
                case ObjectType.Human:
                    {
                        // Y is capped at 230 for both actors before each update.
                        if (playerObj.Y > 230)
                            playerObj.Y = 230;
                        if (dragonObj.Y > 230)
                            dragonObj.Y = 230;
                        playerObj.Update(null, Point.Empty, true);
                        dragonObj.Update(null, Point.Empty, true);
                        // Until step 2, the grass speed carries the human left 5 pixels a frame on
                        // top of its own motion.
                        if (actionStep < 2)
                        {
                            playerObj.X += grassLayer.ScrollSpeed;
                        }
                        if (actionStep == 1)
                        {
                            dragonObj.X += grassLayer.ScrollSpeed;
                            dragonBehavior.Walk(-.1F);
                        }
                        // Step 0 becomes 1 once the human passes X 150 going left. It jumps, and
                        // from then on the dragon drifts left too.
                        if (actionStep == 0 && playerObj.X < 150)
                        {
                            actionStep = 1;
                            playerBehavior.DoJump();
                        }
                        else if (actionStep == 1 && playerObj.YSpeed.CurrentSpeed > 0)
                        {
                            // Step 1 becomes 2 once the human's YSpeed goes above zero. Both
                            // actors are stopped and the human takes its attack pose.
                            actionStep = 2;
                            playerObj.CurrentAnimation = AnimType.Attacking;
                            playerObj.XSpeed.SetSpeed(0);
                            playerObj.YSpeed.SetSpeed(0);
                            dragonObj.XSpeed.SetSpeed(0);
                            dragonObj.YSpeed.SetSpeed(0);
                        }
                        else if (actionStep == 2)
                        {
                            // Step 2 runs every frame through Expanding and ShowingNames, so this
                            // guard queues Expanding only once. Without it, each frame would queue
                            // Expanding again and overwrite any later state.
                            if (state == EndingStates.Scrolling)
                                nextState = EndingStates.Expanding;
                            dragonObj.XSpeed.SetSpeed(0);
                            dragonObj.YSpeed.SetSpeed(0);
                            dragonObj.CurrentAnimation = AnimType.Attacking;
                            playerObj.CurrentAnimation = AnimType.Attacking;
                            // Eases the pair 1 pixel a frame toward their final poses: the human
                            // left to X 50, and the dragon up to Y 200 and right to X 260.
                            if (playerObj.X > 50)
                                playerObj.X -= 1;
                            if (dragonObj.Y > 200)
                                dragonObj.Y -= 1;
                            if (dragonObj.X < 260)
                                dragonObj.X += 1;
                        }
                    }
                    break;
                case ObjectType.Lizard:
                    {
                        if (playerObj.Y > 230)
                            playerObj.Y = 230;
                        if (dragonObj.Y > 230)
                            dragonObj.Y = 230;
                        playerObj.Update(null, Point.Empty, true);
                        dragonObj.Update(null, Point.Empty, true);
                        // Step 0: the dragon walks in from X -64 at 1.5 until it passes X 64,
                        // while the lizard stands facing left.
                        if (actionStep == 0)
                        {
                            dragonObj.YSpeed.SetSpeed(0);
                            dragonObj.XSpeed.SetSpeed(1.5F);
                            playerObj.XSpeed.SetSpeed(0);
                            playerObj.CurrentDirection = Direction.Left;
                            if (dragonObj.X > 64)
                                actionStep = 1;
                        }
                        else if (actionStep == 1)
                        {
                            dragonObj.XSpeed.SetSpeed(0);
                            dragonObj.YSpeed.SetSpeed(0);
                            // Step 1: the lizard drifts left with the grass until it is below X
                            // 260.
                            playerObj.X += grassLayer.ScrollSpeed;
                            if (playerObj.X < 260)
                                actionStep = 2;
                        }
                        else if (actionStep == 2)
                        {
                            // Step 2 lasts a single frame, so Expanding is queued only once; step
                            // 3 then holds the attack pose.
                            nextState = EndingStates.Expanding;
                            actionStep = 3;
                            playerObj.XSpeed.SetSpeed(0);
                            dragonObj.XSpeed.SetSpeed(0);
                        }
                        else if (actionStep == 3)
                        {
                            playerObj.YSpeed.SetSpeed(0);
                            playerObj.CurrentAnimation = AnimType.Attacking;
                        }
                    }                   
                    break;
                case ObjectType.Mouse:
                    playerObj.Update(null, Point.Empty, true);
                    dragonObj.Update(null, Point.Empty, true);
                    if (actionStep == 0)
                    {
                        // Step 0: the mouse rises at -4 while drifting left, and the dragon runs
                        // right at 7, until the mouse reaches Y 64.
                        playerObj.YSpeed.SetSpeed(-4);
                        playerObj.X += grassLayer.ScrollSpeed;
                        dragonObj.XSpeed.SetSpeed(7);
                        dragonObj.YSpeed.SetSpeed(0);
                        if (playerObj.Y <= 64)
                        {
                            actionStep = 1;
                        }
                    }
                    // A plain if rather than else if, so step 1 also runs in the same frame that
                    // step 0 ends.
                    if (actionStep == 1)
                    {
                        playerObj.X += grassLayer.ScrollSpeed;
                        playerObj.YSpeed.SetSpeed(0);
                        dragonObj.YSpeed.SetSpeed(-2);
                        // From X 240 the dragon stops, climbs faster and turns left to attack. In
                        // that case the YSpeed of -2 set above is overwritten.
                        if (dragonObj.X >= 240)
                        {
                            dragonObj.XSpeed.SetSpeed(0);
                            dragonObj.YSpeed.SetSpeed(-4);
                            dragonObj.CurrentAnimation = AnimType.Attacking;
                            dragonObj.CurrentDirection = Direction.Left;
                        }
                        // The mouse crossing X 64 queues Expanding, and step 2 freezes both actors
                        // in that same frame.
                        if (playerObj.X <= 64)
                        {
                            nextState = EndingStates.Expanding;
                            actionStep = 2;
                        }
                    }
                    if (actionStep == 2)
                    {
                        playerObj.CurrentAnimation = AnimType.Attacking;
                        dragonObj.CurrentAnimation = AnimType.Attacking;
                        playerObj.XSpeed.SetSpeed(0);
                        playerObj.YSpeed.SetSpeed(0);
                        dragonObj.XSpeed.SetSpeed(0);
                        dragonObj.YSpeed.SetSpeed(0);
                    }
                    break;
                case ObjectType.Piranha:
                    playerObj.Update(null, Point.Empty, true);
                    dragonObj.Update(null, Point.Empty, true);
                    if (actionStep == 0)
                    {
                        // Step 0: the dragon starts drifting with the grass once the piranha's
                        // YSpeed is above -2, and step 1 follows once it is above zero.
                        if (playerObj.YSpeed.CurrentSpeed > -2)
                            dragonObj.X += grassLayer.ScrollSpeed;
                        if (playerObj.YSpeed.CurrentSpeed > 0)
                            actionStep = 1;
                    }
                    else if (actionStep == 1)
                    {
                        dragonObj.X += grassLayer.ScrollSpeed;
                        // Step 1: once the piranha passes X 250, Expanding is queued and step 2
                        // holds it in its attack pose. The dragon stays where it stopped.
                        if (playerObj.X > 250)
                        {
                            nextState = EndingStates.Expanding;
                            actionStep = 2;
                        }
                    }
                    else if (actionStep == 2)
                    {
                        playerObj.XSpeed.SetSpeed(0);
                        playerObj.YSpeed.SetSpeed(0);
                        playerObj.CurrentAnimation = AnimType.Attacking;
                    }
                    break;
                case ObjectType.Tiger:
                    playerObj.Update(null, Point.Empty, true);
                    dragonObj.Update(null, Point.Empty, true);
                    // Unlike Human and Lizard, the 230 cap is applied after the update here.
                    if (playerObj.Y > 230)
                        playerObj.Y = 230;
                    if (dragonObj.Y > 230)
                        dragonObj.Y = 230;
                    if (actionStep == 0)
                    {                        
                        // Step 0: the dragon drifts left from X 380 until it is below 270.
                        dragonObj.X += grassLayer.ScrollSpeed;
                        if (dragonObj.X < 270)
                            actionStep = 1;          
                    }
                    else if (actionStep == 1)
                    {
                        dragonObj.X += grassLayer.ScrollSpeed;
                        playerObj.X += grassLayer.ScrollSpeed;
                        playerBehavior.Walk(-4);
                        // Once the tiger comes within 32 pixels to the right of the dragon, both
                        // attack and the tiger jumps.
                        if (playerObj.X <= dragonObj.X + 32)
                        {
                            dragonObj.CurrentAnimation = AnimType.Attacking;
                            playerObj.CurrentAnimation = AnimType.Attacking;
                            playerBehavior.DoJump();
                            actionStep = 2;
                        }
                    }
                    else if (actionStep == 2)
                    {
                        // Step 2: the dragon keeps drifting until X 64, then Expanding is queued
                        // once and step 3 stops both actors.
                        dragonObj.X += grassLayer.ScrollSpeed;
                        playerObj.XSpeed.SetSpeed(1);
                        if (dragonObj.X <= 64)
                        {
                            nextState = EndingStates.Expanding;
                            actionStep = 3;
                        }
                    }
                    else if (actionStep ==3)
                    {
                        dragonObj.XSpeed.SetSpeed(0);
                        dragonObj.YSpeed.SetSpeed(0);
                        playerObj.XSpeed.SetSpeed(0);
                        playerObj.YSpeed.SetSpeed(0);
                    }
                    break;
                case ObjectType.Hawk:
                    playerObj.Update(null, Point.Empty, true);
                    dragonObj.Update(null, Point.Empty, true);
                    // Step 0: the hawk holds YSpeed 0 in its special animation while drifting
                    // left, and the dragon flies right from X -64 at 5.5. The hawk passing X 64
                    // queues Expanding.
                    if (actionStep == 0)
                    {
                        playerObj.YSpeed.SetSpeed(0);
                        playerObj.CurrentAnimation = AnimType.Special;
                        playerObj.X += grassLayer.ScrollSpeed;
                        dragonObj.XSpeed.SetSpeed(5.5F);
                        if (playerObj.X < 64)
                        { 
                            nextState = EndingStates.Expanding;
                            actionStep = 1;
                        }
                    }
                    else if (actionStep == 1)
                    {
                        // Step 1: the dragon stops and turns left while the hawk attacks.
                        dragonObj.XSpeed.SetSpeed(0);
                        dragonObj.CurrentDirection = Direction.Left;
                        playerObj.CurrentAnimation = AnimType.Attacking;
                    }
                    break;
            }
        }
        /// <summary>
        /// Draws back to front: clouds, castle, water, grass, the black panels, the names during
        /// ShowingNames, then the actors, so the actors appear over the panels.
        /// </summary>
        public override void Draw(Color drawColor)
        {
            cloudLayer.Draw(Point.Empty, drawColor);
            castleLayer.Draw(Point.Empty, drawColor);
            for (int a = 0; a < waterLayer.Length; a++)
            {
                waterLayer[a].Draw(Point.Empty, drawColor);
                // During the piranha's step 0 it is drawn right after water strip 2, so strip 3
                // covers part of it.
                if (playerObj != null)
                    if (a == 2 && playerObj.Type == ObjectType.Piranha && actionStep == 0)
                    {
                        playerObj.Draw(Point.Empty, drawColor);
                    }
            }
            // All water strips are drawn a second time here, after the first loop, except while the
            // piranha leaps between them.
            if (playerObj == null || !(playerObj.Type == ObjectType.Piranha && actionStep == 0))
                foreach (ScrollLayer layer in waterLayer)
                    layer.Draw(Point.Empty, drawColor);
            grassLayer.Draw(Point.Empty, drawColor);
            // Panels with Height 0 are skipped, whether not yet expanded or fully contracted.
            foreach (Rectangle rec in blackRec)
            {
                if (rec.Height > 0)
                    DrawRectangle(rec);
            }
            if (state == EndingStates.ShowingNames)
            {
                playerName.RenderText(drawColor);
                bossNameTop.RenderText(drawColor);
                bossNameBottom.RenderText(drawColor);
            }//end if
            if (playerObj != null)
            {
                // In step 0 the piranha was already drawn among the water strips.
                if (!(playerObj.Type == ObjectType.Piranha && actionStep == 0))
                    playerObj.Draw(Point.Empty, drawColor);
                dragonObj.Draw(Point.Empty, drawColor);
            }
        }
        /// <summary>
        /// Each call is one frame of growth, and it returns true only once the panel has already
        /// reached the screen height. The first call makes a 96 by 8 panel 16 pixels in from its
        /// side, and later calls add 16 to the height and re-centre it vertically. On a 240-pixel
        /// screen the heights go 8, 24, and so on up to 248, and the call after that returns true.
        /// </summary>
        private bool ExpandRectangle(ref Rectangle rec, Direction side)
        {
            if (rec.Height ==0)
            {
                rec.Width = 96;
                rec.Height = 8;
                if (side == Direction.Left)
                {
                    rec.X = 16;
                }
                else if (side == Direction.Right)
                {
                    rec.X = GameEngine.ScreenWidth - 16 - rec.Width;
                }
            }
            else if (rec.Height < GameEngine.ScreenHeight)
            {
                rec.Height += 16;
            }
            else
                return true;
            rec.Y = (GameEngine.ScreenHeight - rec.Height) / 2;
            return false;
        }
        /// <summary>
        /// Narrows the panel by 16 and moves it right by 8 on each call, so it shrinks about its
        /// centre. From width 96, six calls reach 0, and the seventh sets Height to 0 and returns
        /// true, which also readies the panel for ExpandRectangle.
        /// </summary>
        private bool ContractRectangle(ref Rectangle rec)
        {
            if (rec.Width > 0)
            {
                rec.Width -= 16;
                rec.X += 8;
            }
            else
            {
                rec.Height = 0;
                return true;
            }
            return false;
        }
        private void SetText(string playerNameStr, string bossNameTopStr, string bossNameBottomStr)
        {
            playerName.SetText(playerNameStr);
            bossNameTop.SetText(bossNameTopStr);
            bossNameBottom.SetText(bossNameBottomStr);
        }
        /// <summary>
        /// Covers the rectangle with 8-pixel tiles of cell (1, 1), tinted black. If a side is not a
        /// multiple of 8, the last tile runs past the edge.
        /// </summary>
        private void DrawRectangle(Rectangle rec)
        {
            for (float a = rec.Left; a < rec.Right; a += 8)
            {
                for (float b = rec.Top; b < rec.Bottom; b += 8)
                {
                    blackTexture.DrawTexture(new Point(1, 1), new PointF(a, b), Color.Black);
                }
            }
        }
    }
}
