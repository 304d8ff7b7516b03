using System;
using System.Drawing;

namespace DragonTrap
{
    /// <summary>
    /// Sits on a spring tile, which GameMap reports as a Spring surface. The player's surface
    /// handler bounces him off it and plays the sound; ShowSpring shows the spring sprung for a
    /// moment.
    /// </summary>
    class SpringBlock : BaseObject
    {
        private CountDown showTimer = new CountDown(10, false);
        private bool showing;

        public SpringBlock()
        {
            texture = new GameTexture("spring.bmp", GameMap.TileSize, TextureDisposePolicy.DisposeOnTileChange);
        }

        public void ShowSpring()
        {
            showing = true;
            showTimer.Timer = showTimer.Max;
        }

        public override bool Update(TileMap collisionMap, PointF screenPos, bool force)
        {
            if (showing && showTimer.Update())
            {
                showing = false;
            }
            return true;
        }

        public override void Draw(PointF screenPos, Color drawColor)
        {
            if (!showing)
            {
                return;
            }
            screenLocation.X = location.X - screenPos.X;
            screenLocation.Y = location.Y - screenPos.Y;
            texture.DrawTexture(new Point(0, 0), screenLocation, drawColor);
        }
    }
}
