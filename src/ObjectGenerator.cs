using System;
using System.Collections.Generic;

using System.Drawing;
using static DragonTrap.GameEngine;


namespace DragonTrap
{
    /// <summary>
    /// Cycles through drop entries, creating one every delay frames while active; a finite supply
    /// stops after the last entry.
    /// </summary>
    class ObjectGenerator
    {
        private PointF location;
        private ColorSwaps spawnColor;
        private bool finiteSupply;
        private Speed spawnSpeedX;
        private Speed spawnSpeedY;
        private List<ItemDropProfile> items;
        private int itemIndex;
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
        public ObjectGenerator(PointF location, string items, ColorSwaps spawnColor, bool finiteSupply, int delay)
        {
            Init(location, new string[] { items }, spawnColor, finiteSupply, delay);
        }
        public ObjectGenerator(PointF location, string[] items, ColorSwaps spawnColor, bool finiteSupply, int delay)
        {
            Init(location, items, spawnColor, finiteSupply, delay);
        }

        private void Init(PointF location, string[] items, ColorSwaps spawnColor, bool finiteSupply, int delay)
        {
            this.finiteSupply = finiteSupply;
            this.delay = delay;

            delayMax = delay;
            this.location = new PointF(location.X, location.Y);
            this.spawnColor = spawnColor;
            this.items = new List<ItemDropProfile>();

            foreach (string itemName in items)
            {
                // An entry for "none" is stored as null.
                if (!itemName.Equals(""))
                    this.items.Add(ItemDropProfile.FromString(itemName));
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
                outstr += prof.ToString() + ":";
            }

            return outstr;
        }
        public bool FrameMove()
        {
            if (!active)
                return true;
            // At the end of the list an endless supply rewinds, and that frame spawns nothing.
            if (itemIndex == items.Count)
            {
                if (!finiteSupply)
                    itemIndex = 0;
            }
            else
            {
                delay--;
                // Delay counts down only while active, so pausing keeps the count and the first
                // spawn comes after a full delay.
                if (delay == 0)
                {
                    delay = delayMax;
                    // Spawn or drop . . .
                    GameObject obj = null;
                    if (ObjectFactory.GetClassOfObject(items[itemIndex].Item) == ObjectClass.Enemy)
                    {

                        // Enemies are made directly and turned to face the player; the entry's
                        // chance and bounds are not used.
                        obj = ObjectFactory.CreateObjectOfType(items[itemIndex].Item, spawnColor, Direction.Left, "", 0);
                        // Spawns sit 16 pixels right and down from the generator corner.
                        obj.Location = new PointF(location.X + 16, location.Y + 16);
                        FacePlayer act = new FacePlayer();
                        act.DoAction(obj);
                        Game.CurrentMap.AddObject(obj);

                    }
                    else
                    {
                        obj = items[itemIndex].CreateObject(location.X + 16, location.Y + 16);
                        if (obj != null && (obj.Type == ObjectType.Coin || obj.Type == ObjectType.MoneyBag || obj.Type == ObjectType.LargeHeart || obj.Type == ObjectType.Medicine || obj.Type == ObjectType.ItemPickup || obj.Type == ObjectType.Stone))
                        {
                            obj.SetSolidFall();

                        }
                        // Frozen drops keep their own motion; others get copies of the spawn
                        // speeds, which must be set by SetSpawnSpeeds first.
                        if (obj != null && !items[itemIndex].IsSingleMove )
                        {
                            obj.XSpeed = new Speed(spawnSpeedX.CurrentSpeed, spawnSpeedX.Acceleration, spawnSpeedX.TargetSpeed);
                            obj.YSpeed = new Speed(spawnSpeedY.CurrentSpeed, spawnSpeedY.Acceleration, spawnSpeedY.TargetSpeed);
                        }

                    }
                    itemIndex++;
                }
            }
            return true;
        }

        public void SetSpawnSpeeds(Speed xSpeed, Speed ySpeed)
        {
            spawnSpeedX = xSpeed;
            spawnSpeedY = ySpeed;
        }
    }
}
