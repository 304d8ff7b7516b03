using System;
using System.Drawing;

namespace DragonTrap
{
    /// <summary>
    /// A way out of a map: the player goes in by pressing UP in front of it (a Walk door by
    /// walking into it) and GameMap then plays OpenDoor and takes him to DestinationMap at
    /// DestinationDoor. A green door needs a key, a number door as many stones as its number
    /// (DestinationDoor); an unlocked green door stays unlocked.
    /// </summary>
    class Door : BaseObject, GlobalObject
    {
        private static readonly Size DoorSize = new Size(32, 64);

        private int id;
        private DoorType doorType;
        private string mapName;
        private int destinationDoor;
        private string destinationMap = "";
        private bool isWaterTransition;
        private bool flipped;
        private bool opening = true;
        private int frame;
        private CountDown frameDelay = new CountDown(4, true);
        private GameText number;

        public int ID { get { return id; } }
        public DoorType TypeOfDoor { get { return doorType; } }
        public int DestinationDoor
        {
            get { return destinationDoor; }
            set { destinationDoor = value; }
        }
        public string DestinationMap
        {
            get { return destinationMap; }
            set { destinationMap = value; }
        }
        public bool IsWaterTransition
        {
            get { return isWaterTransition; }
            set { isWaterTransition = value; }
        }
        public bool Flipped
        {
            get { return flipped; }
            set { flipped = value; }
        }

        /// <summary>
        /// True while the door swings open, false while it closes again.
        /// </summary>
        public bool Opening { get { return opening; } }

        public Door(int p_id, DoorType p_type, string p_mapFilename)
        {
            id = p_id;
            doorType = p_type;
            mapName = p_mapFilename;
            type = ObjectType.Nothing;
            objectClass = ObjectClass.Door;
            texture = new GameTexture("door.bmp", DoorSize, TextureDisposePolicy.NeverDispose);
        }

        public void SetDoorType(DoorType p_type)
        {
            doorType = p_type;
        }

        /// <summary>
        /// Doors that are only markers or passages have no picture and open at once.
        /// </summary>
        private bool Drawn
        {
            get
            {
                return doorType != DoorType.Invisible && doorType != DoorType.Walk && doorType != DoorType.PlayerStart &&
                    doorType != DoorType.VerticalEdge && doorType != DoorType.HorizontalEdge;
            }
        }

        public override RectangleF GetCollisionRectangle()
        {
            return new RectangleF(location, DoorSize);
        }

        /// <summary>
        /// Answers false when the player goes in.
        /// </summary>
        public override bool Update(TileMap collisionMap, PointF screenPos, bool force)
        {
            GameObject player = GameEngine.Game.GetPlayer();
            bool inFront = GetCollisionRectangle().IntersectsWith(player.GetCollisionRectangle()) &&
                player.X >= X && player.X <= X + DoorSize.Width;
            switch (doorType)
            {
                case DoorType.ExitOnly:
                case DoorType.PlayerStart:
                case DoorType.VerticalEdge:
                case DoorType.HorizontalEdge:
                    return true;
                case DoorType.Walk:
                    return !GetCollisionRectangle().IntersectsWith(player.GetCollisionRectangle());
            }
            if (!inFront || !GameEngine.Framework.KeyPressed(GameKey.Up)) return true;

            PlayerStatus stats = GameEngine.Game.GetPlayerStats();
            if (doorType == DoorType.LockedGreen && !GameEngine.Game.CheckGlobal(this))
            {
                if (stats.Keys == 0) return true;
                stats.Keys -= 1;
                GameEngine.Game.SetGlobal(this, true);
                GameEngine.Framework.PlaySoundAndLock(SoundEffects.UseKey);
            }
            else if (doorType == DoorType.StoneLocked)
            {
                if (stats.Stones < destinationDoor) return true;
                GameEngine.Framework.PlaySoundAndLock(SoundEffects.UseKey);
            }
            else if (doorType != DoorType.Silent)
            {
                GameEngine.Framework.PlaySound(SoundEffects.OpenDoor);
            }
            return false;
        }

        /// <summary>
        /// Plays one step of the door opening and closing again; true once it is shut.
        /// </summary>
        public bool OpenDoor()
        {
            if (!Drawn) return true;
            if (!frameDelay.Update()) return false;
            frame += opening ? 1 : -1;
            if (frame == 3) opening = false;
            if (frame == 0)
            {
                opening = true;
                return true;
            }
            return false;
        }

        public override void Draw(PointF screenPos, Color drawColor)
        {
            if (!Drawn) return;
            screenLocation = new PointF(location.X - screenPos.X, location.Y - screenPos.Y);
            texture.DrawTexture(new Point(frame, (int)doorType), screenLocation, PointF.Empty, flipped, false, Direction.Up, drawColor);
            if (doorType == DoorType.StoneLocked)
            {
                if (number == null) number = new GameText(destinationDoor.ToString());
                number.Location = new PointF(screenLocation.X + 8, screenLocation.Y + 8);
                number.RenderText(drawColor);
            }
        }

        public override string ToString()
        {
            return "Door " + (int)location.X + "," + (int)location.Y + " " + id + " " + destinationDoor + " " + destinationMap + " " +
                doorType + " " + isWaterTransition + " " + flipped + ";";
        }

        /// <summary>
        /// Map name and door ID, upper-cased; set once a green door is unlocked.
        /// </summary>
        public string GenerateKey()
        {
            return (mapName + ",DOOR" + id).ToUpper();
        }
    }
}
