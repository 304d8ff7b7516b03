/*
 * Six surface kinds; None is zero and the default, Solid is one.
 */
using System.Windows.Forms;

namespace DragonTrap
{
    enum SurfaceType
    {
        // Default surface types

        None, Solid, WaterSurface,
        LavaSurface, Spring, MouseBlock
    }
}
