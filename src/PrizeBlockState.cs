/*
 * Four prize block states; None is zero and so the default.
 */
using System.Windows.Forms;

namespace DragonTrap
{
    enum PrizeBlockState
    {
        None,
        Hidden,
        Visible,
        Broken
    }
}
