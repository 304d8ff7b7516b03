/*
 * Names three player-based triggers for a falling block, numbered 0 to 2.
 */
using System.Windows.Forms;

namespace DragonTrap
{
    public enum FallingBlockTrigger
    {
        PlayerNear,
        PlayerOn,
        PlayerHit
    }
}
