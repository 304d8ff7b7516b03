/*
 * Moves, collides, animates and draws one object on a tile map. Update runs once per tick: it
 * skips or limits objects far from the screen and advances any blink. It then seeds newLocation
 * from location, lets the Behavior run and adds the speeds, resolves the result against nearby
 * tiles in CheckCollisions, commits and clamps it to the map, and steps the current Animation in
 * UpdateFrame. Animations sit in a nine-slot array indexed by AnimType, and the hitbox and
 * shield/sword rectangles are built from the current one and turned to match the rotation. Update
 * calls into the behavior on most paths, so SetBehavior must come first.
 */
using System.Drawing;

namespace DragonTrap
{
    class GameObject : BaseObject
    {
        /// <summary>
        /// Reload value for blinkTime; the counter runs 2, 1, 0 before the next toggle, so each
        /// blink phase lasts three updates.
        /// </summary>
        const int blinkDelay = 2;
        /// <summary>
        /// Set by the first Update, even one that returns early; Draw shows nothing until then.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// Set to true at the start of every Update; if the behavior sets UpdateLocation false
        /// during its update, newLocation is not committed that tick, though map clamping still
        /// acts on the old location.
        /// </summary>
        private bool updateLocation = true;

        //current velocity of the object.
        private Speed xSpeed;
        /// <summary>
        /// Both speeds are stepped once per Update and added to newLocation; CheckCollisions may
        /// zero them when it stops the object against a surface or ledge.
        /// </summary>
        private Speed ySpeed;

        /// <summary>
        /// Proposed position for the current tick. It is seeded from location, moved by the speeds,
        /// pushed out of tiles by CheckCollisions and then copied into location.
        /// </summary>
        PointF newLocation;
        
        //used for platform collisions, to determine friction.
        private bool onGround = false;
        //if this is non-zero, then this object will fall through solid blocks,
        //but not pass below this value.
        int solidFallStart = 0;

        //determinws the direction which the object should face.
        private Direction currentDirection = Direction.Right;
        /// <summary>
        /// With Up the hitbox sits above the anchor point, Down hangs it below, and Left or Right
        /// swap its width and height; CheckCollisions also reads this to pick ledge corners.
        /// </summary>
        private Direction currentRotation = Direction.Up;

        /*Property determines whether the object stops at ledges when 
            moving horizontally.*/
        private bool stopsAtLedges = false;

        /*Property determines whether the object stops at the left and right sides
          of the current map.  It will go back to the current direction.*/
        private bool stopsAtSides = true;

        /*Property determines whether the object stops at all boundries 
            of the current map*/
        private bool stopsAtBoundries = true;


        //property determines whether the object should collide with surfaces.
        bool aquatic = false;

        //determines whether this object should make air bubbles when in aquatic
        //surfaces.
        bool makeAirBubbles = false;

        //can this object be a collided with, and can run the hitwhentouched
        //methods on the object class?
        bool solid = true;

        //dtermines what animation the object should be rendering
        //this array stores the objects animation information.
        Animation[] animations;
        //store the current animation index.
        int curAnimIndex = 0;
        
        //determines which color swap texture to use.
        ColorSwaps colorSwap = ColorSwaps.Normal;

        //determine whether this object is visible.
        bool visible = true;

        /*do not update this object, aka turn this object off - if it is not in the
            current screen.*/
        bool deactivateIfFar = true;
        //sets whether object should be destroyed forever if it is not in the current screen.
        bool destroyIfFar = false;
        
        //decides whether column rectangle should be drawn.
        bool drawColRec = false;
        //texture used for drawing debug rectangles.
        GameTexture debugTexture;

        //this object's 'Brain' decides what action this object should perform.
        Behavior behavior;

        /// <summary>
        /// Makes the hitbox, shield/sword rectangle and animation use Up whatever currentRotation
        /// is; the ledge tests in CheckCollisions still read currentRotation.
        /// </summary>
        bool noRotate = false;

        /// <summary>
        /// If true it will bypass the behavior, and thus will not update
        /// velocity, or any other behavior related tasks
        /// </summary>
        bool ignoreBehavior = false;

        /// <summary>
        /// Damage to be applied if collides with Sword or Shield.
        /// </summary>
        int attackDamage = 0;

        /// <summary>
        /// 0 = awake, 1 = visible, 2 = invisible
        /// </summary>
        int blinkTime = 0;
        /// <summary>
        /// Updates left in the current blink; it counts down only in updates that do not return
        /// early for being off screen.
        /// </summary>
        int blinkDuration = 0;
        /// <summary>
        /// By the code, Draw hides the object on 1 and shows it on 2, and 0 means not blinking.
        /// With Blink(9) and blinkTime at 0, the status becomes 2 on update 1, 1 on update 4, 2 on
        /// update 7, and 0 on update 9 when the duration runs out.
        /// </summary>
        int blinkStatus = 0;

        /// <summary>
        /// Each instance loads its own debug texture and starts with nine empty animation slots.
        /// Any slot the object selects must be filled by DefineAnimation before Update or Draw
        /// reaches it, since an empty slot is null.
        /// </summary>
        public GameObject(GameTexture p_texture, ObjectType p_type)
        {
            colorSwap = ColorSwaps.Normal;

            type = p_type;
            
            debugTexture = new GameTexture("debug.bmp", new Size(32, 32), 
                TextureDisposePolicy.DisposeOnSceneChange);

            texture = p_texture;
            curAnimIndex = 0;   //always starts with first index by default.
            animations = new Animation[9];
            
            xSpeed = new Speed();
            ySpeed = new Speed();

        }
        /// <summary>
        /// Same as the other constructor but with a chosen color swap, which this class only
        /// exposes and writes into ToString.
        /// </summary>
        public GameObject(GameTexture p_texture, ObjectType p_type, ColorSwaps p_colorSwap)
        {
            colorSwap = p_colorSwap;

            type = p_type;
            
            debugTexture = new GameTexture("debug.bmp", new Size(32, 32), 
                TextureDisposePolicy.DisposeOnSceneChange);

            texture = p_texture;
            curAnimIndex = 0;   //always starts with first index by default.
            animations = new Animation[9];
            
            xSpeed = new Speed();
            ySpeed = new Speed();

        }

        #region Properties

        public bool UpdateLocation
        {
            get { return updateLocation; }
            set { updateLocation = value; }
        }
        public Speed XSpeed
        {
            get { return xSpeed; }
            set { xSpeed = value; }
        }
        public Speed YSpeed
        {
            get { return ySpeed; }
            set { ySpeed = value; }
        }
        public bool IsOnGround
        {
            get { return onGround; }
            set { onGround = value; }
        }
        public Direction CurrentDirection
        {
            get { return currentDirection; }
            set { currentDirection = value; }
        }
        public Direction CurrentRotation
        {
            get { return currentRotation; }
            set { currentRotation = value; }
        }
        public bool StopsAtLedges
        {
            get { return stopsAtLedges; }
            set { stopsAtLedges = value; }
        }
        public bool StopsAtSides
        {
            get { return stopsAtSides; }
            set { stopsAtSides = value; }
        }
        public bool StopsAtBoundries
        {
            get { return stopsAtBoundries; }
            set { stopsAtBoundries = value; }
        }
        public bool Aquatic
        {
            get { return aquatic; }
            set { aquatic = value; }
        }
        public bool MakeAirBubbles
        {
            get { return makeAirBubbles; }
            set { makeAirBubbles = value; }
        }
        public bool Solid
        {
            get { return solid; }
            set { solid = value; }
        }
        public AnimHitType CurAnimHitType
        {
            get { return animations[curAnimIndex].HitType; }
        }
        public ColorSwaps ColorSwap
        {
            get { return colorSwap; }
        }
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
        /// <summary>
        /// The AnimType value is the slot index. Assigning a different animation restarts it at
        /// frame 0; assigning the one already playing leaves it running.
        /// </summary>
        public AnimType CurrentAnimation
        {
            get { return (AnimType)curAnimIndex; }
            set
            {
                if (((int)value) != curAnimIndex)
                {
                    curAnimIndex = (int)value;
                    animations[curAnimIndex].Reset();
                }

            }
        }
        public bool DeactivateIfFar
        {
            set { deactivateIfFar = value; }
        }
        public bool DestroyIFFar
        {
            set { destroyIfFar = value; }
        }
        public Behavior ObjectBehavior
        {
            get { return behavior; }
        }
        public bool NoRotate
        {
            get { return noRotate; }
            set { noRotate = value; }
        }
        public bool IgnoreBehavior
        {
            set { ignoreBehavior = value; }
        }
        /// <summary>
        /// Damage to be applied if collides with Sword or Shield.
        /// </summary>
        public int AttackDamage
        {
            get { return attackDamage; }
            set { attackDamage = value; }
        }

        /// <summary>
        /// True in both blink phases, hidden or shown.
        /// </summary>
        public bool IsBlinking
        {
            get { return blinkStatus > 0; }
        }


        #endregion

        /// <summary>
        /// Writes both location and newLocation. If called while the behavior is updating, the move
        /// survives because the speeds are then added to newLocation; setting Location alone would
        /// be overwritten when newLocation is committed.
        /// </summary>
        public void RepositionObject(PointF newLoc)
        {
            location.X = newLoc.X;
            location.Y = newLoc.Y;
            newLocation.X = newLoc.X;
            newLocation.Y = newLoc.Y;
        }
        /// <summary>
        /// Records the current Y, truncated, as the floor for falling through solid tiles. While
        /// the value is above 0, Update skips tile collisions, and it clears once the object moves
        /// down past it. A Y of 0 or less records a value that has no effect.
        /// </summary>
        public void SetSolidFall()
        {
            solidFallStart = (int)location.Y;
        }
        /// <summary>
        /// Replaces the slot for that AnimType; the cast value must be below nine.
        /// </summary>
        public void DefineAnimation(AnimType type, Animation animation)
        {
            animations[(int)type] = animation;
        }
        public Animation GetAnimation(AnimType type)
        {
            return animations[(int)type];
        }
        public void SetBehavior(Behavior p_behavior)
        {
            behavior = p_behavior;
        }
        /// <summary>
        /// Returns whether to keep the object. False comes from the behavior, or from an off-screen
        /// object with both DeactivateIfFar and DestroyIFFar set; force treats the object as on
        /// screen.
        /// </summary>
        public override bool Update(TileMap collisionMap, PointF screenPos, bool force)
        {
            updateLocation = true;
            initialized = true;
            // Objects still updated while off screen skip tile collisions.
            bool doSolid = solid;

            if (!force)
            {
                // With DeactivateIfFar on and DestroyIFFar off, a far object returns true at once
                // and neither moves, blinks nor animates that tick. With DeactivateIfFar off, it
                // runs fully but passes through tiles.
                if (IsInScreenBounds(screenPos) == false)
                {
                    doSolid = false;
                    if (deactivateIfFar)
                    {
                        return !destroyIfFar;
                    }

                }
            }

            bool keepObject = false;

            if (blinkStatus > 0)
            {
                blinkDuration--;
                if (blinkTime <= 0)
                {
                    blinkTime = blinkDelay;

                    if (blinkStatus == 1)
                        blinkStatus = 2;
                    else
                        blinkStatus = 1;
                }
                else
                    blinkTime--;

                if (blinkDuration <= 0)
                    blinkStatus = 0;
            }

            newLocation.X = location.X;
            newLocation.Y = location.Y;

            // With IgnoreBehavior set, the speeds are neither stepped nor applied, so the object
            // moves only by collision push-out and map clamping.
            if (ignoreBehavior)
            {
                keepObject = true;
            }
            else
            {
                //return status of the behavior update.
                keepObject = behavior.Update(screenPos);

                //update speeds according to behavior changes.
                xSpeed.UpdateSpeed();
                ySpeed.UpdateSpeed();

                //update object location according to speed.
                newLocation.X += xSpeed.CurrentSpeed;
                newLocation.Y += ySpeed.CurrentSpeed;

            }


            // Tile collisions stay off entirely while falling through solids. The test reads
            // location from before this tick's move is committed, and collisions resume on the
            // following Update.
            if (solidFallStart > 0)
            {
                //check to see if falling.
                if (ySpeed.CurrentSpeed > 0 && location.Y > solidFallStart)
                {
                    solidFallStart = 0;
                }
            }
            else
            {
                //check for collisions along this ojbects path.
                if (doSolid)
                    CheckCollisions(collisionMap);
            }

            if (updateLocation)
            {
                location.X = newLocation.X;
                location.Y = newLocation.Y;
            }
            // X is clamped when either flag is set and Y only with StopsAtBoundries. Striking a
            // side edge notifies the behavior with the face hit, as CheckCollisions does: Right
            // for the left edge and Left for the right edge.
            if (stopsAtBoundries || stopsAtSides)
            {
                //check to make sure that we are not at map bounderies.
                if (location.X < 0)
                {
                    location.X = 0;

                    behavior.HandleHitSurface(SurfaceType.Solid, RectangleF.Empty,
                        Direction.Right);
                }
                if (stopsAtBoundries && location.Y < 16)
                {
                    location.Y = 16;
                }
                // For example, a 40x12 tile map with 16-pixel tiles clamps X to 0..640 and, with
                // StopsAtBoundries, Y to 16..192.
                float mapMaxX, mapMaxY;
                mapMaxX = collisionMap.MapSize.Width * GameMap.TileSize.Width;
                mapMaxY = collisionMap.MapSize.Height * GameMap.TileSize.Height;

                if (location.X > mapMaxX)
                {
                    location.X = mapMaxX;

                    behavior.HandleHitSurface(SurfaceType.Solid, RectangleF.Empty,
                        Direction.Left);
                }
                if (stopsAtBoundries && location.Y > mapMaxY)
                {
                    location.Y = mapMaxY;
                }

            }

            //update the animation frame
            UpdateFrame(screenPos);


            return keepObject;
        }
        /// <summary>
        /// When a non-repeating animation ends, it falls back to Dead after Dying, Ducking for a
        /// ledge-stopping Mouse, Stopped on the ground and Jump otherwise. That animation then runs
        /// once this tick, and its own end signal is ignored until the next update.
        /// </summary>
        public void UpdateFrame(PointF screenPos)
        {
            Direction localRotate = currentRotation;
            if (noRotate)
            {
                localRotate = Direction.Up;
            }


            if (!animations[curAnimIndex].Update(currentDirection, localRotate))
            {
                //need to update the animation to default.
                if (curAnimIndex == (int)AnimType.Dying)
                {
                    curAnimIndex = (int)AnimType.Dead;
                }
                else if (stopsAtLedges && type == ObjectType.Mouse)
                {
                    curAnimIndex = (int)AnimType.Ducking;
                }
                else if (onGround)
                {
                    curAnimIndex = (int)AnimType.Stopped;
                }
                else
                {
                    curAnimIndex = (int)AnimType.Jump;
                }

                animations[curAnimIndex].Update(currentDirection, localRotate);
            }
        }
        /// <summary>
        /// Tests only the anchor point against the screen grown by 100 pixels on each side, with
        /// the edges counting as inside; with screen X 500, anchor X from 400 to 600 plus
        /// ScreenWidth passes.
        /// </summary>
        public bool IsInScreenBounds(PointF screenPos)
        {
            bool outside = false;
            if (location.X < (screenPos.X - 100))
            {
                outside = true;
            }
            else if (location.X > (screenPos.X + GameEngine.ScreenWidth + 100))
            {
                outside = true;
            }
            else if (location.Y < (screenPos.Y - 100))
            {
                outside = true;
            }
            else if (location.Y > (screenPos.Y + GameEngine.ScreenHeight + 100))
            {
                outside = true;
            }
            return !outside;
        }
        /// <summary>
        /// The sprite is placed at location minus the screen position, and the animation's draw
        /// offset then positions the texture around that point.
        /// </summary>
        public override void Draw(PointF screenpos, Color drawColor)
        {
            bool showObject = false;

            if (initialized == true && visible == true)
            {
                if (IsInScreenBounds(screenpos))
                {
                    showObject = true;
                }
            }

            if (blinkStatus == 1)
            {
                showObject = false;
            }

            if (showObject)
            {
                //calculate the screen relative location.
                screenLocation.X = location.X - screenpos.X;
                screenLocation.Y = location.Y - screenpos.Y;

                animations[curAnimIndex].Draw(texture, screenLocation, drawColor);
            }

            // Debug overlay: column 0 of the debug texture marks the hitbox and column 1 the
            // shield/sword rectangle, both shifted by the truncated screen position.
            if (drawColRec)
            {
                //draw object collision rectangle.
                Color drawC = Color.FromArgb(150, 255, 255, 255);

                RectangleF drawR = GetCollisionRectangle();
                drawR.X -= (int)screenpos.X;
                drawR.Y -= (int)screenpos.Y;
                debugTexture.DrawTexture(new Point(0, 0), drawR, drawC);

                drawR = GetShieldSwordRectangle();
                drawR.X -= (int)screenpos.X;
                drawR.Y -= (int)screenpos.Y;
                debugTexture.DrawTexture(new Point(1, 0), drawR, drawC);
            }
        }
        /// <summary>
        /// Starts or restarts blinking for time updates; blinkTime is left as it is, so the first
        /// toggle can come on the next Update.
        /// </summary>
        public void Blink(int time)
        {
            blinkStatus = 1;
            blinkDuration = time;
        }
        /// <summary>
        /// Checks to see if character is going to collide with any solid 
        /// surface around itself.
        /// </summary>
        public void CheckCollisions(TileMap tileMap)
        {
            // A Mouse treats any neighbour that is not a MouseBlock as an open ledge, while other
            // objects treat only an empty neighbour as open.
            bool isMouse = type == ObjectType.Mouse;

            // Shadows the field and is copied to it only at the end, so IsOnGround is refreshed
            // only on updates where CheckCollisions runs.
            bool onGround = false;
            bool performX = true, performY = true;

            //predeclare some variables for efficiency.
            SurfaceType currentSurface, topSurface, bottomSurface, leftSurface, rightSurface;
            PointF objectCenter = new PointF();
            /*Prepare a new unmodified rectangle for determining which direction
                the object is moving or has moved during the tick.*/
            PointF origCenter = new PointF();
            PointF surfaceCenter = new PointF();

            // colRec is the hitbox at the proposed position and origRec the one at the committed
            // position; colRec is shifted after each tile so later tiles see the corrected box.
            RectangleF colRec = GetCollisionRectangle(true);
            RectangleF origRec = GetCollisionRectangle(false);
            RectangleF tileRec = new RectangleF(0, 0, GameMap.TileSize.Width, GameMap.TileSize.Height);
            RectangleF itxRec = new RectangleF(0, 0, GameMap.TileSize.Width, GameMap.TileSize.Height);
            // ledgeGround is cleared for every solid tile, but ledgeWall only here, so once set it
            // stays set for the rest of the call and zeroes xSpeed on each later overlapping tile.
            bool ledgeWall = false;
            bool ledgeGround = false;



            float diffY;
            float diffX;
            float xMove = 0.0f;
            float yMove = 0.0f;

            //Get a rectangle that contains tiles that COULD be hit.
            Rectangle nearTiles = tileMap.GetTilesAroundObject(colRec);

            // Tiles are visited column by column, top to bottom, and since colRec moves after each
            // push this order decides which tile pushes first. The range comes from tileMap, but
            // surface types come from GameEngine.Game.CurrentMap, so both must describe the same
            // map.
            for (int curTileX = nearTiles.X; curTileX < nearTiles.X + nearTiles.Width; curTileX++)
            {
                for (int curTileY = nearTiles.Y; curTileY < nearTiles.Y + nearTiles.Height; curTileY++)
                {
                    performX = true;
                    performY = true;

                    //get the center points of objects.
                    objectCenter.X = colRec.X + colRec.Width / 2;
                    objectCenter.Y = colRec.Y + colRec.Height / 2;
                    origCenter.X = origRec.X + origRec.Width / 2;
                    origCenter.Y = origRec.Y + origRec.Height / 2;
                    // Movement of the box on each axis this tick, recomputed per tile because
                    // earlier pushes change colRec; 0 passes the tests for both directions.
                    diffY = (colRec.Y - origRec.Y);
                    diffX = (colRec.X - origRec.X);

                    //pre-evaluate some surface types.
                    currentSurface = GameEngine.Game.CurrentMap.GetSurfaceType(curTileX,
                        curTileY, aquatic);
                    bottomSurface = GameEngine.Game.CurrentMap.GetSurfaceType(curTileX,
                        curTileY + 1, aquatic);
                    topSurface = GameEngine.Game.CurrentMap.GetSurfaceType(curTileX,
                        curTileY - 1, aquatic);
                    leftSurface = GameEngine.Game.CurrentMap.GetSurfaceType(curTileX - 1,
                        curTileY, aquatic);
                    rightSurface = GameEngine.Game.CurrentMap.GetSurfaceType(curTileX + 1,
                        curTileY, aquatic);

                    if (currentSurface != SurfaceType.None)
                    {
                        ledgeGround = false;
                        yMove = 0;
                        xMove = 0;

                        //set up surface rectangle.
                        tileRec.X = curTileX * tileRec.Width;
                        tileRec.Y = curTileY * tileRec.Height;
                        surfaceCenter.X = tileRec.X + tileRec.Width / 2;
                        surfaceCenter.Y = tileRec.Y + tileRec.Height / 2;
                        itxRec.X = tileRec.X;
                        itxRec.Y = tileRec.Y;
                        itxRec.Width = tileRec.Width;
                        itxRec.Height = tileRec.Height;
                        // Intersect gives an empty rectangle when the boxes are apart, but edges
                        // that only touch give a zero-thickness strip that passes the test below.
                        // A box resting exactly on a tile top therefore lands again every tick
                        // with a push of 0, which keeps it on the ground.
                        itxRec.Intersect(colRec);

                        if (itxRec.Width > 0 || itxRec.Height > 0)
                        {
                            xMove = 0;
                            yMove = 0;

                            //see which rectangle is smaller
                            if (itxRec.Height <= itxRec.Width)
                            {
                                // Landing needs the box moving down or level, its center above the
                                // tile's and no solid tile above, so the buried faces between
                                // stacked tiles are never landed on.
                                if (diffY >= 0 && objectCenter.Y < surfaceCenter.Y)
                                {
                                    if (topSurface == SurfaceType.None)
                                    {
                                        //character is landing on this surface.
                                        onGround = true;

                                        ledgeGround = ySpeed.CurrentSpeed >= 0;
                                        
                                        // Goes through the CurrentAnimation setter, so Stopped
                                        // restarts from frame 0.
                                        if (CurrentAnimation == AnimType.Jump)
                                            CurrentAnimation = AnimType.Stopped;

                                        // If the box center lies over the tile, or the tile is a
                                        // Spring, the behavior is told of the landing, and
                                        // ledgeGround is kept only for a non-Item on a MouseBlock.
                                        // With the center off the tile, ledgeGround stays set for
                                        // the ledge test.
                                        if (currentSurface == SurfaceType.Spring || 
                                            (objectCenter.X > tileRec.Left && objectCenter.X <= tileRec.Right))
                                        {
                                            if (currentSurface != SurfaceType.MouseBlock || objectClass == ObjectClass.Item)
                                				ledgeGround = false;

                                            behavior.HandleHitSurface(currentSurface, tileRec,
                                                Direction.Up);
                                        }

                                        // Negative push lifting the box so its bottom meets the
                                        // tile top: bottom 100.5 against top 96 gives -4.5.
                                        yMove = tileRec.Top - colRec.Bottom;
                                    }
                                }
                                else if (diffY <= 0 && objectCenter.Y > surfaceCenter.Y &&
                                    bottomSurface == SurfaceType.None)
                                {
                                    //item is hitting a bottom
                                    yMove = tileRec.Bottom - colRec.Top;
                                    // Set when not falling, so the ledge stop below can also act
                                    // on a box held under a tile.
                                    ledgeGround = ySpeed.CurrentSpeed <= 0;

                                    if (objectCenter.X > tileRec.Left &&
                                            objectCenter.X < tileRec.Right)
                                    {
                                        behavior.HandleHitSurface(currentSurface, tileRec,
                                            Direction.Down);
                                    }
                                }
                            }
                            // Side hits mirror the vertical case: a face counts only if the
                            // neighbour on that side is empty, and the behavior hears of it only
                            // when the box center lies within the tile's height. ledgeWall is set
                            // when the box is not moving away from that face.
                            if (itxRec.Height >= itxRec.Width)
                            {
                                if (diffX >= 0 && objectCenter.X < surfaceCenter.X)
                                {
                                    if (leftSurface == SurfaceType.None)
                                    {
                                        //hitting a right side.
                                        xMove = tileRec.Left - colRec.Right;
                                        
                                        if (objectCenter.Y >= tileRec.Top && objectCenter.Y <= tileRec.Bottom)
                                        {
                                            behavior.HandleHitSurface(currentSurface, tileRec,
                                                Direction.Left);
                                        }

                                        ledgeWall = xSpeed.CurrentSpeed >= 0;

                                    }
                                }
                                else if (diffX <= 0 && objectCenter.X > surfaceCenter.X &&
                                    rightSurface == SurfaceType.None)
                                {
                                    //hitting a left side.
                                    xMove = tileRec.Right - colRec.Left;
                                    if (objectCenter.Y >= tileRec.Top && objectCenter.Y <= tileRec.Bottom)
                                    {
                                        behavior.HandleHitSurface(currentSurface, tileRec,
                                            Direction.Right);
                                        
                                    }
                                    ledgeWall = xSpeed.CurrentSpeed <= 0;

                                }
                            }

                            // Ledge stop for ledge-stopping objects that are enemies or stand on a
                            // MouseBlock. It fires on the tick the box center crosses the tile's
                            // edge toward an open neighbour and holds the object at that edge
                            // instead of letting it walk off.
                            if (stopsAtLedges)
                            {
                                if (objectClass == ObjectClass.Enemy ||
                                    currentSurface == SurfaceType.MouseBlock)
                                {
                                    if (ledgeGround)
                                    {
                                        // For example, on a tile spanning 64 to 80, an upright
                                        // walker whose center moves from 79 to 81 with an empty
                                        // right neighbour triggers TopRight and is held with its
                                        // anchor at X 80.
                                        if (objectCenter.X > surfaceCenter.X)
                                        {
                                            // A Mouse meeting a solid neighbour that is not a
                                            // MouseBlock passes this test but skips the
                                            // HandleOnLedge call below, and is still held at the
                                            // edge.
                                            if (((isMouse && rightSurface != SurfaceType.MouseBlock)
                                                || (!isMouse && rightSurface == SurfaceType.None)) &&
                                                xSpeed.CurrentSpeed >= 0 && objectCenter.X >= tileRec.Right &&
                                                origCenter.X <= tileRec.Right)
                                            {
                                                //hitting right side of a block.
                                                if (rightSurface == SurfaceType.None)
                                                {
                                                    // The corner reported depends on the box being above
                                                    // the tile center while upright or below it while
                                                    // Down; any other combination cancels the stop.
                                                    if (objectCenter.Y < surfaceCenter.Y && currentRotation == Direction.Up)
                                                    {
                                                        behavior.HandleOnLedge(currentSurface, tileRec,
                                                            Corner.TopRight);
                                                    }
                                                    else if (objectCenter.Y >= surfaceCenter.Y && currentRotation == Direction.Down)
                                                    {
                                                        behavior.HandleOnLedge(currentSurface, tileRec,
                                                            Corner.BottomRight);
                                                    }
                                                    else
                                                        ledgeGround = false;

                                                }
                                                // Holding sets newLocation.X to the tile edge and
                                                // skips this tile's xMove; colRec.X gets the same
                                                // value so later tiles see the moved box.
                                                if (ledgeGround)
                                                {
                                                    xSpeed.CurrentSpeed = 0;
                                                    newLocation.X = tileRec.Right;
                                                    colRec.X = tileRec.Right;
                                                    performX = false;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Mirror of the right-edge case for a center at or
                                            // left of the tile center.
                                            if (((isMouse && leftSurface != SurfaceType.MouseBlock)
                                                || (!isMouse && leftSurface == SurfaceType.None))
                                                 && xSpeed.CurrentSpeed <= 0 && objectCenter.X <= tileRec.Left &&
                                                origCenter.X >= tileRec.Left)
                                            {
                                                //hitting left side of a block.
                                                if (leftSurface == SurfaceType.None)
                                                {
                                                    if (objectCenter.Y < surfaceCenter.Y && currentRotation == Direction.Up)
                                                    {
                                                        behavior.HandleOnLedge(currentSurface, tileRec,
                                                            Corner.TopLeft);
                                                    }
                                                    else if (objectCenter.Y >= surfaceCenter.Y && currentRotation == Direction.Down)
                                                    {
                                                        behavior.HandleOnLedge(currentSurface, tileRec,
                                                            Corner.BottomLeft);
                                                    }
                                                    else
                                                        ledgeGround = false;
                                                }

                                                if (ledgeGround)
                                                {
                                                    xSpeed.CurrentSpeed = 0;
                                                    newLocation.X = tileRec.Left;
                                                    colRec.X = tileRec.Left;
                                                    performX = false;
                                                }
                                            }
                                        }
                                    }
                                    else if (ledgeWall)
                                    {
                                        if (objectCenter.Y > surfaceCenter.Y)
                                        {
                                            if (((isMouse && bottomSurface != SurfaceType.MouseBlock)
                                                || (!isMouse && bottomSurface == SurfaceType.None)) &&
                                                ySpeed.CurrentSpeed >= 0 && objectCenter.Y >= tileRec.Bottom &&
                                                origCenter.Y <= tileRec.Bottom)
                                            {
                                                //hitting right side of a block.
                                                if (bottomSurface == SurfaceType.None)
                                                {
                                                    if (objectCenter.X < surfaceCenter.X && currentRotation == Direction.Left)
                                                    {
                                                        behavior.HandleOnLedge(currentSurface, tileRec,
                                                            Corner.LeftBottom);
                                                    }
                                                    else if (objectCenter.X >= surfaceCenter.X && currentRotation == Direction.Right)
                                                    {
                                                        behavior.HandleOnLedge(currentSurface, tileRec,
                                                            Corner.RightBottom);
                                                    }
                                                    else
                                                        ledgeWall = false;
                                                }
                                                if (ledgeWall)
                                                {
                                                    ySpeed.CurrentSpeed = 0;
                                                    newLocation.Y = tileRec.Bottom;
                                                    colRec.Y = tileRec.Bottom;
                                                    performY = false;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (((isMouse && topSurface != SurfaceType.MouseBlock)
                                                || (!isMouse && topSurface == SurfaceType.None)) 
                                                && ySpeed.CurrentSpeed <= 0 && objectCenter.Y <= tileRec.Top &&
                                                origCenter.Y >= tileRec.Top)
                                            {
                                                //hitting left side of a block.
                                                if (topSurface == SurfaceType.None)
                                                {
                                                    if (objectCenter.X < surfaceCenter.X && currentRotation == Direction.Left)
                                                    {
                                                        behavior.HandleOnLedge(currentSurface, tileRec,
                                                            Corner.LeftTop);
                                                    }
                                                    else if (objectCenter.X >= surfaceCenter.X && currentRotation == Direction.Right)
                                                    {
                                                        behavior.HandleOnLedge(currentSurface, tileRec,
                                                            Corner.RightTop);
                                                    }
                                                    else
                                                        ledgeWall = false;

                                                }
                                                if (ledgeWall)
                                                {
                                                    ySpeed.CurrentSpeed = 0;
                                                    newLocation.Y = tileRec.Top;
                                                    colRec.Y = tileRec.Top;
                                                    performY = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Zero the speed pressing into the surface: x against a wall, y
                            // against a floor or ceiling.
                            if (ledgeWall)
                            {
                                xSpeed.CurrentSpeed = 0;
                            }
                            if (ledgeGround)
                            {
                                ySpeed.CurrentSpeed = 0;
                            }
                            // Apply this tile's push unless a ledge hold has already placed that
                            // axis, and move colRec the same way so the next tile is tested
                            // against the corrected box.
                            if (performX)
                            {
                                newLocation.X += xMove;
                            }
                            if (performY)
                            {
                                newLocation.Y += yMove;
                            }
                            if (performX)
                            {
                                colRec.X += xMove;
                            }
                            if (performY)
                            {
                                colRec.Y += yMove;
                            }
                        }
                    }
                }
            }
            this.onGround = onGround;
        }
        public override RectangleF GetCollisionRectangle()
        {
            return GetCollisionRectangle(false);
        }
        /// <summary>
        /// Upright, the box is centered on the truncated anchor X with its bottom at the anchor;
        /// Down puts its top there. Left and Right swap width and height, put the right or left
        /// edge at the anchor and center it on Y. A 12x20 hitbox at (100.7, 50.2) gives (94, 30,
        /// 12, 20) upright and (80, 44, 20, 12) for Left.
        /// </summary>
        public RectangleF GetCollisionRectangle(bool useNewLocation)
        {

            //create a copy of the hitbox size.
            PointF retPoint = PointF.Empty;
            SizeF retSize = animations[curAnimIndex].HitboxSize;

            PointF pt = new PointF();

            if (useNewLocation)
            {
                pt.X = newLocation.X;
                pt.Y = newLocation.Y;
            }
            else
            {
                pt.X = location.X;
                pt.Y = location.Y;
            }

            if (currentRotation == Direction.Up || noRotate)
            {
                retPoint.X = (int)pt.X - retSize.Width / 2f;
                retPoint.Y = (int)pt.Y - retSize.Height;
            }
            else if (currentRotation == Direction.Down)
            {
                retPoint.X = (int)pt.X - retSize.Width / 2f;
                retPoint.Y = (int)pt.Y;
            }

            //rotate the hitbox.
            else if (currentRotation == Direction.Left)
            {

                float tempH = retSize.Height;
                retSize.Height = retSize.Width;
                retSize.Width = tempH;
                retPoint.X = (int)pt.X - retSize.Width;
                retPoint.Y = (int)pt.Y - retSize.Height / 2f;
            }
            else if (currentRotation == Direction.Right)
            {
                float tempH = retSize.Height;
                retSize.Height = retSize.Width;
                retSize.Width = tempH;
                retPoint.X = (int)pt.X;
                retPoint.Y = (int)pt.Y - retSize.Height / 2;
            }

            return new RectangleF(retPoint, retSize);
        }

        /// <summary>
        /// The secondary rectangle's X and Y are offsets from the anchor for an upright,
        /// right-facing object. For Up and Down, facing left mirrors X and Down mirrors Y; for Left
        /// and Right rotation the axes are swapped first and the facing mirrors Y instead. Offsets
        /// (8, -14) with size 10x4 at (100, 50) upright give (108, 36) facing right and (82, 36)
        /// facing left.
        /// </summary>
        public RectangleF GetShieldSwordRectangle()
        {
            //create copies from the animation's secondary rectangle.
            RectangleF animRectF = animations[curAnimIndex].SecondaryCollisionRectangle;
            PointF retPoint = animRectF.Location;
            SizeF retSize = animRectF.Size;
            // An object that does not rotate keeps the upright rectangle, as its hitbox does.
            Direction rotation = noRotate ? Direction.Up : currentRotation;

            if (rotation == Direction.Left || rotation == Direction.Right)
            {
                float tempH = retSize.Height;
                retSize.Height = retSize.Width;
                retSize.Width = tempH;
                float tempX = retPoint.X;
                retPoint.X = retPoint.Y;
                retPoint.Y = tempX;
            }

            //calculate projected location
            float projPointX = 0;
            float projPointY = 0;

            if (rotation == Direction.Up)
                projPointY = location.Y + retPoint.Y;
            else if (rotation == Direction.Down)
                projPointY = location.Y - retPoint.Y - retSize.Height;

            if (rotation == Direction.Left)
            {
                projPointX = location.X + retPoint.X;

                if (currentDirection == Direction.Left)
                {
                    projPointY = location.Y + retPoint.Y;
                }
                else
                {
                    projPointY = location.Y - retPoint.Y - retSize.Height;
                }
            }
            else if (rotation == Direction.Right)
            {
                projPointX = location.X - retPoint.X - retSize.Width;

                //rotate the off sets.
                if (currentDirection == Direction.Right)
                {
                    projPointY = location.Y + retPoint.Y;
                }
                else
                {
                    projPointY = location.Y - retPoint.Y - retSize.Height;
                }
            
            }
            else if (currentDirection == Direction.Right)
            {
                projPointX = location.X + retPoint.X;
            }
            else
            {
                projPointX = location.X - retPoint.X - retSize.Width;
            }

            //create the rectangle!
            return new RectangleF(projPointX, projPointY, retSize.Width,
                retSize.Height);

        }

        /// <summary>
        /// Returns the center of the shield/sword rectangle moved down by half the projectile
        /// height: rectangle (108, 36, 10, 4) and a projectile 8 tall give (113, 42).
        /// </summary>
        public PointF GetProjectileSpawnLocation(SizeF projectileSize)
        {
            RectangleF srcRect = GetShieldSwordRectangle();
            PointF colPoint = new PointF(srcRect.X + srcRect.Width / 2, 
                srcRect.Y + srcRect.Height / 2);

			colPoint.Y += projectileSize.Height / 2;

            return colPoint;

        }

        /// <summary>
        /// Writes the type, truncated X,Y, color swap and facing, then the drop string and timer
        /// offset. For enemies these are read from the behavior, which must be an EnemyBehavior for
        /// the cast to succeed. Other objects write an empty drop string and 0, so a right-facing
        /// non-enemy Mouse at (120.6, 64) gives "Mouse 120,64 Normal Right  0;" with two spaces.
        /// </summary>
        public override string ToString()
        {
            string itemDropsString = "";
            int timerOffset = 0;

            if (objectClass == ObjectClass.Enemy)
            {
                EnemyBehavior eb = (EnemyBehavior)behavior;
                itemDropsString = eb.ItemDropsGeneratingString;
                timerOffset = eb.TimerOffset;
            }

            Point wholeLocation = new Point((int)location.X, (int)location.Y);
            return type.ToString() + " " + wholeLocation.X + "," + wholeLocation.Y + " " +
                colorSwap + " " + currentDirection.ToString() + " " +
                itemDropsString + " " + timerOffset + ";";
        }

    }
}
