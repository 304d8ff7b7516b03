using System;
using System.Drawing;

namespace DragonTrap
{
    // SKELETON: to be written (issue 5)
    class PrizeBlock : BaseObject
    {
        public PrizeBlock(string itemDrops, string mapFilename) { throw new NotImplementedException(); }
    }
    class SpringBlock : BaseObject
    {
        public SpringBlock() { throw new NotImplementedException(); }
        public void ShowSpring() { throw new NotImplementedException(); }
    }
    class WaterSurface : BaseObject
    {
        public WaterSurface(Size size, bool lava) { throw new NotImplementedException(); }
    }
}
