/*
 * Lists seven abstract game inputs, numbered 0 to 6 in declaration order.
 */
using System.Windows.Forms;

namespace DragonTrap
{
    public enum GameKey
    {
        Up,
        Down,
        Left,
        Right,
        Attack,
        Jump,
        Start
    }
}
