using System;
using System.Windows.Forms;

namespace DragonTrap
{
    // SKELETON: to be written (issue 10)
    class frmLevelEditor : Form
    {
        public frmLevelEditor(GameMap map) { throw new NotImplementedException(); }
        public void SetDoorInfo(Door d) { throw new NotImplementedException(); }
        public void SetTreasureInfo(TreasureChest t) { throw new NotImplementedException(); }
        public void SetObjectInfo(GameObject g) { throw new NotImplementedException(); }
        public void SetObjectInfo(FallingBlock f) { throw new NotImplementedException(); }
    }
}
