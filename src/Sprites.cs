/*
 * Two map objects that act through the collision map and the player. A falling block waits while
 * Resting until its trigger fires, then counts down its delay. It then drops 4 pixels per update,
 * hurting the player it touches, and on landing it writes a tile into the collision map and stops
 * drawing itself. An explosion point draws nothing; while it is near the screen, it spawns
 * explosion objects at random offsets whenever its timer fires. Both write themselves as one text
 * entry that ends in a semicolon.
 */
using System;
using System.Drawing;

namespace DragonTrap
{
    class FallingBlock : BaseObject
    {
        private Point textureCell;
        private FallingBlockState state;
        private FallingBlockTrigger trigger;
        private CountDown delay;
        private float fallBegin;
        private Point tilePoint;
        private string mapName = "";
        /// <summary>
        /// (-1, -1) means not yet recorded; the first Update stores the tile the block starts in.
        /// </summary>
        private Point startingTilePoint = new Point(-1, -1);

        public FallingBlockTrigger Trigger { get { return trigger; } }
        public int Delay { get { return delay.Max; } }

        public FallingBlock(string p_mapname, FallingBlockTrigger p_trigger, int p_delay)
        {
            mapName = p_mapname;
            trigger = p_trigger;

            // Sword-triggered blocks use a different cell of the 16 by 16 texture from the other
            // triggers.
            textureCell = (trigger == FallingBlockTrigger.PlayerHit) ? new Point(4, 3) : new Point(5, 2);
            delay = new CountDown(p_delay, false);
            texture = new GameTexture("cursor.bmp", new Size(16, 16), TextureDisposePolicy.NeverDispose);
            type = ObjectType.FallingBlock;
        }

        public override bool Update(TileMap collisionMap, PointF screenPos, bool force)
        {
            // The tile under the top-left corner is recomputed every update, so it follows the
            // block down during the fall.
            tilePoint = collisionMap.GetTileFromPointUnchecked(TileLayer.Fore, new Point((int)X, (int)Y));
            if (startingTilePoint.X < 0)
            {
                startingTilePoint.X = tilePoint.X;
                startingTilePoint.Y = tilePoint.Y;
            }


            switch (state)
            {
                case FallingBlockState.Resting:
                    GameObject player = GameEngine.Game.GetPlayer();
                    // Blocks that are not sword-triggered stay put while the cell below them holds
                    // any tile other than (0, 0).
                    if (trigger != FallingBlockTrigger.PlayerHit)
                    {
                        Point tileBelow = collisionMap.GetTile(TileLayer.Fore, tilePoint.X, tilePoint.Y + 1);
                        if (!tileBelow.Equals(new Point(0, 0)))
                            return true;
                    }

                    switch (trigger)
                    {
                        case FallingBlockTrigger.PlayerHit:
                            // The sword trigger needs the player in a sword animation with the
                            // sword/shield rectangle overlapping the block.
                            if (player.CurAnimHitType == AnimHitType.Sword &&
                                GetCollisionRectangle().IntersectsWith(player.GetShieldSwordRectangle()))
                            {
                                state = FallingBlockState.Triggered;
                            }
                            break;
                        case FallingBlockTrigger.PlayerOn:
                            // The standing trigger fires in two cases: when the player's x lies
                            // within the block's 16 pixels and the player's bottom edge exactly
                            // meets the block's top, or when the two rectangles overlap.
                            if (player.X >= X && player.X <= X + 16)
                            {
                                if (player.GetCollisionRectangle().Bottom == GetCollisionRectangle().Top)
                                {
                                    state = FallingBlockState.Triggered;
                                }
                            }
                            if (player.GetCollisionRectangle().IntersectsWith(GetCollisionRectangle()))
                            {
                                state = FallingBlockState.Triggered;
                            }
                            break;
                        case FallingBlockTrigger.PlayerNear:
                            // The near trigger fires under 100 pixels of horizontal distance; e.g.
                            // a player at 340 and a block at 260 are 80 apart, which starts the
                            // countdown.
                            if (Math.Abs(player.X - X) < 100)
                            {
                                state = FallingBlockState.Triggered;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case FallingBlockState.Triggered:
                    // When the countdown reports done, blocks that are not sword-triggered clear
                    // their own tile so the spot no longer collides. The fall height is measured
                    // from this Y.
                    if (delay.Update())
                    {
                        if (trigger != FallingBlockTrigger.PlayerHit)
                        {
                            collisionMap.SetTile(TileLayer.Fore, tilePoint.X, tilePoint.Y, new Point(0, 0));
                        }
                        state = FallingBlockState.Falling;
                        fallBegin = Y;
                    }
                    break;
                case FallingBlockState.Falling:
                    // At 4 pixels per update, the 64-pixel minimum below takes 16 updates.
                    Y += 4;
                    //Check for collision with the player
                    if (GameEngine.Game.GetPlayer().GetCollisionRectangle().IntersectsWith(GetCollisionRectangle()))
                    {
                        // A new object with 8 attack damage goes to the player's hit handler on
                        // every update in which the two overlap.
                        GameObject fakeObj = new GameObject(null, ObjectType.FallingBlock);
                        fakeObj.AttackDamage = 8;
                        GameEngine.Game.GetPlayer().ObjectBehavior.HandleHit(fakeObj);
                    }

                    // Landing needs at least 64 pixels of fall and a tile other than (0, 0) at the
                    // block's current cell. Tile (3, 0) is then written into the cell above, and
                    // the block becomes Fallen.
                    if (Y - fallBegin >= 64 &&
                        !collisionMap.GetTile(TileLayer.Fore, tilePoint.X, tilePoint.Y).Equals(new Point(0, 0)))
                    {
                        collisionMap.SetTile(TileLayer.Fore, tilePoint.X, tilePoint.Y - 1, new Point(3, 0));
                        state = FallingBlockState.Fallen;
                        return true;
                    }
                    break;
                case FallingBlockState.Fallen:
                    return true;
            }

            // Update keeps the object alive in every state.
            return true;
        }

        private void DropBlock(TileMap collisionMap)
        {
            Point tile = collisionMap.GetTile(TileLayer.Fore, tilePoint.X, tilePoint.Y);
            while (tile.Equals(new Point(0, 0)))
            {
                tilePoint.Y += 1;
                tile = collisionMap.GetTile(TileLayer.Fore, tilePoint.X, tilePoint.Y);
            }

            collisionMap.SetTile(TileLayer.Fore, tilePoint.X, tilePoint.Y-1, new Point(3, 0));
        }

        public override RectangleF GetCollisionRectangle()
        {
            return new RectangleF(location, new SizeF(16, 16));
        }

        public override void Draw(PointF screenPos, Color drawColor)
        {
            // A fallen block is shown by the tile it wrote, so the sprite is no longer drawn.
            if (state == FallingBlockState.Fallen)
                return;

            screenLocation.X = location.X - screenPos.X;
            screenLocation.Y = location.Y - screenPos.Y;

            texture.DrawTexture(textureCell, screenLocation, drawColor);
        }

        public override string ToString()
        {
            // Writes the type, starting tile, delay and trigger in a form that ends with a
            // semicolon. A block that has begun to fall is written where its fall began.
            bool fell = (state == FallingBlockState.Falling || state == FallingBlockState.Fallen);
            // For example, a resting block at (48, 32) with delay 30 and trigger PlayerOn gives
            // "FallingBlock 3,2 30 PlayerOn;".
            return type.ToString() + " " + (int)X / 16 + "," + (int)(fell ? fallBegin : Y) / 16 + " " + delay.Max + " " + trigger.ToString() + ";";
        }

        private enum FallingBlockState { Resting, Triggered, Falling, Fallen }
    }

    class ExplosionPoint : BaseObject
    {
        private int range;
        private GameTexture explosionTexture;
        private CountDown explosionTimer;

        /// <summary>
        /// delay feeds the spawn timer, and range bounds the random offset on each axis.
        /// </summary>
        public ExplosionPoint(int p_range, int delay)
        {
            range = p_range;
            explosionTimer = new CountDown(delay, true);
            type = ObjectType.ExplosionGenerator;
            explosionTexture = new GameTexture("explosion.bmp", new Size(16, 16), TextureDisposePolicy.DisposeOnSceneChange);
        }

        public override RectangleF GetCollisionRectangle()
        {
            return new RectangleF(location.X, location.Y, 32, 32);
        }

        public override bool Update(TileMap collisionMap, PointF screenPos, bool force)
        {
            // The timer is only advanced while the point is near the screen, because && skips
            // explosionTimer.Update() when the bounds check fails.
            if (IsInScreenBounds(screenPos) && explosionTimer.Update())
            {
                GameEngine.Framework.PlaySound(SoundEffects.BreakBlock);
                GameObject explosion = ObjectFactory.CreateObjectOfType(ObjectType.Explosion);
                // Each axis gets its own random offset between -range and range; e.g. range 20
                // keeps explosions within a square about 40 pixels wide around the point.
                int randX = Utility.RandomInt(-range, range);
                int randY = Utility.RandomInt(-range, range);
                explosion.Location = new PointF(location.X + randX, location.Y + randY);
                
                GameEngine.Game.CurrentMap.AddObject(explosion);
            }
            return true;
        }

        public override void Draw(PointF screenPos, Color drawColor)
        {
            
        }

        public override string ToString()
        {
            // Written in pixel coordinates with only the type name; range and delay are not part
            // of the text.
            return ObjectType.ExplosionGenerator.ToString() + " " + X + "," + Y + ";";
        }

        /// <summary>
        /// For example, with the camera at x 200, a point at x 90 lies more than 100 pixels to the
        /// left and counts as out, while a point at x 110 does not.
        /// </summary>
        public bool IsInScreenBounds(PointF screenPos)
        {
            // The flag becomes true when the point lies more than 100 pixels outside any screen
            // edge, and the result is its negation.
            bool isOut = false;
            if (location.X < screenPos.X - 100)
                isOut = true;
            else if (location.X > screenPos.X + GameEngine.ScreenWidth + 100)
                isOut = true;
            else if (location.Y < screenPos.Y - 100)
                isOut = true;
            else if (location.Y > screenPos.Y + GameEngine.ScreenHeight + 100)
                isOut = true;

            return !isOut;
        }
    }
}
