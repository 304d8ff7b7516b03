using System;
using System.Drawing;

namespace DragonTrap
{
    // SKELETON: to be written (issue 6)
    class ScrollLayer : BaseObject
    {
        public ScrollLayer(GameTexture texture, Rectangle cell, bool repeat) { throw new NotImplementedException(); }
        public float ScrollSpeed { get; set; }
    }
}
