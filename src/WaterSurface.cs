using System;
using System.Drawing;

namespace DragonTrap
{
    /// <summary>
    /// The top of one run of water or lava tiles: it draws the surface along the run and splashes
    /// when the player falls through it.
    /// </summary>
    class WaterSurface : BaseObject
    {
        private Size size;
        private bool lava;
        // Starts below every surface, so a player already in the liquid makes no splash.
        private float lastBottom = float.MaxValue;

        public WaterSurface(Size p_size, bool p_lava)
        {
            size = p_size;
            lava = p_lava;
            texture = new GameTexture(lava ? "lavasurface.bmp" : "watersurface.bmp", GameMap.TileSize,
                TextureDisposePolicy.DisposeOnTileChange);
        }

        public override bool Update(TileMap collisionMap, PointF screenPos, bool force)
        {
            GameObject player = GameEngine.Game.GetPlayer();
            float bottom = player.GetCollisionRectangle().Bottom;
            if (lastBottom <= Y && bottom > Y && player.X >= X && player.X <= X + size.Width)
            {
                ObjectType splash = lava ? ObjectType.LavaSplash : ObjectType.Watersplash;
                ObjectFactory.CreateDebris(new PointF(player.X, Y), splash, Direction.UpLeft);
                ObjectFactory.CreateDebris(new PointF(player.X, Y), splash, Direction.UpRight);
                GameEngine.Framework.PlaySound(SoundEffects.WaterSplash);
            }
            lastBottom = bottom;
            return true;
        }

        public override void Draw(PointF screenPos, Color drawColor)
        {
            for (int x = 0; x < size.Width; x += GameMap.TileSize.Width)
            {
                texture.DrawTexture(new Point(0, 0), new PointF(X + x - screenPos.X, Y - screenPos.Y), drawColor);
            }
        }
    }
}
