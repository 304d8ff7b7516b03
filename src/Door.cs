using System;
using System.Drawing;

namespace DragonTrap
{
    // SKELETON: to be written (issue 4)
    class Door : BaseObject
    {
        public Door(int p_id, DoorType p_type, string p_mapFilename) { throw new NotImplementedException(); }
        public int ID { get { throw new NotImplementedException(); } }
        public DoorType TypeOfDoor { get { throw new NotImplementedException(); } }
        public void SetDoorType(DoorType t) { throw new NotImplementedException(); }
        public int DestinationDoor { get; set; }
        public string DestinationMap { get; set; }
        public bool IsWaterTransition { get; set; }
        public bool Flipped { set { } }
        public bool Opening { get { throw new NotImplementedException(); } }
        public bool OpenDoor() { throw new NotImplementedException(); }
    }
}
