/*
 * A chest that opens when the player touches it and then releases its stored items one every 30
 * frames, arcing them out toward the side it faces. Update keeps the inner finite ObjectGenerator
 * at the chest's position. A global flag checked and set through Game lets the generator start
 * only when that flag is not yet set; later openings show the open chest but spawn nothing.
 */
using System;

using System.Drawing;
using static DragonTrap.GameEngine;


namespace DragonTrap
{
    class TreasureChest : BaseObject,GlobalObject
    {
        private Direction direction;
        private string mapName;
        private ObjectGenerator itemGenerator;
        private bool opened;
        private Size size;
        private int id;

        public int ID { get { return id; } set { id = value; } }
        public Direction Direction { get { return direction; } }
        public TreasureChest(int p_id, string []p_items, string p_mapName, Direction p_direction)
        {
            direction = p_direction;
            id = p_id;
            mapName = p_mapName;
            // Built before the position is known; Update copies location in each frame. Finite
            // supply means each item comes out once.
            itemGenerator = new ObjectGenerator(location, p_items, ColorSwaps.Normal, true, 30); 
            // Items start at x speed -1 or 1 toward the facing side and at y speed -6, gaining 1.2
            // per step toward 4, so they rise and then fall.
            if ( direction == Direction.Left )
                itemGenerator.SetSpawnSpeeds(new Speed(-1.0f, .1f, -1.0f), new Speed(-6.0f, 1.2f, 4.0f));
            else
                itemGenerator.SetSpawnSpeeds(new Speed(1.0f, .1f, 1.0f), new Speed(-6.0f, 1.2f, 4.0f));
            texture = new GameTexture("treasure.bmp", new Size(32, 32), TextureDisposePolicy.NeverDispose);
            
            ObjClass = ObjectClass.Special;
            type = ObjectType.TreasureChest;
            opened = false;
            size = new Size( 32, 32 );
            


        }

        public override RectangleF GetCollisionRectangle()
        {
            return new RectangleF(location.X, location.Y, size.Width, size.Height);
        }

        public override bool Update(TileMap collisionMap, PointF screenPos, bool force)
        {

            // Synced every frame so spawns follow the chest's current position.
            itemGenerator.Location = location;
            if (!opened)
            {
                if (GetCollisionRectangle().IntersectsWith(Game.GetPlayer().GetCollisionRectangle()))
                {
                    opened = true;
                    Framework.PlaySound(SoundEffects.OpenChest);
                    // opened belongs to this instance only. The global flag is what keeps a chest
                    // opened again from activating its generator.
                    if (!Game.CheckGlobal(this))
                    {

                        Game.SetGlobal(this, true);
                        
                        itemGenerator.SetActivated(true);
                    }
                }
            }
            // Called even while closed or inactive; an inactive generator returns at once.
            itemGenerator.FrameMove();

            return true;
        }

        public override void Draw(PointF screenPos, Color drawColor)
        {
            int texCol = 0;

            if (opened)
            {
                texCol = 1;
            }
            PointF drawLoc = new PointF(location.X - screenPos.X, location.Y - screenPos.Y);
            // Column 0 is the closed chest and column 1 the open one; the image is flipped
            // horizontally when facing right.
            texture.DrawTexture(new Point(texCol, 0), new PointF(drawLoc.X, drawLoc.Y), new PointF(0, 0), direction == Direction.Right, false, Direction.Up , drawColor);
        }

        public override string ToString()
        {
            // The items are written colon-separated between the id and the direction.
            return "Treasure " + location.X + "," + location.Y + " " + this.id.ToString() + " " + itemGenerator.ItemsToString() + " " + direction.ToString() + ";";
        }

        public string ItemsToString()
        {
            return itemGenerator.ItemsToString();
        }

        public string GenerateKey()
        {
            // The map name and id are joined by a comma and upper-cased: map 'cave' and id 3 give
            // 'CAVE,3'.
            string key = mapName + ",";
            key += id;
            return key.ToUpper();
        }

    }
}
