/*
 * Plays a sequence of texture columns for a sprite, using a CountDown to decide when to step to
 * the next frame, and works out where the sprite is drawn relative to its owner's anchor point.
 * Each tick the owner calls Update with the facing and rotation. Update recomputes the draw
 * offset, slides the secondary rectangle by YMove, then advances the frame and reports whether a
 * finished sequence should loop. Draw renders the current cell using the offset and facing stored
 * by the last Update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;


namespace DragonTrap
{
    class Animation
    {
        /// <summary>
        /// Its Max is the speed given to the constructors; Update steps the frame only on the ticks
        /// where this timer's Update returns true.
        /// </summary>
        CountDown frameTimer = new CountDown(0, true);

        /// <summary>
        /// Pivot in texture pixels from the left of a right-facing cell, half the width unless
        /// given. hCenterTrans mirrors it for the facing: width 32 and pivot 10 give 10 facing
        /// right and 22 facing left.
        /// </summary>
        int hCenter;
        int hCenterTrans;
        /// <summary>
        /// The sequence constructors leave this at 0; a left-facing animation without flip draws
        /// from the row below it.
        /// </summary>
        int tileRow;

        int[] sequence;
        int frame;

        Direction rotation = Direction.Up;
        bool repeat = true;

        Direction direction = Direction.Right;
        AnimHitType type;

        //second coll rect to use for this animation;
        RectangleF secondardyCollisionRectangle; 
        SizeF hitboxSize;
        
        //used for calcualting offsets (not offsets of a hitbox however).
        Size textureSize;

        /// <summary>
        /// Update sets the secondary rectangle's Y to initY + yMove * (frame / 2) with integer
        /// division, so with yMove 3, frames 0-1 add 0, frames 2-3 add 3 and frames 4-5 add 6.
        /// </summary>
        float yMove;
        /// <summary>
        /// Captured only by the SecondaryCollisionRectangle setter; the constructors assign the
        /// field directly, so it stays 0 until that setter runs.
        /// </summary>
        float initY;

        PointF drawPoint = new PointF(0, 0);
        bool flip = false;

        public int CurrentFrame
        {
            get { return frame; }
        }
        public AnimHitType HitType
        {
            get { return type; }
        }
        public RectangleF SecondaryCollisionRectangle
        {
            get { return secondardyCollisionRectangle; }
            set 
            {
                secondardyCollisionRectangle = value;
                initY = secondardyCollisionRectangle.Y;
            }
        }
        public SizeF HitboxSize
        {
            get { return hitboxSize; }
            set { hitboxSize = value; }
        }
        public float YMove
        {
            get { return yMove; }
            set { yMove = value; }
        }
        public Direction Rotation
        {
            get { return rotation; }
        }
        public bool Repeat
        {
            get { return repeat; }
            set { repeat = value; }
        }

        public Animation(AnimHitType p_type, Size p_textureSize, int[] p_sequence,
            int p_speed,  bool p_flip)
        {
            flip = p_flip;

            type = p_type;
            textureSize = p_textureSize;
            hCenter = textureSize.Width / 2;
            frameTimer.Max = p_speed;

            sequence = new int[p_sequence.Length];
            p_sequence.CopyTo(sequence, 0);

            secondardyCollisionRectangle = new RectangleF(0, 0, 2, 2);
        }

        public Animation(AnimHitType p_type, Size p_textureSize, int[] p_sequence, 
            int p_speed, int p_hCenter, bool p_flip)
        {
            flip = p_flip;

            type = p_type;
            textureSize = p_textureSize;
            hCenter = p_hCenter;
            frameTimer.Max = p_speed;

            sequence = new int[p_sequence.Length];
            p_sequence.CopyTo(sequence, 0);

            secondardyCollisionRectangle = new RectangleF(0, 0, 2, 2);
        }

        /// <summary>
        /// use this constructor for an animation that does not require any 
        /// movement, and only requires 1 cell.
        /// </summary>
        public Animation(Point animCell, Size size)
        {
            tileRow = animCell.Y;
            type = AnimHitType.None;
            textureSize = size;
            hCenter = size.Width / 2;
            // One frame with timer Max 1: every advance wraps straight back to 0, so Update
            // returns Repeat each time the timer fires.
            frameTimer.Max = 1;
            sequence = new int[] { animCell.X };

            secondardyCollisionRectangle = new RectangleF(0, 0, 2, 2);
        }
        public Animation(Point animCell, Size size, bool p_flip)
        {
            flip = p_flip;
            tileRow = animCell.Y;
            type = AnimHitType.None;
            textureSize = size;
            hCenter = size.Width / 2;
            frameTimer.Max = 1;
            sequence = new int[] { animCell.X };

            secondardyCollisionRectangle = new RectangleF(0, 0, 2, 2);
        }

        /// <summary>
        /// GameObject calls this when it switches to a different animation.
        /// </summary>
        public void Reset()
        {
            frameTimer.Timer = frameTimer.Max;
            frame = 0;
        }
        /// <summary>
        /// Update animation. Direction = direction, Rotation = rotation.
        /// </summary>
        /// <returns>True if animation should repeat, false if it should not loop.</returns>
        public bool Update(Direction dir, Direction rot)
        {
            rotation = rot;

			// pre-calculate center diameter.
            if (rotation == Direction.Up)
            {
                if (dir == Direction.Right)
                {
                    hCenterTrans = hCenter;
                }
                else
                {
                    hCenterTrans = textureSize.Width - hCenter;
                }

                //rotate draw point.
                drawPoint.Y = -1 * textureSize.Height;
                // The hitbox terms cancel, so X is just -hCenterTrans: with pivot 10 facing right
                // the cell starts 10 pixels left of the anchor, and Y = -height puts its bottom on
                // the anchor.
                drawPoint.X = -1 * (hitboxSize.Width / 2 + 
                    (hCenterTrans - hitboxSize.Width / 2));

            }
            if (rotation == Direction.Down)
            {

				if (dir == Direction.Right)
                {
                    hCenterTrans = hCenter;
                }
                else
                {
                    hCenterTrans = textureSize.Width - hCenter;
                }

                //rotate draw point.
                drawPoint.Y = 0;
                drawPoint.X = -1 * (hitboxSize.Width / 2 + 
                    (hCenterTrans - hitboxSize.Width / 2));
            }
            // Sideways rotations move the pivot onto Y and the texture height onto X; Right uses
            // +height and -pivot, and Left uses the opposite signs.
            if (rotation == Direction.Right)
            {
                if (dir == Direction.Right)
                {
                    hCenterTrans = hCenter;
                }
                else
                {
                    hCenterTrans = textureSize.Width - hCenter;
                }
                
                //rotate draw point.
                float drawPtX = hitboxSize.Width / 2 + 
                    (hCenterTrans - hitboxSize.Width / 2);
                drawPoint.Y = - drawPtX; 
                drawPoint.X = textureSize.Height;

            }
            if (rotation == Direction.Left)
            {

                if (dir == Direction.Right)
                {
                    hCenterTrans = hCenter;
                }
                else
                {
                    hCenterTrans = textureSize.Width - hCenter;
                }

                //rotate draw point.
                float drawPtX = hitboxSize.Width / 2 + 
                    (hCenterTrans - hitboxSize.Width / 2);
                drawPoint.Y = drawPtX;
                drawPoint.X = -textureSize.Height;
            }
            direction = dir;

            secondardyCollisionRectangle.Y = initY + (yMove * (frame/2));
            
            //advance animation frame timer.
            if (frameTimer.Update())
            {
                frame++;

                // Frame is already back to 0 when this returns, and this is the only place false
                // can come from, when Repeat is off; the caller then chooses another animation.
                if (frame >= sequence.Length)
                {
                    frame = 0;
                    return repeat;
                }
            }
            return true;
        }

        /// <summary>
        /// Nothing is drawn for Ghost animations or for a -1 entry in the sequence. Facing left
        /// either uses the next texture row (flip off) or mirrors the current row (flip on), and
        /// Down rotation is passed to DrawTexture as a vertical flip.
        /// </summary>
        public void Draw(GameTexture texture, PointF location, Color drawColor)
        {
            if (type == AnimHitType.Ghost)
            {
                return;
            }
            if (sequence[frame] == -1)
                return;
            
            int intTileRow = tileRow;
            if (direction == Direction.Left && flip == false)
                intTileRow = tileRow + 1;

            
            // draw character centered.
            texture.DrawTexture(new Point(sequence[frame], intTileRow), location,
                drawPoint, direction == Direction.Left && flip, 
                 rotation == Direction.Down, rotation, drawColor);

        }
    }
}
