using System.Drawing;

namespace DragonTrap
{
    /// <summary>
    /// One strip of scenery that moves across the screen by ScrollSpeed each frame. A repeating
    /// layer is drawn side by side across the screen and wraps after one cell width; any other
    /// layer is drawn once and passes by.
    /// </summary>
    class ScrollLayer : BaseObject
    {
        private Rectangle cell;
        private bool repeat;
        private float scrollSpeed;

        public float ScrollSpeed
        {
            get { return scrollSpeed; }
            set { scrollSpeed = value; }
        }

        public ScrollLayer(GameTexture p_texture, Rectangle p_cell, bool p_repeat)
        {
            texture = p_texture;
            cell = p_cell;
            repeat = p_repeat;
        }

        public override bool Update(TileMap collisionMap, PointF screenPos, bool force)
        {
            location.X += scrollSpeed;
            // The layers scroll left, so a repeating one is moved back a cell once it has gone a
            // whole cell off the screen; the copies drawn beside it hide the jump.
            if (repeat) location.X %= cell.Width;
            return true;
        }

        public override void Draw(PointF screenPos, Color drawColor)
        {
            float x = location.X;
            do
            {
                texture.DrawTexture(cell, new RectangleF(x, location.Y, cell.Width, cell.Height), drawColor);
                x += cell.Width;
            } while (repeat && x < GameEngine.ScreenWidth);
        }
    }
}
