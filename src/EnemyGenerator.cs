/*
 * Spawns one kind of enemy again and again while the player is horizontally near, from just off
 * the screen edge away from the player. Update measures the player's distance, aims and switches
 * an inner ObjectGenerator that loops forever over its single item, and ticks it each frame. The
 * object draws nothing and exposes a fixed 32 by 32 box.
 */
using System;

using System.Drawing;
using static DragonTrap.GameEngine;

namespace DragonTrap
{
    class EnemyGenerator : BaseObject
    {
        ColorSwaps spawnColor;
        ObjectType spawnType;
        int delay;
        GameTexture debugTexture;
        int range;
        ObjectGenerator generator;

        public EnemyGenerator(ObjectType p_spawnType, ColorSwaps p_spawnColor, int p_delay)
        {
            type = ObjectType.EnemyGenerator;
            spawnType = p_spawnType;
            spawnColor = p_spawnColor;
            delay = p_delay;
            range = 150;
            debugTexture = new GameTexture("cursor.bmp", new Size(16, 16), TextureDisposePolicy.DisposeOnSceneChange);
            generator = new ObjectGenerator(new PointF(0, 0), spawnType.ToString(), spawnColor, false, delay);
           

        }

        public override bool Update(TileMap collisionMap, PointF screenPos, bool force)
        {
            float dist = 0;
            float playerX = Game.GetPlayer().X;

            dist = Math.Abs(playerX - location.X);
            // Active within 150 pixels either side: a player at 900 and a generator at 1000 give
            // dist 100, so spawning is on. Switching off keeps the generator's countdown.
            if (dist < range)
            {
                // A player to the left gets spawns 32 pixels past the right screen edge; otherwise
                // spawns come 32 pixels left of the screen.
                if (playerX < location.X)
                {
                    generator.X = screenPos.X + GameEngine.ScreenWidth + 32;
                }
                else
                {
                    generator.X = screenPos.X - 32;
                }
                generator.SetActivated(true);
            }
            else
            {
                generator.SetActivated(false);
            }

            generator.FrameMove();
            // Runs after FrameMove, so a spawn this frame used the edge X and the Y copied here on
            // the previous frame.
            generator.Location = location;
            return true;
        }
        public override void Draw(PointF screenPos, Color drawColor)
        {
        }

        public override RectangleF GetCollisionRectangle()
        {
            return new RectangleF(location, new SizeF(32,32));
        }

        public override string ToString()
        {
            // Writes the spawn type, color and delay after the position, ending in a semicolon.
            return "Generator " + location.X + "," + location.Y + " " + spawnType.ToString() + " " + spawnColor.ToString() + " " + delay.ToString() + ";"; 
        }
    }
}
