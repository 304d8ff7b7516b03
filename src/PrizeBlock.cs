using System;
using System.Collections.Generic;
using System.Drawing;

namespace DragonTrap
{
    /// <summary>
    /// A block on a prize-block or magic-block tile of the Fore layer. The tile is what shows the
    /// block and, unless it is the magic tile, what makes it solid. A shown block struck by the
    /// player's sword gives its drops, breaks into rubble and clears its tile. A magic block stays
    /// hidden until the magical saber strikes it, and only the thunder saber breaks it.
    /// </summary>
    class PrizeBlock : BaseObject
    {
        private string itemDrops;
        private List<ItemDropProfile> drops = new List<ItemDropProfile>();
        private PrizeBlockState state;
        private bool magic;
        private Point tilePoint;

        public PrizeBlock(string p_itemDrops, string p_mapFilename)
        {
            itemDrops = p_itemDrops;
            foreach (ItemDropProfile drop in ItemDropProfile.GroupFromString(p_itemDrops))
            {
                if (drop != null)
                {
                    drops.Add(drop);
                }
            }
            type = ObjectType.PrizeBlock;
            // Not Block: GameMap takes every object of class Block for a spring.
            objectClass = ObjectClass.Special;
        }

        public override RectangleF GetCollisionRectangle()
        {
            return new RectangleF(location, new SizeF(16, 16));
        }

        public override bool Update(TileMap collisionMap, PointF screenPos, bool force)
        {
            GameMap map = GameEngine.Game.CurrentMap;
            // The editor moves blocks, so the tile is found again every frame. The first update
            // reads it to tell a magic block from a prize block.
            tilePoint = collisionMap.GetTileFromPointUnchecked(TileLayer.Fore, new Point((int)X, (int)Y));
            if (state == PrizeBlockState.None)
            {
                magic = collisionMap.GetTile(TileLayer.Fore, tilePoint.X, tilePoint.Y).Equals(map.MagicBlock);
                state = magic ? PrizeBlockState.Hidden : PrizeBlockState.Visible;
            }

            GameObject player = GameEngine.Game.GetPlayer();
            if (player.CurAnimHitType != AnimHitType.Sword ||
                !GetCollisionRectangle().IntersectsWith(player.GetShieldSwordRectangle()))
            {
                return true;
            }
            if (state == PrizeBlockState.Hidden && GameEngine.Game.CanSpawnBlocks())
            {
                // The prize tile shows the block and makes it solid.
                collisionMap.SetTile(TileLayer.Fore, tilePoint.X, tilePoint.Y, map.PrizeBlock);
                state = PrizeBlockState.Visible;
            }
            else if (state == PrizeBlockState.Visible && (!magic || GameEngine.Game.CanBreakBlocks()))
            {
                Break(collisionMap);
            }
            return true;
        }

        /// <summary>
        /// Clears the tile, throws four pieces of rubble from the block's quarters and drops the
        /// first item whose running chance reaches one roll from 1 to 100, as an enemy does.
        /// </summary>
        private void Break(TileMap collisionMap)
        {
            state = PrizeBlockState.Broken;
            collisionMap.SetTile(TileLayer.Fore, tilePoint.X, tilePoint.Y, Point.Empty);
            GameEngine.Framework.PlaySound(SoundEffects.BreakBlock);
            ObjectFactory.CreateDebris(new PointF(X + 4, Y + 8), ObjectType.BrokenBlock, Direction.UpLeft);
            ObjectFactory.CreateDebris(new PointF(X + 12, Y + 8), ObjectType.BrokenBlock, Direction.UpRight);
            ObjectFactory.CreateDebris(new PointF(X + 4, Y + 16), ObjectType.BrokenBlock, Direction.DownLeft);
            ObjectFactory.CreateDebris(new PointF(X + 12, Y + 16), ObjectType.BrokenBlock, Direction.DownRight);

            int roll = Utility.RandomInt(1, 100);
            foreach (ItemDropProfile drop in drops)
            {
                if (roll <= drop.Chance)
                {
                    drop.CreateObject(X + 8, Y + 16);
                    return;
                }
            }
        }

        public override string ToString()
        {
            return type.ToString() + " " + (int)X + "," + (int)Y + " " + itemDrops + ";";
        }
    }
}
