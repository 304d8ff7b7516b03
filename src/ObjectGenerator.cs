/*
 * Releases a list of enemies or item drops one at a time from a point, spaced by a frame delay.
 * The items come from ItemDropProfile.FromString. FrameMove, called once per frame by the owner,
 * counts down while active and spawns the next item. Enemies are created directly and turned
 * toward the player; everything else goes through ItemDropProfile.CreateObject and gets the speeds
 * set by SetSpawnSpeeds. A finite generator stops after the last item, while an infinite one
 * restarts the list.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using static DragonTrap.GameEngine;


namespace DragonTrap
{
    class ObjectGenerator
    {
        private PointF location;
        private ColorSwaps spawnColor;
        private bool finiteSupply;
        private Speed spawnSpeedX;
        private Speed spawnSpeedY;
        private List<ItemDropProfile> items;
        /// <summary>
        /// Next item to release; starts at 0 and equals items.Count once the list is spent.
        /// </summary>
        private int itemIndex;
        /// <summary>
        /// Frames left until the next spawn, reset to delayMax after each one. It must start above
        /// zero for anything to spawn.
        /// </summary>
        private int delay;
        private int delayMax;
        private bool active;
        public PointF Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }
        public float X
        {
            get
            {
                return location.X;
            }
            set
            {
                location.X = value;
            }
        }
        public float Y
        {
            get
            {
                return location.Y;
            }
            set
            {
                location.Y = value;
            }
        }
        public ObjectGenerator(PointF p_loc, string p_items, ColorSwaps p_spawnColor, bool p_finiteSupply, int p_delay)
        {
            Init(p_loc, new string[] { p_items }, p_spawnColor, p_finiteSupply, p_delay);
        }
        public ObjectGenerator(PointF p_loc, string[] p_items, ColorSwaps p_spawnColor, bool p_finiteSupply, int p_delay)
        {
            Init(p_loc, p_items, p_spawnColor, p_finiteSupply, p_delay);
        }

        private void Init(PointF p_loc, string[] p_items, ColorSwaps p_spawnColor, bool p_finiteSupply, int p_delay)
        {
            finiteSupply = p_finiteSupply;
            delay = p_delay;

            delayMax = delay;
            location = new PointF(p_loc.X, p_loc.Y);
            spawnColor = p_spawnColor;
            items = new List<ItemDropProfile>();

            // Empty names are skipped; every other name becomes one profile, in order.
            foreach (string itemName in p_items)
            {
                if (!itemName.Equals(""))
                    items.Add(ItemDropProfile.FromString(itemName));
            }
        }
        public void SetActivated(bool value)
        {
            active = value;
        }
        public string ItemsToString()
        {
            string outstr = "";

            foreach (ItemDropProfile prof in items )
            {
                // Each profile's text ends with ':', the last one included.
                outstr += prof.ToString() + ":";
            }

            return outstr;
        }
        public bool FrameMove()
        {
            // An inactive generator keeps both its countdown and its list position until it is
            // reactivated.
            if (!active)
                return true;
            if (itemIndex == items.Count)
            {
                // Wrapping takes a frame of its own without counting down, and delay is not reset
                // here. The gap between the last item and the restarted first is therefore one
                // frame longer.
                if (!finiteSupply)
                    itemIndex = 0;
            }
            else
            {
                delay--;
                // With delay 30, the first item appears on the 30th active frame and the next one
                // 30 frames later.
                if (delay == 0)
                {
                    delay = delayMax;
                    // Spawn or drop . . .
                    GameObject obj = null;
                    if (ObjectFactory.GetClassOfObject(items[itemIndex].Item) == ObjectClass.Enemy)
                    {

                        // Enemies are built directly with the generator's color, offset 16 pixels
                        // right and down from the generator, and turned toward the player.
                        obj = ObjectFactory.CreateObjectOfType(items[itemIndex].Item, spawnColor, Direction.Left, "", 0);
                        obj.Location = new PointF(location.X + 16, location.Y + 16);
                        FacePlayer act = new FacePlayer();
                        act.DoAction(obj);
                        Game.CurrentMap.AddObject(obj);

                    }
                    else
                    {
                        obj = items[itemIndex].CreateObject(location.X + 16, location.Y + 16);
                        // These types are given SetSolidFall; CreateObject can return null, hence
                        // the null checks.
                        if (obj != null && (obj.Type == ObjectType.Coin || obj.Type == ObjectType.MoneyBag || obj.Type == ObjectType.LargeHeart || obj.Type == ObjectType.Medicine || obj.Type == ObjectType.ItemPickup || obj.Type == ObjectType.Stone))
                        {
                            obj.SetSolidFall();

                        }
                        // Single-move items keep their own speed; all others get new Speed values
                        // built from the spawn speeds.
                        if (obj != null && !items[itemIndex].IsSingleMove )
                        {
                            obj.XSpeed = new Speed(spawnSpeedX.CurrentSpeed, spawnSpeedX.Acceleration, spawnSpeedX.TargetSpeed);
                            obj.YSpeed = new Speed(spawnSpeedY.CurrentSpeed, spawnSpeedY.Acceleration, spawnSpeedY.TargetSpeed);
                        }

                    }
                    // Advances even when CreateObject returned null, so a refused drop still uses
                    // up its slot.
                    itemIndex++;
                }
            }
            return true;
        }

        public void SetSpawnSpeeds(Speed p_xspeed, Speed p_yspeed)
        {
            spawnSpeedX = p_xspeed;
            spawnSpeedY = p_yspeed;
        }
    }
}
